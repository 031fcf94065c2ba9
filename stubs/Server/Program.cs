// Stand-in for the game's server and Facebook's Graph API: starts SoltebexServer on localhost.
// Usage: dotnet run --project stubs/Server [port]   (port 8080 by default; Ctrl+C stops it)
using System;
using System.Threading;

public static class Program
{
    public static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
        using ManualResetEventSlim stop = new ManualResetEventSlim();
        Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
        using SoltebexServer server = new SoltebexServer(port);
        server.Start();
        Console.WriteLine("Soltebex server stand-in listening on http://localhost:" + server.Port + "/ (Ctrl+C to stop)");
        stop.Wait();
    }
}
