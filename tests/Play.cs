using System;
using System.IO;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The one helper the tests share: the stand-in server in-process on a free port, a temporary
// persistentDataPath, the example's scenes, and the calls its commands make.
public static class Play
{
	public static readonly SoltebexServer Server = new SoltebexServer(0);

	static Play()
	{
		Server.Start();
		Environment.SetEnvironmentVariable("SOLTEBEX_SERVER_URL", "http://localhost:" + Server.Port + "/");
		Environment.SetEnvironmentVariable("SOLTEBEX_GRAPH_URL", "http://localhost:" + Server.Port + "/graph/");
		Environment.SetEnvironmentVariable("SOLTEBEX_DATA_PATH", Path.Combine(Path.GetTempPath(), "soltebex-tests-" + Guid.NewGuid().ToString("N")));
		Scenes.Register();
	}

	// Loads a scene with no one logged in, as a fresh start would.
	public static void Load(string scene)
	{
		SOLTEBEXAccount.AccountLogout();
		Do("load " + scene);
	}

	public static string Do(string command) { return Commands.Run(command); }

	public static void Frames(int count)
	{
		for (int i = 0; i < count; i++) EngineHost.Frame(1f / 30f);
	}

	// Runs frames (with the clock, for server answers) until the condition holds; fails after 10 s.
	public static void Until(Func<bool> condition)
	{
		DateTime end = DateTime.Now.AddSeconds(10);
		while (!condition())
		{
			Assert.True(DateTime.Now < end, "timed out");
			EngineHost.Frame(1f / 30f);
			Thread.Sleep(5);
		}
	}

	public static GameObject Obj(string name) { return EngineHost.Find(name); }
	public static T Get<T>(string name) where T : Component { return Obj(name).GetComponent<T>(); }
	public static string Text(string name) { return Get<UILabel>(name).text; }
	public static bool Shown(string name) { return Do("show").Contains(name + ": "); }

	// A private field of the game's code, read or written as the engine's loader would.
	public static FieldInfo Field(Type type, string name)
	{
		for (Type t = type; t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
			if (f != null) return f;
		}
		throw new MissingFieldException(type.Name, name);
	}
	public static T Read<T>(object o, string name) { return (T)Field(o.GetType(), name).GetValue(o); }
	public static void Write(object o, string name, object value) { Field(o.GetType(), name).SetValue(o, value); }
}
