// The start: registers the game's scenes with the Unity stand-in, loads the first one and runs frames while it
// reads typed commands from standard input, one a line (see the README).
using System;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		string platform = "Android", data = "SaveData", scene = "Preloader";
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			switch (args[i])
			{
				case "--platform": platform = args[i + 1]; break;
				case "--data": data = args[i + 1]; break;
				case "--scene": scene = args[i + 1]; break;
				default: Console.Error.WriteLine("unknown option " + args[i]); return;
			}
		}
		Scenes.Register();
		Engine.Start(scene, Scenes.Platform(platform), data);
		string line;
		while (!Engine.HasQuit && (line = Console.ReadLine()) != null)
			Engine.Execute(line);
	}
}
