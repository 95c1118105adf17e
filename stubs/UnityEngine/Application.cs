// Stand-in for the Unity engine's Application, QualitySettings, Handheld and Gizmos (nothing drawn), the
// HideInInspector and AddComponentMenu attributes and the AndroidActivityIndicatorStyle enum.
using System;

namespace UnityEngine
{
	public static class Application
	{
		public static string persistentDataPath => Host.PersistentDataPath;
		public static SystemLanguage systemLanguage => Host.SystemLanguage;

		public static void Quit()
		{
			Debug.Log("Application.Quit");
			Host.QuitRequested = true;
		}

		/// <summary>
		/// Only logs the address, whereas Unity opens it in the device's browser.
		/// </summary>
		public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);
	}

	public static class QualitySettings
	{
		static int level = 3;
		/// <summary>
		/// The six names and the starting level 3 are fixed here, while Unity reads both from the
		/// project's quality settings.
		/// </summary>
		public static string[] names => new[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
		public static int GetQualityLevel() => level;
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) => level = Math.Clamp(index, 0, names.Length - 1);
	}

	public enum AndroidActivityIndicatorStyle { DontShow = -1, Large = 0, InversedLarge = 1, Small = 2, InversedSmall = 3 }

	public static class Handheld
	{
		public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style) => Debug.Log("Handheld.SetActivityIndicatorStyle: " + style);
		public static void StartActivityIndicator() => Debug.Log("Handheld.StartActivityIndicator");
		public static void StopActivityIndicator() => Debug.Log("Handheld.StopActivityIndicator");
	}

	public static class Gizmos
	{
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}
}
