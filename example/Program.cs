using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

// The host: registers the scenes, loads the main menu and runs frames paced to the clock, running the
// commands read from standard input between frames. Arguments: screen width and height (1024 768).
public static class Program
{
	public static void Main(string[] args)
	{
		if (args.Length > 1)
		{
			Screen.width = int.Parse(args[0]);
			Screen.height = int.Parse(args[1]);
		}
		Scenes.Register();
		Commands.Paced = true;

		BlockingCollection<string> lines = new BlockingCollection<string>();
		Thread reader = new Thread(() =>
		{
			string line;
			while ((line = Console.ReadLine()) != null) lines.Add(line);
			lines.CompleteAdding();
		});
		reader.IsBackground = true;
		reader.Start();

		Stopwatch clock = Stopwatch.StartNew();
		double last = 0;
		Commands.Run("load MainMenu");
		while (!EngineHost.quitRequested)
		{
			string command;
			while (!EngineHost.quitRequested && lines.TryTake(out command))
			{
				string output = Commands.Run(command);
				if (output.Length > 0) Console.WriteLine(output);
				last = clock.Elapsed.TotalSeconds;
			}
			if (lines.IsCompleted || EngineHost.quitRequested) break;
			double now = clock.Elapsed.TotalSeconds;
			EngineHost.Frame((float)Math.Min(now - last, 0.1));
			last = now;
			int rest = (int)((1.0 / 30 - (clock.Elapsed.TotalSeconds - now)) * 1000);
			if (rest > 0) Thread.Sleep(rest);
		}
	}
}
