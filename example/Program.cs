// The start: does the Unity player's part for the game's first scene (see README).
public static class Program
{
	public static int Main(string[] args)
	{
		System.Console.WriteLine("The start is not joined yet: main.GameStarter does not build.");
		return 1;
	}
}
