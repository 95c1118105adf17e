// Base of the tests: a fresh engine, PlayerPrefs in a temporary folder, the example's scenes registered and
// the game's run-wide state back at its start. The engine is one per process, so tests run one at a time.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	protected readonly string dataPath = Directory.CreateTempSubdirectory("game-test").FullName;

	protected GameTest()
	{
		Host.Reset();
		Host.PersistentDataPath = dataPath;
		// the texts the tests quote are the English ones, whatever this machine's language
		CultureInfo.CurrentUICulture = CultureInfo.InvariantCulture;
		Scenes.RegisterAll();
		SceneManager.currentStage = 0;
		SceneManager.currentLevel = 1;
		SceneManager.SplashShown = true;
		LevelManager.isGamePlaying = true;
		new GameObject("SceneManager").AddComponent<SceneManager>().IsDream = false;
		// each test is a new install: the store starts again on its first IAPManager
		typeof(Soomla.Store.SoomlaStore).GetProperty("Initialized").SetValue(null, false);
	}

	public void Dispose()
	{
		Host.Reset();
		Directory.Delete(dataPath, true);
	}

	// loads a level scene at that level, as the menu does, and lets it start
	protected static void OpenLevel(string scene, int stage, int level)
	{
		SceneManager.currentStage = stage;
		SceneManager.currentLevel = level;
		SceneManager.Instance.IsDream = scene.StartsWith("Dream");
		Host.LoadScene(scene);
		Host.RunFrames(3);
	}

	protected static void Input(string line) => ExampleInput.Run(line);
	// an active object of that name before an inactive one (the levels hold copies of a few layouts)
	protected static GameObject Find(string name) =>
		Host.SceneObjects().Where(go => go.name == name).OrderBy(go => !go.activeInHierarchy).FirstOrDefault();
	protected static string TextOf(string name) => Find(name).GetComponentInChildren<Text>().text;
	protected static bool Active(string name) => Find(name) != null && Find(name).activeInHierarchy;
	protected static bool Logged(string part) => Host.Logs.Any(l => l.Contains(part));
}
