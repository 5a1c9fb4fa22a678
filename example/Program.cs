using System;
using UnityEngine;

// Starts the game at "Logo" (or the scene named on the command line) and plays it from typed commands.
public static class Program
{
	public static void Main(string[] args)
	{
		var host = new Host();
		host.Start(args.Length > 0 ? args[0] : "Logo");
		string line;
		while (!Engine.quitRequested && (line = Console.ReadLine()) != null && line.Trim() != "quit")
			host.Run(line);
	}
}
