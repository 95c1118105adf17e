// Stand-in for the Unity Ads SDK (UnityEngine.Advertisements, the older API): supported, ready in every
// zone once initialized (unless test code clears Filled: no ad to show); Show logs the ad and calls back
// with a finished result (unless test code sets Result: the player skipped it or it failed).
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public bool pause { get; set; }
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		public static bool isSupported => true;
		public static bool allowPrecache { get; set; }
		public static bool isInitialized { get; private set; }
		public static bool isShowing { get; private set; }
		public static bool Filled = true; // only test code may clear it
		public static ShowResult Result = ShowResult.Finished; // only test code may change it

		public static void Initialize(string appId, bool testMode) { isInitialized = true; Debug.Log("ads initialized: " + appId); }

		public static bool isReady(string zoneId) => isInitialized && Filled;

		public static void Show(string zoneId, ShowOptions options)
		{
			isShowing = true;
			Debug.Log("ad shown: " + zoneId);
			isShowing = false;
			options?.resultCallback?.Invoke(Result);
		}
	}
}
