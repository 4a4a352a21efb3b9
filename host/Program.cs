// The start: plays Unity's part. It builds the scene in code, then runs frames of 1/60 s game time
// from typed commands (a file given as the first argument, else standard input).
using System;
using System.IO;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		Scene.Build();
		TextReader input = args.Length > 0 ? File.OpenText(args[0]) : Console.In;
		string line;
		while (!Engine.QuitRequested && (line = input.ReadLine()) != null)
			Commands.Run(line);
		Console.WriteLine(Engine.QuitRequested ? "Application quit" : "End of commands");
	}
}
