/*
 * Drives the account flow end to end against a running server, with each test loading MainMenu
 * through Play. Tests make fresh accounts from random emails so they never meet each other's
 * users, then either press UI controls by name or call SOLTEBEXAccount directly. Server calls
 * report through a success and a failure callback, so Ask turns that pair into a blocking bool by
 * running frames until one fires, and leaves the response in the static last for the assertions
 * after it. One test also points the client at loopback listeners to get a success-false reply and
 * a request that is never answered.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Xunit;

// Accounts: sign-up, login and logout, the saved user, the login popup, HTTPRequest, the server's refusals.
public class AccountTests
{
	/// <summary>
	/// Response from the most recent Ask. It is static, so every Ask in every test overwrites it,
	/// and a check must follow the Ask whose answer it reads.
	/// </summary>
	static HTTPResponse last;

	// Runs one of the game's server calls to its answer: true on success, the response in last.
	static bool Ask(Action<HTTPRequest.RequestResponse, HTTPRequest.RequestResponse> call)
	{
		// Null until a callback runs; the nullable is what lets the wait tell "no answer yet"
		// apart from a failure.
		bool? ok = null;
		// Both callbacks store the response before setting ok, so last is already filled when the
		// wait ends.
		call((q, r) => { last = r; ok = true; }, (q, r) => { last = r; ok = false; });
		Play.Until(() => ok != null);
		return ok.Value;
	}

	/// <summary>
	/// A sign-up form that passes the client's checks, with "secret1" matching the password Login
	/// uses by default.
	/// </summary>
	static SOLTEBEXMutableAccount Form(string email)
	{
		return new SOLTEBEXMutableAccount { name = "Ann", email = email, pass = "secret1", phonePrefix = "+64", phone = "211234567" };
	}

	static string NewUser()
	{
		// A GUID in "N" format is 32 hex digits with no dashes, so each call gives an unused
		// address that is still a valid email.
		string email = Guid.NewGuid().ToString("N") + "@ex.com";
		// Asserting here makes a failed sign-up stop the test at once rather than at a later
		// login.
		Assert.True(Ask((ok, no) => SOLTEBEXAccount.AccountSubmit(Form(email), ok, no)));
		return email;
	}

	/// <summary>
	/// On success SOLTEBEXAccount.currentUser is set, which the checks after each call rely on.
	/// </summary>
	static bool Login(string email, string pass = "secret1")
	{
		return Ask((ok, no) => SOLTEBEXAccount.AccountLogin(email, pass, ok, no));
	}

	/// <summary>
	/// The persisted user; the tests treat this file's existence as the sign that a user is saved.
	/// </summary>
	static string Saved { get { return SOLTEBEXServer.PathForFile("saved_user.txt"); } }
	static bool Active(string name) { return Play.Obj(name).activeSelf; }

	/// <summary>
	/// Takes field names and texts in alternating order and expects an even count; for example,
	/// Type("A", "x", "B", "y") sends "type A x" and then "type B y".
	/// </summary>
	static void Type(params string[] fields)
	{
		for (int i = 0; i < fields.Length; i += 2) Play.Do("type " + fields[i] + " " + fields[i + 1]);
	}

	[Fact]
	public void SignupCreatesTheAccountAndShowsARefusal()
	{
		// The first half signs up through the popup and checks the stored account; the second
		// reuses the email to get a refusal.
		Play.Load("MainMenu");
		string email = Guid.NewGuid().ToString("N") + "@ex.com";
		Play.Do("send MapPanel login");
		Play.Do("send LoginPopup create");
		Type("SignupName", "Ann", "SignupEmail", email, "SignupPhone", "211234567", "SignupPassword", "secret1", "SignupConfirm", "secret1");
		Play.Do("send SignupPanel signup");
		Play.Until(() => Play.Text("SignupResult") == "Account Created Successfully.");
		// A successful sign-up clears the form.
		Assert.Equal("", Play.Get<UIInput>("SignupEmail").value);
		// After 2.1 seconds the sign-up panel has closed on its own and the map is back.
		Play.Do("wait 2.1");
		Assert.True(Play.Shown("MapTitle") && !Play.Shown("SignupTitle"));
		Assert.True(Login(email));
		SOLTEBEXAccount user = SOLTEBEXAccount.currentUser;
		// A fresh sign-up reports subscribe as the string "False", while the user read back from
		// the saved file reports "True".
		Assert.Equal(new[] { "Ann", "+64", "211234567", "False" }, new[] { user.firstname, user.phonePrefix, user.phone, user.subscribe });

		Play.Load("MainMenu");
		Play.Do("send MapPanel login");
		Play.Do("send LoginPopup create");
		Type("SignupName", "Bob", "SignupEmail", email, "SignupPhone", "211234567", "SignupPassword", "secret2", "SignupConfirm", "secret2");
		Play.Do("send SignupPanel signup");
		// The refusal comes through WWW's error ("409 Conflict"), so the label turns red without a message.
		Play.Until(() => Play.Text("SignupResult") != "Contacting JalmeDor...");
		Assert.Equal(UnityEngine.Color.red, Play.Get<UILabel>("SignupResult").color);
		Assert.Equal(string.Empty, Play.Text("SignupResult"));
	}

	[Fact]
	public void LoginSavesTheUserWrongPasswordIsRefusedLogoutDeletes()
	{
		Play.Load("MainMenu");
		// The wrong password is tried first, so the "nothing saved" checks run before any login
		// has happened.
		string email = NewUser();
		Play.Do("send MapPanel login");
		Play.Do("send LoginPopup login");
		Type("LoginEmail", email, "LoginPassword", "wrong12");
		Play.Do("send LoginPanel submit");
		Play.Until(() => Play.Text("LoginResult") == "Invalid username or password.");
		Assert.Null(SOLTEBEXAccount.currentUser);
		Assert.False(File.Exists(Saved));
		Type("LoginPassword", "secret1");
		Play.Do("send LoginPanel submit");
		Play.Until(() => Play.Text("LoginResult") == "Login Successful");
		Assert.Equal(email, SOLTEBEXAccount.currentUser.email);
		Assert.Contains(email, File.ReadAllText(Saved));
		Assert.NotEmpty(SOLTEBEXAccount.AccessToken);
		// The label puts a newline between its caption and the first name.
		Assert.Equal("Current User \nAnn", Play.Text("LoginUsername"));
		Assert.False(Active("LoginEmail"));
		Play.Do("wait 2.1");
		Assert.True(Play.Shown("MapTitle") && !Play.Shown("LoginTitle"));
		Play.Do("send MapPanel login");
		Play.Do("send LoginPopup login");
		// While a user is logged in, the same submit button reads Logout, so the next submit logs
		// out instead of sending a login.
		Assert.Equal("Logout", Play.Text("LoginSubmit"));
		Play.Do("send LoginPanel submit");
		// No wait is needed: logout finishes within the send, and it also deletes the saved file.
		Assert.Equal("Logout Successful", Play.Text("LoginResult"));
		Assert.Null(SOLTEBEXAccount.currentUser);
		Assert.False(File.Exists(Saved));
	}

	[Fact]
	public void SavedUserIsReadBackWithANewToken()
	{
		Play.Load("MainMenu");
		string email = NewUser();
		Assert.True(Login(email));
		string token = SOLTEBEXAccount.AccessToken, id = SOLTEBEXAccount.currentUser.customerID;
		// Clearing the private static cache makes the next currentUser read load the user from the
		// saved file.
		Play.Field(typeof(SOLTEBEXAccount), "_currentUser").SetValue(null, null);
		SOLTEBEXAccount user = SOLTEBEXAccount.currentUser;
		// The saved copy includes the password and a customerID that must not be "0".
		Assert.Equal(new[] { email, "Ann", "secret1", "+64", id, "True" }, new[] { user.email, user.firstname, user.password, user.phonePrefix, user.customerID, user.subscribe });
		Assert.NotEqual("0", id);
		// Reading the saved user leads to a new token arriving later, so the test waits for the
		// token to change.
		Play.Until(() => SOLTEBEXAccount.AccessToken != token);
		Assert.NotEmpty(SOLTEBEXAccount.AccessToken);
	}

	[Fact]
	public void LoginPopupButtonsFollowTheLoginState()
	{
		Play.Load("MainMenu");
		string email = NewUser();
		Play.Do("send MapPanel login");
		// While logged out, the popup offers login, sign-up and continue, but not logout.
		Assert.True(Active("LoginButton") && Active("SignupButton") && Active("ContinueButton") && !Active("LogoutButton"));
		Play.Do("send LoginPopup login");
		Assert.True(Play.Shown("LoginTitle") && !Play.Shown("SignupTitle") && !Play.Shown("LoginPopupText"));
		Play.Do("send CloseLoginButton OnClick");
		Assert.True(Play.Shown("MapTitle") && !Play.Shown("LoginTitle"));
		Play.Do("send MapPanel login");
		Play.Do("send LoginPopup create");
		Assert.True(Play.Shown("SignupTitle") && !Play.Shown("LoginTitle"));
		Play.Do("send AccountPanel back");
		// Opening a level panel from the map and pressing Continue returns to the map.
		Play.Do("send MapPanel Level1");
		Play.Do("send ContinueButton OnClick");
		Assert.True(Play.Shown("MapTitle") && !Play.Shown("LevelTitle"));

		Assert.True(Login(email));
		Play.Do("send MapPanel login");
		// Once logged in, only the logout button remains, and using it clears both the user and
		// the saved file.
		Assert.True(!Active("LoginButton") && !Active("SignupButton") && !Active("ContinueButton") && Active("LogoutButton"));
		Play.Do("send LoginPopup logout");
		Assert.False(Play.Shown("LoginPopupText"));
		Assert.Null(SOLTEBEXAccount.currentUser);
		Assert.False(File.Exists(Saved));
	}

	[Fact]
	public void HttpRequestEncodesTheFormReportsSuccessFailureAndCancels()
	{
		Play.Load("MainMenu");
		string url = "http://localhost:" + Play.Server.Port + "/customers/authenticate", email = NewUser();
		HTTPRequest form = null;
		// Fields a and b are not login fields, so the request fails and the reply text mentions
		// 400.
		Assert.False(Ask((ok, no) =>
		{
			form = new HTTPRequest(url, HTTPMethod.Post, ok, no);
			form.form.Add("a", "1");
			form.form.Add("b", "2");
			form.execute();
		}));
		// Each field is encoded as key=value& with a trailing &; both orders are accepted because
		// the field order is not fixed here.
		Assert.Contains(Encoding.UTF8.GetString(form.data), new[] { "a=1&b=2&", "b=2&a=1&" });
		Assert.Contains("400", last.text);
		Assert.True(Ask((ok, no) =>
		{
			HTTPRequest q = new HTTPRequest(url, HTTPMethod.Post, ok, no);
			q.form.Add("email", email);
			q.form.Add("password", "secret1");
			q.execute();
		}));
		// A real login parses into status, message, token and the customer record in payload.
		Assert.True(last.success && last.status == 200 && last.message == "Logged in" && last.token.Length > 0);
		Assert.Equal(email, last.payload["customer"]["email"].str);
		SOLTEBEXMutableAccount odd = Form(Guid.NewGuid().ToString("N") + "@ex.com");
		// The &, = and + characters check that field values are escaped: the name comes back
		// unchanged.
		odd.name = "A&B=C+D";
		Assert.True(Ask((ok, no) => SOLTEBEXAccount.AccountSubmit(odd, ok, no)));
		Assert.Equal(new[] { "A&B=C+D", "+64" }, new[] { last.payload["customer"]["first_name"].str, last.payload["customer"]["phone_prefix"].str });

		// A 200 whose success field is false is a failure: the login's own failure runs, no user is saved.
		TcpListener refusing = new TcpListener(IPAddress.Loopback, 0);
		// Port 0 makes the OS choose a free port, which is read back from LocalEndpoint below.
		refusing.Start();
		// The real address is kept so the finally block can restore it for the tests that follow.
		string server = Environment.GetEnvironmentVariable("SOLTEBEX_SERVER_URL");
		try
		{
			System.Threading.Tasks.Task.Run(() =>
			{
				using TcpClient client = refusing.AcceptTcpClient();
				NetworkStream stream = client.GetStream();
				// The listener reads until the body's trailing & arrives, then answers 200 with
				// success false. Content-Length uses body.Length, which equals the byte count here
				// because the body is ASCII.
				string got = "", body = "{\"status\":200,\"success\":false,\"message\":\"Locked\"}";
				byte[] buffer = new byte[8192];
				while (!got.EndsWith("&")) got += Encoding.UTF8.GetString(buffer, 0, stream.Read(buffer, 0, buffer.Length));
				stream.Write(Encoding.UTF8.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n" + body));
			});
			// Pointing SOLTEBEX_SERVER_URL at the listener sends the next login there.
			Environment.SetEnvironmentVariable("SOLTEBEX_SERVER_URL", "http://127.0.0.1:" + ((IPEndPoint)refusing.LocalEndpoint).Port + "/");
			Assert.False(Login(email));
			Assert.Equal("Locked", last.message);
			Assert.Null(SOLTEBEXAccount.currentUser);
		}
		finally
		{
			Environment.SetEnvironmentVariable("SOLTEBEX_SERVER_URL", server);
			refusing.Stop();
		}

		// This listener accepts connections but never replies, so the request stays pending until
		// it is cancelled.
		TcpListener silent = new TcpListener(IPAddress.Loopback, 0);
		silent.Start();
		try
		{
			bool answered = false;
			HTTPRequest c = new HTTPRequest("http://127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port + "/", HTTPMethod.Get, (q, r) => answered = true, (q, r) => { });
			c.execute();
			Play.Frames(2);
			// While a request is pending it exists as a scene object named HTTPRequest; cancel
			// removes it, and the success callback never runs.
			Assert.NotNull(Play.Obj("HTTPRequest"));
			c.cancel();
			Play.Frames(2);
			Assert.Null(Play.Obj("HTTPRequest"));
			Assert.False(answered);
		}
		finally { silent.Stop(); }
	}

	[Fact]
	public void LoginChecksRefuseWithoutARequest()
	{
		Play.Load("MainMenu");
		Play.Do("send MapPanel login");
		Play.Do("send LoginPopup login");
		// The client refuses each of these pairs: a domain with no dot, a one-letter suffix, and
		// passwords shorter than six characters. A dotted, hyphenated address with a six-digit
		// password gets through.
		foreach (string[] bad in new[] { new[] { "a@b", "12" }, new[] { "a@b", "secret1" }, new[] { "a@b.c", "secret1" }, new[] { "a@b.info", "12345" } })
		{
			Type("LoginEmail", bad[0], "LoginPassword", bad[1]);
			Play.Do("send LoginPanel submit");
			Assert.Equal("Invalid username or password.", Play.Text("LoginResult"));
			// No HTTPRequest object means the refusal happened before any request was made.
			Assert.Null(Play.Obj("HTTPRequest"));
		}
		Type("LoginEmail", "a.b-c@b-d.co.info", "LoginPassword", "123456");
		Play.Do("send LoginPanel submit");
		Assert.NotNull(Play.Obj("HTTPRequest"));
	}

	[Fact]
	public void SignupChecksInTheirOrderWithoutARequest()
	{
		Play.Load("MainMenu");
		Play.Do("send MapPanel login");
		Play.Do("send LoginPopup create");
		// Each call submits and expects the given message with no request made; the order of the
		// steps shows which check wins when several fail.
		Action<string> refused = message =>
		{
			Play.Do("send SignupPanel signup");
			Assert.Equal(message, Play.Text("SignupResult"));
			Assert.Null(Play.Obj("HTTPRequest"));
		};
		// The name is empty while the email and phone are also bad, so the name check comes first.
		Type("SignupEmail", "a@b", "SignupPhone", "1");
		refused("Must specify your name");
		Type("SignupName", "Ann");
		refused("Email specified is invalid");
		// With the default prefix, a five-digit phone fails and a six-digit one passes.
		Type("SignupEmail", Guid.NewGuid().ToString("N") + "@ex.info", "SignupPhone", "12345");
		refused("Phone number specified is invalid");
		Type("SignupPhone", "123456", "SignupPassword", "12345", "SignupConfirm", "1234");
		refused("Password must be 6 characters long");
		Type("SignupPassword", "123456");
		refused("The two passwords don't match");
		Type("SignupConfirm", "123456");
		// After picking Prefix1, the six-digit phone is invalid again until seven digits are
		// entered.
		Play.Do("send SignupPanel prefix");
		Play.Do("send Prefix1 OnClick");
		refused("Phone number specified is invalid");
		Type("SignupPhone", "1234567");
		Play.Do("send SignupPanel signup");
		// Either message can be showing, depending on how fast the server answers.
		Assert.Contains(Play.Text("SignupResult"), new[] { "Contacting JalmeDor...", "Account Created Successfully." });
		Assert.NotNull(Play.Obj("HTTPRequest"));
	}

	[Fact]
	public void ServerRefusesTakenEmailWrongPasswordUnknownTokenRepeatsAndOthersShares()
	{
		Play.Load("MainMenu");
		string a = NewUser(), b = NewUser();
		// The server refuses a second sign-up with the same email.
		Assert.False(Ask((ok, no) => SOLTEBEXAccount.AccountSubmit(Form(a), ok, no)));
		Assert.False(Login(a, "secret2"));
		Assert.Null(SOLTEBEXAccount.currentUser);

		Assert.True(Login(a));
		SOLTEBEXAccount user = SOLTEBEXAccount.currentUser;
		// The first checkForReward call is rewarded and returns a completed_level_id; repeating it
		// for the same level is not rewarded and carries no code.
		Assert.True(Ask((ok, no) => user.checkForReward(2, 50, 100, ok, no)));
		Assert.True(last.payload["rewarded"].b);
		int first = (int)last.payload["completed_level_id"].n;
		Assert.True(Ask((ok, no) => user.checkForReward(2, 60, 100, ok, no)));
		Assert.False(last.payload["rewarded"].b);
		Assert.False(last.payload.HasField("code"));
		// Sharing the unrewarded completion is refused, while sharing the rewarded one succeeds.
		Assert.False(Ask((ok, no) => user.share("friend@ex.com", (int)last.payload["completed_level_id"].n, ok, no)));
		Assert.True(Ask((ok, no) => user.share("friend@ex.com", first, ok, no)));

		Assert.True(Login(b));
		// Another user may not share a's completion.
		Assert.False(Ask((ok, no) => SOLTEBEXAccount.currentUser.share("friend@ex.com", first, ok, no)));
		// Overwriting the private token makes the server refuse an otherwise valid call.
		Play.Field(typeof(SOLTEBEXAccount), "_accessToken").SetValue(null, "unknown");
		Assert.False(Ask((ok, no) => SOLTEBEXAccount.currentUser.checkForReward(1, 50, 100, ok, no)));
	}
}
