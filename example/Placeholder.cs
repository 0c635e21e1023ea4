// Placeholder start until Boot.cs and Program.cs build (then this file goes).
public static class Program
{
	public static int Main(string[] args)
	{
		if (args.Length == 3 && args[0] == "--pack")
		{
			Pack.Run(args[1], args[2]);
			return 0;
		}
		System.Console.WriteLine("The start is not joined yet: main.GameStarter does not build.");
		return 1;
	}
}
