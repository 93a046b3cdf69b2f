// The start: does the engine host's part for the game in src/ (boots the engine stand-in, builds each
// scene in code, feeds the commands typed on standard input as the player's input, prints what happens).
using System;

public static class Program
{
	public static int Main(string[] args)
	{
		var host = new GameHost(Console.WriteLine);
		host.Boot();
		string line;
		while (!host.Quit && (line = Console.ReadLine()) != null) host.Command(line);
		return 0;
	}
}
