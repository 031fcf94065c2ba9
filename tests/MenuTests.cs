/*
 * Drives the main menu scene through the Play helper by loading a scene, sending named commands to
 * its panels, and checking which texts are shown, label and sprite contents, and which level ends
 * up loaded. Log captures console output so that printed side effects, such as an opened URL or
 * the cube's hit message, can be asserted on. Each test that changes static state, such as the
 * quit flag, the login flag, environment variables or the screen size, restores it in a finally
 * block, because every test in the assembly runs one at a time and shares that state.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The main menu scene: map, level panel, prefix popup, Facebook, the web view pieces, the load screen.
public class MenuTests
{
	/// <summary>
	/// Console.Out is swapped for a StringWriter only while the action runs. The finally restores
	/// the previous writer even when the action throws, so a failing call cannot leave the console
	/// redirected for later tests.
	/// </summary>
	static string Log(Action action)
	{
		TextWriter was = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try { action(); }
		finally { Console.SetOut(was); }
		return log.ToString();
	}

	[Fact]
	public void MapMenuOpensPanelsLinkAndExit()
	{
		Play.Load("MainMenu");
		Assert.True(Play.Shown("MapTitle"));
		// Picking a level hides the map title, which shows that the level panel replaced the map.
		Play.Do("send MapPanel Level2");
		Assert.False(Play.Shown("MapTitle"));
		Assert.Equal("Wellington", Play.Text("LevelTitle"));
		Play.Do("send LevelPanel home");
		Play.Do("send MapPanel instructions");
		Assert.True(Play.Shown("InstructionsText"));
		Play.Do("send InstructionsPanel back");
		Play.Do("send MapPanel terms");
		Assert.True(Play.Shown("TermsText") && !Play.Shown("InstructionsText") && !Play.Shown("MapTitle"));
		Play.Do("send TermsPanel back");
		// Instructions can also be opened by their own button, and going back from there has to
		// return to the map rather than to the terms panel.
		Play.Do("send InstructionsButton OnClick");
		Assert.True(Play.Shown("InstructionsText"));
		Play.Do("send InstructionsPanel back");
		Assert.True(Play.Shown("MapTitle") && !Play.Shown("InstructionsText"));
		Play.Do("send MapPanel login");
		Assert.True(Play.Shown("LoginPopupText"));
		// The link command is expected to write an OpenURL line to the console, and Log captures
		// that line.
		Assert.Contains("OpenURL: http://jalmedor.com/nz/", Log(() => Play.Do("send MapPanel link")));
		// The field is fetched before exit is sent so that the finally block can put the static
		// quit flag back to false, whether or not the assertion passes.
		FieldInfo quit = Play.Field(typeof(EngineHost), "<quitRequested>k__BackingField");
		try
		{
			Play.Do("send MapPanel exit");
			Assert.True(EngineHost.quitRequested);
		}
		finally { quit.SetValue(null, false); }
	}

	[Fact]
	public void LevelPanelShowsTheLevelAsksForLoginAndPlays()
	{
		Play.Load("MainMenu");
		Play.Do("send MapPanel Level3");
		Assert.Equal("Christchurch", Play.Text("LevelTitle"));
		Assert.Equal("Level Three", Play.Text("LevelNumber"));
		Assert.Equal("christchurt_icon", Play.Get<UISprite>("LevelIcon").spriteName);
		Assert.Equal("christchurch_bg_ipad", Play.Get<UISprite>("LevelBackground").spriteName);
		Assert.Equal("play", Play.Text("PlayButton"));
		// Numbered levels show the Facebook panel and the login popup. The tutorial further down
		// hides both and labels the play button "begin" instead of "play".
		Assert.True(Play.Obj("FacebookPanel").activeSelf);
		Assert.True(Play.Shown("LoginPopupText"));
		Play.Do("send LoginPopup close");
		Play.Do("send LevelPanel home");
		Play.Do("send MapPanel Tutorial");
		Assert.Equal("Tutorial", Play.Text("LevelTitle"));
		Assert.Equal("begin", Play.Text("PlayButton"));
		Assert.False(Play.Obj("FacebookPanel").activeSelf);
		Assert.False(Play.Shown("LoginPopupText"));
		Play.Do("send LevelPanel home");
		Play.Do("send MapPanel Level1");
		Play.Do("send LevelPanel playLevel");
		Assert.Equal("loading...", Play.Text("PlayButton"));
		// playLevel relabels the button at once, but the scene switch happens only as frames run,
		// so two frames are stepped before the loaded level name is checked.
		Play.Frames(2);
		Assert.Equal("Level1", Application.loadedLevelName);
	}

	[Fact]
	public void ChosenPrefixShowsOnTheSignupButton()
	{
		Play.Load("MainMenu");
		Play.Do("send MapPanel login");
		Play.Do("send LoginPopup create");
		Play.Do("send SignupPanel prefix");
		Assert.True(Play.Shown("Prefix61"));
		Play.Do("send Prefix61 OnClick");
		Assert.False(Play.Shown("Prefix61"));
		Assert.Equal("+61", Play.Text("PrefixButton"));
	}

	[Fact]
	public void FacebookLoginShowsHighscoresAndGameOverPostsTheScore()
	{
		// The random six-character suffix keeps this run's score rows distinct from rows that
		// earlier runs left on the shared server.
		string name = "Tester " + Guid.NewGuid().ToString("N").Substring(0, 6);
		FieldInfo fb = Play.Field(typeof(FB), "<IsLoggedIn>k__BackingField");
		string id = Environment.GetEnvironmentVariable("SOLTEBEX_FB_USER_ID"), user = Environment.GetEnvironmentVariable("SOLTEBEX_FB_USER_NAME");
		// The id is "9" followed by the clock ticks mod 1,000,000, so ticks ending in 123456 give
		// "9123456". Ids therefore vary between runs.
		Environment.SetEnvironmentVariable("SOLTEBEX_FB_USER_ID", "9" + DateTime.Now.Ticks % 1000000);
		Environment.SetEnvironmentVariable("SOLTEBEX_FB_USER_NAME", name);
		try
		{
			fb.SetValue(null, false);
			Play.Load("MainMenu");
			Play.Do("send MapPanel Level1");
			Assert.False(Play.Obj("HighscoreView").activeSelf);
			Play.Do("send LevelPanel facebookLogin");
			// Until steps frames until the server's answer switches the view, and fails after 10
			// s.
			Play.Until(() => Play.Obj("HighscoreView").activeSelf);
			Assert.False(Play.Obj("LoginView").activeSelf);

			Play.Load("Level1");
			Play.Do("key Q");
			Play.Do("key LeftShift G");
			// Either of the first two rows is accepted, so the check does not depend on where the
			// posted score ranks.
			Play.Until(() => Play.Text("GameOverScore1") == name + " - 31" || Play.Text("GameOverScore2") == name + " - 31");

			Play.Load("MainMenu");
			Play.Do("send MapPanel Level1");
			// Reopening the level in the menu must list the same score, which shows that it was
			// stored and read back.
			Play.Until(() => Play.Text("Highscore1") == name + " - 31" || Play.Text("Highscore2") == name + " - 31");
		}
		finally
		{
			fb.SetValue(null, false);
			Environment.SetEnvironmentVariable("SOLTEBEX_FB_USER_ID", id);
			Environment.SetEnvironmentVariable("SOLTEBEX_FB_USER_NAME", user);
		}
	}

	[Fact]
	public void WebViewMessageInsetsAndCube()
	{
		// Expected parse: "%2B" becomes "+", "+" becomes a space, and "bare" has no "=" so it is
		// dropped, which leaves three args.
		UniWebViewMessage m = new UniWebViewMessage("uniwebview://move?direction=up&by=1%2B2&name=a+b&bare");
		Assert.Equal("uniwebview", m.scheme);
		Assert.Equal("move", m.path);
		Assert.Equal(3, m.args.Count);
		Assert.Equal("up", m.args["direction"]);
		Assert.Equal("1+2", m.args["by"]);
		Assert.Equal("a b", m.args["name"]);
		// A message with no query gets an empty dictionary, while an unparsable string gets null
		// args.
		Assert.Empty(new UniWebViewMessage("app://close").args);
		// Values can contain "://" or trailing "=" signs, and only the first "=" of a pair splits
		// key from value.
		m = new UniWebViewMessage("app://open?url=http://ex.com/a&data=YQ==");
		Assert.Equal(new[] { "open", "http://ex.com/a", "YQ==" }, new[] { m.path, m.args["url"], m.args["data"] });
		Assert.Null(new UniWebViewMessage("not a url").args);

		UniWebViewEdgeInsets a = new UniWebViewEdgeInsets(1, 2, 3, 4);
		Assert.True(a == new UniWebViewEdgeInsets(1, 2, 3, 4));
		Assert.Equal(a.GetHashCode(), new UniWebViewEdgeInsets(1, 2, 3, 4).GetHashCode());
		// Changing any one of the four fields alone is enough to break equality.
		foreach (UniWebViewEdgeInsets other in new[] { new UniWebViewEdgeInsets(0, 2, 3, 4), new UniWebViewEdgeInsets(1, 0, 3, 4), new UniWebViewEdgeInsets(1, 2, 0, 4), new UniWebViewEdgeInsets(1, 2, 3, 0) })
			Assert.True(a != other);
		Assert.False(a.Equals(null));

		// Loading the menu runs a cube that prints its hit message, so the message is read from
		// the captured log.
		string log = Log(() => Play.Load("MainMenu"));
		Assert.Contains("the cube hit the target after", log);
		Assert.Contains("(first hit: True)", log);
	}

	[Fact]
	public void LoadScreenBackgroundFollowsTheAspect()
	{
		int w = Screen.width, h = Screen.height;
		try
		{
			// 1024x768 (4:3) expects the ipad texture. 960x640 (3:2) and 1136x640 (about 16:9)
			// both expect the iphone texture.
			foreach (var (width, height, texture) in new[] { (1024, 768, "background_ipad"), (960, 640, "background_iphone"), (1136, 640, "background_iphone") })
			{
				Screen.width = width;
				Screen.height = height;
				Play.Load("MainMenu");
				Assert.Equal(texture, Play.Get<UITexture>("LoadEndScreen").mainTexture.name);
			}
		}
		finally
		{
			Screen.width = w;
			Screen.height = h;
		}
	}
}
