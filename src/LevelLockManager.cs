/*
 * Level unlock flags kept in PlayerPrefs, separately for dream and real modes; level 1 is never
 * locked, and completing level n unlocks n+1.
 */
using UnityEngine;

public static class LevelLockManager
{
	public static bool IsLock(int stage, int level)
	{
		return level > 1 && PlayerPrefs.GetInt(Key(stage, level)) == 0;
	}

	public static void Completed(int stage, int level)
	{
		PlayerPrefs.SetInt(Key(stage, level + 1), 1);
	}

	static string Key(int stage, int level)
	{
		// Stage 2, level 3 outside dream mode gives the key Unlock R2-3.
		return string.Format("Unlock{0}{1}-{2}", Singleton<SceneManager>.Instance.IsDream ? "D" : "R", stage, level);
	}
}
