/*
 * Static helpers that build HTTPRequests against a base server URL taken from the environment,
 * read environment settings with a fallback, and place files under Application.persistentDataPath.
 */
using UnityEngine;
using System;
using System.IO;

public static class SOLTEBEXServer {
	private const string DEFAULT_URL = "http://localhost:8080/";

	public static HTTPRequest RequestForEndpoint(string endpoint, HTTPMethod method, HTTPRequest.RequestResponse success, HTTPRequest.RequestResponse failure) {
		return new HTTPRequest(Setting("SOLTEBEX_SERVER_URL", DEFAULT_URL) + endpoint, method, success, failure);
	}

	// An environment setting, or the fallback when it is unset or empty.
	public static string Setting(string name, string fallback) {
		string value = Environment.GetEnvironmentVariable(name);
		return string.IsNullOrEmpty(value) ? fallback : value;
	}

	public static string PathForFile(string name) {
		return Path.Combine(Application.persistentDataPath, name);
	}
}
