// Stand-in for the Unity engine's Social API (UnityEngine.Social, UnityEngine.SocialPlatforms.ILocalUser), the
// sign-in service: signing in always succeeds; scores and achievement progress are kept in memory; each call logs.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
		bool authenticated { get; }
	}
}

namespace UnityEngine
{
	public static class Social
	{
		class LocalUser : ILocalUser
		{
			public bool authenticated { get; private set; }
			public void Authenticate(Action<bool> callback)
			{
				authenticated = true;
				Debug.Log("Social: signed in");
				callback?.Invoke(true);
			}
		}

		static readonly Dictionary<string, long> scores = new Dictionary<string, long>();
		static readonly Dictionary<string, double> progress = new Dictionary<string, double>();

		public static ILocalUser localUser { get; } = new LocalUser();

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			scores[board] = score;
			Debug.Log("Social: score " + score + " reported to " + board);
			callback?.Invoke(true);
		}

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Social.progress[achievementID] = progress;
			Debug.Log("Social: achievement " + achievementID + " progress " + progress);
			callback?.Invoke(true);
		}

		/// <summary>
		/// Only writes a log line. Unity's Social.ShowAchievementsUI opens the active platform's
		/// achievements screen.
		/// </summary>
		public static void ShowAchievementsUI() => Debug.Log("Social: achievements shown");
		public static void ShowLeaderboardUI() => Debug.Log("Social: leaderboard shown");
	}
}
