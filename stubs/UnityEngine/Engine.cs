// Stand-in for the Unity engine: the frame loop driven by the host (EngineHost), messages, scenes, Application, Time, Input, Screen, Debug.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<(GameObject go, float at)> pendingDestroy = new List<(GameObject, float)>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<(MonoBehaviour mb, string name, float at)> invokes = new List<(MonoBehaviour, string, float)>();
		internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> nextKeys = new HashSet<KeyCode>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static bool building;
		internal static int frame, pendingLevel = -1;

		public static bool quitRequested { get; internal set; }
		public static void AddScene(string name, Action build) { scenes.Add((name, build)); }
		public static void Press(params KeyCode[] keys) { nextKeys.UnionWith(keys); }
		public static void MarkAsset(GameObject go)
		{
			go.isAsset = true;
			objects.Remove(go);
			foreach (Transform c in go.transform.children) MarkAsset(c.gameObject);
		}
		public static GameObject Find(string name) { return objects.FirstOrDefault(o => o.name == name); }
		public static IEnumerable<GameObject> SceneObjects { get { return objects.ToArray(); } }

		public static void Frame(float deltaTime)
		{
			frame++;
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			keys.Clear();
			keys.UnionWith(nextKeys);
			nextKeys.Clear();
			foreach (Behaviour b in Behaviours())
			{
				if (!b.gameObject.live) continue;
				if (!b.awoken) Awake(b);
				if (!b.started && b.enabled) { b.started = true; Send(b, "Start", null, false); }
			}
			foreach (Behaviour b in Behaviours())
				if (b.started && b.enabled && b.gameObject.live) Send(b, "Update", null, false);
			foreach (Coroutine c in coroutines.ToArray())
				if (!c.done && frame > c.frame && Time.time >= c.until) Step(c);
			coroutines.RemoveAll(c => c.done);
			foreach (var i in invokes.ToArray())
				if (Time.time >= i.at) { invokes.Remove(i); if (i.mb) Send(i.mb, i.name, null, false); }
			// Trigger and collision messages go out here, after Update, coroutines and invokes;
			// Unity sends them in its physics step, before Update.
			Physics.Events();
			foreach (var d in pendingDestroy.ToArray())
				if (Time.time >= d.at) { pendingDestroy.Remove(d); DestroyNow(d.go); }
			if (pendingLevel >= 0) Load();
		}

		static List<Behaviour> Behaviours()
		{
			List<Behaviour> l = new List<Behaviour>();
			foreach (GameObject go in objects.ToArray())
				if (go.live) l.AddRange(go.components.OfType<Behaviour>());
			return l;
		}

		internal static void Awake(Component c)
		{
			c.awoken = true;
			Send(c, "Awake", null, false);
		}

		// Awake for the components of go and its children that are active and not yet awoken.
		internal static void AwakeAll(GameObject go)
		{
			if (building || !go.live) return;
			foreach (Component c in go.components.ToArray()) if (!c.awoken && go.live) Awake(c);
			foreach (Transform t in go.transform.children.ToArray()) AwakeAll(t.gameObject);
		}

		// Calls the method of that name found first from the component's class up through its bases.
		internal static void Send(Component c, string name, object arg, bool hasArg)
		{
			Type type = c.GetType();
			if (!methods.TryGetValue((type, name), out MethodInfo m))
			{
				for (Type t = type; m == null && t != null; t = t.BaseType)
					m = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
						.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
				methods[(type, name)] = m;
			}
			if (m == null) return;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = null;
			if (ps.Length == 1)
			{
				if (!hasArg || (arg == null ? ps[0].ParameterType.IsValueType : !ps[0].ParameterType.IsInstanceOfType(arg))) return;
				args = new[] { arg };
			}
			try { m.Invoke(c, args); }
			catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
		}

		// Runs a coroutine up to its next yield.
		internal static void Step(Coroutine c)
		{
			try
			{
				if (c.owner.destroyed || !c.routine.MoveNext()) { c.done = true; return; }
			}
			catch (Exception e) { c.done = true; Debug.LogError(e); return; }
			object y = c.routine.Current;
			c.frame = frame;
			// Any other yielded value, a Coroutine included, resumes the routine next frame; Unity
			// waits for a yielded Coroutine to finish.
			c.until = y is WaitForSeconds w ? Time.time + w.seconds : 0;
		}

		static void DestroyNow(GameObject go)
		{
			if (go.destroyed) return;
			foreach (Transform t in go.transform.children.ToArray()) DestroyNow(t.gameObject);
			foreach (Component c in go.components) { if (c.awoken) Send(c, "OnDestroy", null, false); c.destroyed = true; }
			go.destroyed = true;
			if (go.transform.parent_ != null) go.transform.parent_.children.Remove(go.transform);
			objects.Remove(go);
			coroutines.RemoveAll(co => co.owner.destroyed);
		}

		static void Load()
		{
			int level = pendingLevel;
			pendingLevel = -1;
			foreach (GameObject go in objects.ToArray()) DestroyNow(go);
			pendingDestroy.Clear();
			invokes.Clear();
			Physics.Reset();
			Application.loadedLevel = level;
			Application.loadedLevelName = scenes[level].name;
			building = true;
			try { scenes[level].build(); }
			finally { building = false; }
			foreach (GameObject go in objects.ToArray())
				foreach (Component c in go.components.ToArray()) if (!c.awoken && go.live) Awake(c);
		}
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; } = -1;
		public static string loadedLevelName { get; internal set; }
		public static void LoadLevel(int index)
		{
			if (index < 0 || index >= EngineHost.scenes.Count) Debug.LogError("Level " + index + " is not in the build");
			else EngineHost.pendingLevel = index;
		}
		public static void LoadLevel(string name)
		{
			int index = EngineHost.scenes.FindIndex(s => s.name == name);
			if (index < 0) Debug.LogError("Level '" + name + "' is not in the build");
			else LoadLevel(index);
		}
		/// <summary>
		/// Only logs the address; Unity opens it.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
		public static void Quit() { EngineHost.quitRequested = true; }
		public static string persistentDataPath
		{
			get
			{
				// Comes from this environment variable, else a data folder under the current
				// directory; Unity uses a fixed per-platform folder.
				string path = Environment.GetEnvironmentVariable("SOLTEBEX_DATA_PATH");
				if (string.IsNullOrEmpty(path)) path = Path.Combine(Directory.GetCurrentDirectory(), "data");
				Directory.CreateDirectory(path);
				return path;
			}
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
	}

	public enum KeyCode { G, L, Q, LeftShift }

	public static class Input
	{
		public static bool GetKey(KeyCode key) { return EngineHost.keys.Contains(key); }
		/// <summary>
		/// Gives the same answer as GetKey, where Unity's GetKeyDown is true only in the frame the
		/// key went down; a Press holds for one frame, so the two agree.
		/// </summary>
		public static bool GetKeyDown(KeyCode key) { return EngineHost.keys.Contains(key); }
	}

	public static class Screen
	{
		/// <summary>
		/// These are fixed sizes that callers may set; Unity reports the real screen and keeps them
		/// read-only.
		/// </summary>
		public static int width { get; set; } = 1024;
		public static int height { get; set; } = 768;
		public static float dpi { get; set; } = 132;
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("WARNING: " + message); }
		public static void LogError(object message) { Console.WriteLine("ERROR: " + message); }
		/// <summary>
		/// Draws nothing; Unity draws the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}
}
