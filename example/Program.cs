// The start: does the Unity player's part for the game's first scene (README, "The start").
// dotnet run --project example [--without KEY]: KEY is a config entry the server leaves out.
// example --pack DATA SITE: the build's packing step (Pack.cs).
using System;
using System.IO;

public static class Program
{
	public static int Main(string[] args)
	{
		if (args.Length == 3 && args[0] == "--pack")
		{
			Pack.Run(args[1], args[2]);
			return 0;
		}
		var without = Array.Empty<string>();
		if (args.Length == 2 && args[0] == "--without")
			without = new[] { args[1] };
		var persistent = Path.Combine(Path.GetTempPath(), "boot_" + Guid.NewGuid().ToString("N"));
		Console.WriteLine($"[boot] data {Boot.dataFolder}, persistent {persistent}");
		if (Boot.Run(persistent, without))
		{
			Console.WriteLine("[boot] done");
			return 0;
		}
		Console.WriteLine("[boot] stopped: " + Boot.lastError);
		return 1;
	}
}
