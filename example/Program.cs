// Starts the game in a data folder: the first scene's objects, then frames until "Menu"; then plays the
// player's input from stdin, one command a line (see Boot.Command), until stdin ends.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		string data = Path.GetFullPath(args.Length > 0 ? args[0] : "data");
		bool menu = Boot.StartToMenu(data);
		Console.WriteLine(Boot.Describe());
		if (!menu)
			return 1;
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			Console.WriteLine("> " + line);
			Console.WriteLine(Boot.Command(line));
		}
		return 0;
	}
}
