using System;
using UnityEngine;

/// <summary>
/// Does Unity's part: builds level LEVEL (default 0), then runs one command a line from standard input.
/// </summary>
public static class Program {
	public static void Main(string[] args) {
		Levels.Register();
		Host.Load(args.Length > 0 ? int.Parse(args[0]) : 0);
		string line;
		while(!Host.quit && (line = Console.ReadLine()) != null) {
			Commands.Run(line);
		}
	}
}
