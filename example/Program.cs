// Starts the game in a data folder: the first scene's objects, then frames until "Menu".
using System;
using System.IO;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		string data = Path.GetFullPath(args.Length > 0 ? args[0] : "data");
		Boot.Start(data);
		bool menu = Boot.RunUntilMenu(3000);
		Console.WriteLine(Boot.Describe());
		return menu ? 0 : 1;
	}
}
