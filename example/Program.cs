// The start: plays the Unity player's part. Builds the scenes in code, loads "Main", runs frames and turns each stdin
// line into a user action (see ExampleInput and the README).
using System;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		int i = Array.IndexOf(args, "--data");
		string data = i >= 0 && i + 1 < args.Length ? args[i + 1] : System.Environment.GetEnvironmentVariable("GAME_DATA_PATH");
		if (!string.IsNullOrEmpty(data)) Host.PersistentDataPath = data;
		Scenes.RegisterAll();
		Host.LoadScene("Main");
		Host.RunFrames(10);
		string line;
		while ((line = Console.ReadLine()) != null && !Host.QuitRequested)
		{
			Console.WriteLine("> " + line);
			ExampleInput.Run(line);
			Host.RunFrames(3);
		}
	}
}
