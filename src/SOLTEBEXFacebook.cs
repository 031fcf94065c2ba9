/*
 * Connects the game to Facebook sign-in and to a Graph-style score endpoint. login passes the FB
 * result to one of two callbacks as an HTTPResponse, built from the result text on success or from
 * the error otherwise. publish posts a score and scores fetches the app's score list; both read
 * FB.AccessToken, so they are meant to be called after a successful login. The base URL and app id
 * come from environment settings through SOLTEBEXServer.Setting, with local defaults.
 */
using UnityEngine;
using System;

public static class SOLTEBEXFacebook {
	private const string DEFAULT_GRAPH_URL = "http://localhost:8080/graph/";
	private const string DEFAULT_APP_ID = "1";

	public static bool isLoggedIn {
		get { return FB.IsLoggedIn; }
	}

	public static void login(Action<HTTPResponse> success, Action<HTTPResponse> failure) {
		FB.Login("publish_actions", (FBResult result) => {
			if(result.Error == null) {
				success(new HTTPResponse(result.Text));
			} else {
				failure(new HTTPResponse(result.Error));
			}
		});
	}

	public static void publish(int score, HTTPRequest.RequestResponse success, HTTPRequest.RequestResponse failure) {
		HTTPRequest request = new HTTPRequest(SOLTEBEXServer.Setting("SOLTEBEX_GRAPH_URL", DEFAULT_GRAPH_URL) + "me/scores", HTTPMethod.Post, success, failure);
		request.form.Add("access_token", FB.AccessToken);
		request.form.Add("score", score.ToString());
		request.execute();
	}

	public static void scores(HTTPRequest.RequestResponse success, HTTPRequest.RequestResponse failure) {
		string url = SOLTEBEXServer.Setting("SOLTEBEX_GRAPH_URL", DEFAULT_GRAPH_URL) + SOLTEBEXServer.Setting("SOLTEBEX_FB_APP_ID", DEFAULT_APP_ID) + "/scores?access_token=" + FB.AccessToken;
		HTTPRequest request = new HTTPRequest(url, HTTPMethod.Get, success, failure);
		request.execute();
	}
}
