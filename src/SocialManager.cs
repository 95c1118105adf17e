/*
 * Signs the local user in through Unity's Social API when the object wakes, then reports stage
 * achievement progress and leaderboard scores built from SceneManager's statics and a saved replay
 * count; every report logs its success through Reported.
 */
using UnityEngine;

public class SocialManager : Singleton<SocialManager>
{
	protected override void UserAwake()
	{
		base.UserAwake();

		Social.localUser.Authenticate(success => Common.Log("Social sign in {0}", success));
	}

	public void ShowAchievement()
	{
		Social.ShowAchievementsUI();
	}

	public void ShowAllLeaderboards()
	{
		Social.ShowLeaderboardUI();
	}

	// progress of the current stage's achievement: 100 once its last level is cleared
	public void StageAchievementDone()
	{
		string id = string.Format("YOUR_ACHIEVEMENT_ID_{0}{1}", Singleton<SceneManager>.Instance.IsDream ? "D" : "R", SceneManager.currentStage);
		// Level 10 gives 10 × 100 / 40 = 25 percent.
		Social.ReportProgress(id, SceneManager.currentLevel * 100.0 / SceneManager.LEVELS_PER_STAGE, Reported);
	}

	public void UpdateTopLevelLeaderboard()
	{
		// Counts levels across stages: stage 2, level 5 posts (2 − 1) × 40 + 5 = 45.
		PostLeaderboard("YOUR_LEADERBOARD_ID_TOP_LEVEL", (SceneManager.currentStage - 1) * SceneManager.LEVELS_PER_STAGE + SceneManager.currentLevel);
	}

	public void UpdateARCPMLeaderboardInStages()
	{
		// PlayerPrefs gives 0 when TotalReplayCounts was never saved.
		PostLeaderboard("YOUR_LEADERBOARD_ID_REPLAYS", PlayerPrefs.GetInt("TotalReplayCounts"));
	}

	public void PostLeaderboard(string leaderboardId, long score)
	{
		Social.ReportScore(score, leaderboardId, Reported);
	}

	void Reported(bool success)
	{
		Common.Log("Social report {0}", success);
	}
}
