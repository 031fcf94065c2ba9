using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Threading;
using UnityEngine;

// The typed commands: what a player does with the phone (taps, typing, keys, the marker, aiming) and
// what the host does (frames, reading the screen, loading a scene). Each returns one line or more.
public static class Commands
{
	const float Step = 1f / 30f;

	// Set by the program: `wait` then keeps to the clock (network answers come in real time).
	public static bool Paced;

	public static string Run(string line)
	{
		line = line.Trim();
		string[] w = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return string.Empty;
		string rest = line.Substring(w[0].Length).Trim();
		try
		{
			switch (w[0])
			{
				case "send": return w.Length < 3 ? "usage: send <object> <method> [arg]" : Send(w[1], w[2]);
				case "type": return w.Length < 2 ? "usage: type <object> <text>" : Type(w[1], w.Length > 2 ? w[2] : string.Empty);
				case "key": return Key(rest);
				case "track": return Track(rest);
				case "aim": return Aim(rest);
				case "wait": return Wait(rest);
				case "show": return Show();
				case "load":
					if (Array.IndexOf(Scenes.Names, rest) < 0) return "no scene " + rest + " (" + string.Join(", ", Scenes.Names) + ")";
					// One frame loads the scene, the next one starts it.
					Application.LoadLevel(rest);
					EngineHost.Frame(Step);
					EngineHost.Frame(Step);
					return "loaded " + Application.loadedLevelName;
				case "quit":
					Application.Quit();
					return "bye";
			}
			return "unknown command " + w[0] + " (send, type, key, track, aim, wait, show, load, quit)";
		}
		catch (Exception e)
		{
			return line + ": " + e.Message;
		}
	}

	// The first active scene object of that name.
	static GameObject Active(string name)
	{
		foreach (GameObject go in EngineHost.SceneObjects)
			if (go.name == name && go.activeInHierarchy) return go;
		return null;
	}

	static string Send(string target, string methodAndArg)
	{
		GameObject go = Active(target);
		if (go == null) return "no active object " + target;
		string[] m = methodAndArg.Split(new[] { ' ' }, 2);
		bool found = false;
		foreach (Component c in go.GetComponents<Component>())
			for (Type t = c.GetType(); t != null && !found; t = t.BaseType)
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					found |= mi.Name == m[0];
		if (!found) return target + " has no method " + m[0];
		if (m.Length == 1)
		{
			go.SendMessage(m[0]);
			return "sent " + m[0] + " to " + target;
		}
		object arg = Parse(m[1]);
		go.SendMessage(m[0], arg);
		return "sent " + m[0] + "(" + m[1] + ") to " + target;
	}

	static object Parse(string s)
	{
		if (bool.TryParse(s, out bool b)) return b;
		if (int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) return i;
		if (float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) return f;
		return s;
	}

	static string Type(string target, string text)
	{
		GameObject go = Active(target);
		if (go == null) return "no active object " + target;
		UIInput input = go.GetComponent<UIInput>();
		UIToggle toggle = go.GetComponent<UIToggle>();
		if (input != null) input.value = text;
		else if (toggle != null) toggle.value = bool.Parse(text);
		else return target + " is not an input or a toggle";
		return target + " = " + text;
	}

	static string Key(string keys)
	{
		List<KeyCode> codes = new List<KeyCode>();
		foreach (string k in keys.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
		{
			if (!Enum.TryParse(k, true, out KeyCode code)) return "unknown key " + k + " (" + string.Join(", ", Enum.GetNames(typeof(KeyCode))) + ")";
			codes.Add(code);
		}
		if (codes.Count == 0) return "usage: key <KeyCode>...";
		EngineHost.Press(codes.ToArray());
		EngineHost.Frame(Step);
		return "pressed " + string.Join("+", codes);
	}

	static string Track(string how)
	{
		if (how != "found" && how != "lost") return "usage: track found|lost";
		foreach (GameObject go in EngineHost.SceneObjects)
		{
			ImageTargetBehaviour target = go.GetComponent<ImageTargetBehaviour>();
			if (target == null) continue;
			target.SetStatus(how == "found" ? TrackableBehaviour.Status.TRACKED : TrackableBehaviour.Status.NOT_FOUND);
			return "marker " + how;
		}
		return "no image target in this scene";
	}

	static string Aim(string target)
	{
		GameObject cam = Active("ARCamera"), go = Active(target);
		if (cam == null) return "no AR camera in this scene";
		if (go == null) return "no active object " + target;
		Vector3 p = go.transform.position;
		cam.transform.LookAt(p);
		return string.Format(CultureInfo.InvariantCulture, "ARCamera aims at {0} ({1:0.0}, {2:0.0}, {3:0.0})", target, p.x, p.y, p.z);
	}

	static string Wait(string text)
	{
		if (!float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)) return "usage: wait <seconds>";
		Stopwatch clock = Stopwatch.StartNew();
		int frames = (int)Math.Round(seconds / Step);
		for (int i = 1; i <= frames && !EngineHost.quitRequested; i++)
		{
			EngineHost.Frame(Step);
			int ahead = (int)(i * Step * 1000 - clock.ElapsedMilliseconds);
			if (Paced && ahead > 0) Thread.Sleep(ahead);
		}
		return "waited " + text + " s";
	}

	// The screen: every visible label (and sprite and texture) under an enabled UIPanel, alike ones counted.
	static string Show()
	{
		List<string> lines = new List<string>();
		Dictionary<string, int> count = new Dictionary<string, int>();
		foreach (GameObject go in EngineHost.SceneObjects)
		{
			if (!go.activeInHierarchy || !Visible(go.transform)) continue;
			UILabel label = go.GetComponent<UILabel>();
			UISprite sprite = go.GetComponent<UISprite>();
			UITexture texture = go.GetComponent<UITexture>();
			string text = null;
			if (label != null && label.enabled) text = label.text;
			else if (sprite != null && sprite.enabled && !string.IsNullOrEmpty(sprite.spriteName)) text = "[" + sprite.spriteName + "]";
			else if (texture != null && texture.enabled && texture.mainTexture != null) text = "[" + texture.mainTexture.name + "]";
			if (string.IsNullOrEmpty(text)) continue;
			string key = go.name.Replace("(Clone)", string.Empty) + ": " + text.Replace("\n", " ");
			if (count.ContainsKey(key)) count[key]++;
			else
			{
				count[key] = 1;
				lines.Add(key);
			}
		}
		for (int i = 0; i < lines.Count; i++)
			if (count[lines[i]] > 1) lines[i] += " (x" + count[lines[i]] + ")";
		return lines.Count == 0 ? "(nothing on the screen)" : string.Join(Environment.NewLine, lines);
	}

	// Visible when the nearest UIPanel at or above the object is enabled.
	static bool Visible(Transform t)
	{
		for (; t != null; t = t.parent)
		{
			UIPanel panel = t.GetComponent<UIPanel>();
			if (panel != null) return panel.enabled;
		}
		return false;
	}
}
