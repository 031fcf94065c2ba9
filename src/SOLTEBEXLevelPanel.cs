/*
 * Level detail screen. The map panel writes the chosen level into the static level property, and
 * OnPanelEnter fills the title, number, icon, background and play-button text for it. OnPanelEnter
 * also raises the login popup when no account exists for a non-tutorial level. When Facebook is
 * logged in, it fetches scores and replaces the login view with highscore labels. playLevel loads
 * the scene named after the level.
 */
using UnityEngine;
using System.Collections.Generic;

public class SOLTEBEXLevelPanel : SOLTEBEXMenuPanel {
	
	/// <summary>
	/// Static so the value set by the map panel is already in place when
	/// displayMenu(Menu.MenuLevel) calls OnPanelEnter.
	/// </summary>
	static public LevelNumber _level = LevelNumber.Level1;
	static public LevelNumber level {
		get { return _level; }
		set { _level = value; }
	}
	
	[SerializeField]
	private UILabel _labelLevelTitle = null;
	[SerializeField]
	private UILabel _labelLevelNumer = null;
	[SerializeField]
	private UILabel _labelLogin = null;
	[SerializeField]
	private UIButton _buttonPlay = null;
	[SerializeField]
	private UISprite _spriteLevelIcon = null;
	[SerializeField]
	private UISprite _spriteLevelBackground = null;
	[SerializeField]
	private UISprite _spritePlay = null;
	[SerializeField]
	private UniWebView _webview = null;
	[SerializeField]
	private GameObject _facebookPanel = null;
	[SerializeField]
	private GameObject _loginView = null;
	[SerializeField]
	private GameObject _highscoreView = null;
	
	public override void OnPanelEnter() {
		base.OnPanelEnter();
	
		// The Tutorial case sets no icon sprite, so it keeps whichever icon the previously shown
		// level set.
		switch(_level) {
			case LevelNumber.Level1:
				_labelLevelTitle.text = "Auckland";
				_labelLevelNumer.text = "Level One";
				_spriteLevelIcon.spriteName = "auckland_icon";
				setLevelBackground("auckland_bg");
				_facebookPanel.SetActive(true);
			    _buttonPlay.GetComponentInChildren<UILabel>().text = "play";
				break;
			case LevelNumber.Level2:
				_labelLevelTitle.text = "Wellington";
				_labelLevelNumer.text = "Level Two";
				_spriteLevelIcon.spriteName = "wellington_icon";
				setLevelBackground("wellington_bg");
				_facebookPanel.SetActive(true);
			_buttonPlay.GetComponentInChildren<UILabel>().text = "play";
				break;
			case LevelNumber.Level3:
				_labelLevelTitle.text = "Christchurch";
				_labelLevelNumer.text = "Level Three";
				_spriteLevelIcon.spriteName = "christchurt_icon";
				setLevelBackground("christchurch_bg");
				_facebookPanel.SetActive(true);
			_buttonPlay.GetComponentInChildren<UILabel>().text = "play";
				break;
			case LevelNumber.Tutorial:
				_labelLevelTitle.text = "Tutorial";
				_labelLevelNumer.text = "Level Zero";
				setLevelBackground("auckland_bg");
				_facebookPanel.SetActive(false);
			_buttonPlay.GetComponentInChildren<UILabel>().text = "begin";
				break;
		}
		
		// Reset on every entry: the login view shows and highscores stay hidden until
		// FBHighscoresRetrieved swaps them.
		_loginView.SetActive(true);
		_highscoreView.SetActive(false);
		
		if(SOLTEBEXFacebook.isLoggedIn) {
			retrieveHighscores();
		}
		
		//Checks if account is logged in.
		if(SOLTEBEXAccount.currentUser == null && _level != LevelNumber.Tutorial) {
			SOLTEBEXLoginPopup.shared.setShowPopup(true);
		}
	}

	/// <summary>
	/// Appends "_ipad", so "auckland_bg" becomes "auckland_bg_ipad".
	/// </summary>
	private void setLevelBackground(string name) {
		name += "_ipad";
		_spriteLevelBackground.spriteName = name;
	}
	
	/// <summary>
	/// A successful login goes straight on to fetching highscores; a failure is only logged.
	/// </summary>
	public void facebookLogin() {
		SOLTEBEXFacebook.login(
			(HTTPResponse response) => {
				retrieveHighscores();
		},
			(HTTPResponse response) => {
				Debug.Log("FAILURE");
		});
	}
	
	/// <summary>
	/// Shows a status text first; on failure that text becomes an error message and the login view
	/// stays visible.
	/// </summary>
	private void retrieveHighscores() {
		_labelLogin.text = "Retrieving highscores...";
		SOLTEBEXFacebook.scores(
			(HTTPRequest request, HTTPResponse res) => {
				Debug.Log(res.text);
				FBHighscoresRetrieved(new JSONObject(res.text));
			},
		
			(HTTPRequest request, HTTPResponse res) => {
				_labelLogin.text = "Highscores could not be retrieved";
		});
	}
	
	/// <summary>
	/// Fills the highscore view's child labels in child order from the "data" list as "name -
	/// score", and children past the list's end get "-" in white. With 5 children and 3 entries,
	/// children 0 to 2 show scores and 3 to 4 show "-"; entries past the child count are ignored.
	/// </summary>
	private void FBHighscoresRetrieved(JSONObject json) {
		_loginView.SetActive(false);
		_highscoreView.SetActive(true);
		
		List<JSONObject> scores = json["data"].list;
		for(int i = 0; i < _highscoreView.transform.childCount; i++) {
			Transform child = _highscoreView.transform.GetChild(i);
			UILabel label = child.gameObject.GetComponent<UILabel>();
			
			if(i < scores.Count) {
				JSONObject score = scores[i];
				string name = score["user"]["name"].str;
				string value = score["score"].n.ToString();
				
				label.text = name + " - " + value;
				
			} else {
				label.color = Color.white;
				label.text = "-";
			}
		}
	}

	/// <summary>
	/// The button label changes to "loading..." before the load starts; the scene names must match
	/// these strings, and a value outside the four cases loads nothing.
	/// </summary>
	public void playLevel() {
		_buttonPlay.GetComponentInChildren<UILabel>().text = "loading...";
		string level = null;
		switch(_level) {
			case LevelNumber.Level1: level = "Level1"; break;
			case LevelNumber.Level2: level = "Level2"; break;
			case LevelNumber.Level3: level = "Level3"; break;
			case LevelNumber.Tutorial: level = "Tutorial"; break;
		}
		
		if(level != null) {
			//Load game level
			Application.LoadLevel(level);
		}
	}
	
	public void home() {
		SOLTEBEXMainMenu.shared.displayMenu(Menu.MenuMap);
	}
}
