using UnityEngine;
using System;
using System.IO;

public static class SOLTEBEXServer {
	private const string DEFAULT_URL = "http://localhost:8080/";

	public static HTTPRequest RequestForEndpoint(string endpoint, HTTPMethod method, HTTPRequest.RequestResponse success, HTTPRequest.RequestResponse failure) {
		string url = Environment.GetEnvironmentVariable("SOLTEBEX_SERVER_URL");
		if(string.IsNullOrEmpty(url)) {
			url = DEFAULT_URL;
		}
		return new HTTPRequest(url + endpoint, method, success, failure);
	}

	public static string PathForFile(string name) {
		return Path.Combine(Application.persistentDataPath, name);
	}
}
