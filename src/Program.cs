using System;
using UnityEngine;

// The start: hands the stand-in engine a build's scene list and plays it from typed commands on standard input.
public static class Program
{
	public static int Main(string[] args)
	{
		string build = args.Length > 0 ? args[0] : "templetour";
		SceneDef[] scenes;
		switch (build)
		{
			case "templetour": scenes = Builds.TempleTour(); break;
			case "prototype": scenes = Builds.Prototype(); break;
			case "sorttest": scenes = Builds.SortTest(); break;
			default:
				Console.Error.WriteLine("unknown build: " + build + " (templetour, prototype, sorttest)");
				return 2;
		}
		Engine.Start(scenes);
		Engine.Run(Console.In, Console.IsInputRedirected);
		return 0;
	}
}
