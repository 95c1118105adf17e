// Stand-in for UnityEngine.Debug (Unity engine): log lines go to stdout and to Host.Logs.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message)
		{
			string s = message?.ToString() ?? "Null";
			Console.WriteLine(s);
			Host.Logs.Add(s);
		}
		public static void LogError(object message) => Log("Error: " + message);
		public static void LogException(Exception e)
		{
			string top = e.StackTrace?.Split('\n')[0].Trim();
			Log("Exception: " + e.GetType().Name + ": " + e.Message + (top != null ? " " + top : ""));
		}
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}
}
