// Registers the game's scenes with the host: each is built in code when the game loads it.
using UnityEngine;

public static class Scenes
{
	public static void RegisterAll()
	{
		Host.RegisterScene("Main", MainScene.Build);
		Host.RegisterScene("Samples", SamplesScene.Build);
		for (int i = 1; i <= 4; i++) Reg("Chapter" + i);
		for (int i = 1; i <= 5; i++) Reg("Dream" + i);
	}

	static void Reg(string name) { Host.RegisterScene(name, () => LevelScene.Build(name)); }
}
