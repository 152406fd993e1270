// Starts the game in a data folder: the first scene's objects, then frames until "Menu"; then plays the
// player's input from stdin, one command a line (see Boot.Command), until stdin ends. "server" lines
// before the first other line set the server's data before the start.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		string data = Path.GetFullPath(args.Length > 0 ? args[0] : "data");
		GameServer.Server server = new GameServer.Server();
		string line = Console.IsInputRedirected ? Console.ReadLine() : null;
		for (; line != null && line.StartsWith("server "); line = Console.ReadLine())
			Console.WriteLine("> " + line + "\n" + server.Set(line.Substring(7)));
		bool menu = Boot.StartToMenu(data, server);
		Console.WriteLine(Boot.Describe());
		if (!menu)
			return 1;
		for (line = line ?? Console.ReadLine(); line != null; line = Console.ReadLine())
		{
			Console.WriteLine("> " + line);
			Console.WriteLine(Boot.Command(line));
		}
		return 0;
	}
}
