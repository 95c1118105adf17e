/*
 * Keeps the stage, level and dream flag in static fields that other scripts read directly, and
 * loads scenes through Unity's loader, storing the level first or resetting the stage to 0 for
 * Main.
 */
using UnityEngine;

public class SceneManager : Singleton<SceneManager>
{
	public const int LEVELS_PER_STAGE = 40;

	public static int currentStage = 0;
	public static int currentLevel = 1;
	public static bool SplashShown;

	static bool isDream;

	public bool IsDream
	{
		get { return isDream; }
		set { isDream = value; }
	}

	public void LoadScene(string sceneName, int level)
	{
		currentLevel = level;
		// The full name is needed because this class has the same name as Unity's scene manager.
		UnityEngine.SceneManagement.SceneManager.LoadScene(sceneName);
	}

	public void GotoMain()
	{
		currentStage = 0;
		UnityEngine.SceneManagement.SceneManager.LoadScene("Main");
	}

	public bool AllLevelsClear()
	{
		return currentLevel >= LEVELS_PER_STAGE;
	}
}
