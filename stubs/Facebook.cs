// Stand-in for the Facebook Unity SDK: sign-in is a service, not rebuilt. Login signs in the local user
// its settings name (env SOLTEBEX_FB_USER_ID and SOLTEBEX_FB_USER_NAME), with an access token that names
// that user, so the Graph stand-in in stubs/Server can tell who posts a score.
using System;
using System.Text;
using UnityEngine;

public class FBResult {
	public string Error;
	public string Text;
}

public delegate void InitDelegate();
public delegate void FacebookDelegate(FBResult result);

public static class FB {
	private static bool _initialized;

	public static bool IsLoggedIn { get; private set; }
	public static string UserId { get; private set; }
	public static string AccessToken { get; private set; }

	public static void Init(InitDelegate onInitComplete) {
		_initialized = true;
		Debug.Log("Facebook: initialized");
		onInitComplete();
	}

	public static void Login(string scope, FacebookDelegate callback) {
		FBResult result = new FBResult();
		if(!_initialized) {
			result.Error = "Facebook not initialized";
			Debug.Log("Facebook: login failed, " + result.Error);
		} else {
			string id = Setting("SOLTEBEX_FB_USER_ID", "100001");
			string name = Setting("SOLTEBEX_FB_USER_NAME", "Local Player");
			UserId = id;
			AccessToken = "fb." + id + "." + Convert.ToHexString(Encoding.UTF8.GetBytes(name)).ToLowerInvariant();
			IsLoggedIn = true;
			JSONObject json = new JSONObject();
			json.AddField("user_id", UserId);
			json.AddField("access_token", AccessToken);
			result.Text = json.ToString();
			Debug.Log("Facebook: logged in " + name + " (" + id + ") for " + scope);
		}
		callback(result);
	}

	private static string Setting(string name, string fallback) {
		string value = Environment.GetEnvironmentVariable(name);
		return string.IsNullOrEmpty(value) ? fallback : value;
	}
}
