/*
 * Parses a URL-style message into a scheme before the first "://", a path before the first '?',
 * and query key=value pairs, URL-unescaped, in args.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

public struct UniWebViewMessage {
	public string rawMessage { get; private set; }
	public string scheme { get; private set; }
	public string path { get; private set; }
	public Dictionary<string, string> args { get; private set; }

	public UniWebViewMessage(string rawMessage) : this() {
		this.rawMessage = rawMessage;
		var pattern = new string[] { "://" };
		var array = rawMessage.Split(pattern, StringSplitOptions.None);
		if (array.Length >= 2) {
			this.scheme = array[0];
			var left = string.Empty;
			for (int i = 1; i < array.Length; i++) {
				left += (i > 1 ? "://" : string.Empty) + array[i];
			}
			var path = left.Split(new char[] { '?' });
			this.path = path[0];
			this.args = new Dictionary<string, string>();
			if (path.Length > 1) {
				var argArr = path[1].Split(new char[] { '&' });
				foreach (var item in argArr) {
					var tmp = item.Split(new char[] { '=' }, 2);
					// Pairs without '=' are skipped, and a later duplicate key overwrites the
					// earlier one.
					if (tmp.Length > 1) {
						args[tmp[0]] = WWW.UnEscapeURL(tmp[1]);
					}
				}
			}
		} else {
			Debug.LogError("Bad url scheme. Can not be parsed to UniWebViewMessage: " + rawMessage);
		}
	}
}
