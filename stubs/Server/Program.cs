// The stand-in studio server's start: dotnet run --project stubs/Server -- [PORT [DATAFILE]] (default 8085, characters.txt).
using System;
using System.IO;

public static class Program
{
	public static int Main(string[] args)
	{
		int port = args.Length > 0 ? int.Parse(args[0]) : 8085;
		string data = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "characters.txt");
		var server = new StudioServer();
		server.Start(port, data);
		Console.WriteLine("Ctrl+C stops it.");
		System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
		return 0;
	}
}
