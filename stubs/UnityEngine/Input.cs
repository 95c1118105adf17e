// Stand-in for the Unity engine's Input (touches, mouse button 0 driven by finger 0, keys), Touch, TouchPhase,
// KeyCode, Time and Screen. Host calls queue the input; each frame takes a snapshot.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode
	{
		None = 0, Return = 13, Escape = 27, Space = 32,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow
	}

	public struct Touch
	{
		public int fingerId;
		public Vector2 position, deltaPosition;
		public TouchPhase phase;
	}

	public static class Input
	{
		class Finger { public int id; public Vector2 pos, moved; public bool isNew, up, didMove; public TouchPhase phase; }
		static readonly List<Finger> fingers = new List<Finger>();
		static readonly List<(KeyCode key, bool down)> keyEvents = new List<(KeyCode, bool)>();
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), downs = new HashSet<KeyCode>(), ups = new HashSet<KeyCode>();
		static Touch[] current = new Touch[0];
		static Vector3 mouse;

		public static bool GetKey(KeyCode key) => held.Contains(key);
		public static bool GetKeyDown(KeyCode key) => downs.Contains(key);
		public static bool GetKeyUp(KeyCode key) => ups.Contains(key);
		/// <summary>
		/// A name that matches no key simply gives false here, where Unity throws an
		/// ArgumentException for an unknown key name.
		/// </summary>
		public static bool GetKeyUp(string name) { foreach (KeyCode k in ups) if (KeyName(k) == name) return true; return false; }
		static string KeyName(KeyCode k) => k.ToString().ToLowerInvariant().Replace("arrow", "");

		static Touch? Mouse { get { foreach (Touch t in current) if (t.fingerId == 0) return t; return null; } }
		public static bool GetMouseButtonDown(int button) => button == 0 && Mouse?.phase == TouchPhase.Began;
		/// <summary>
		/// Only button 0 exists, read from finger 0's touch; unlike Unity, buttons 1 and 2 always
		/// give false.
		/// </summary>
		public static bool GetMouseButton(int button) => button == 0 && Mouse != null && Mouse.Value.phase != TouchPhase.Ended;
		public static bool GetMouseButtonUp(int button) => button == 0 && Mouse?.phase == TouchPhase.Ended;
		public static Vector3 mousePosition => mouse;

		public static int touchCount => current.Length;
		public static Touch[] touches => (Touch[])current.Clone();
		public static Touch GetTouch(int index) => current[index];

		internal static void TouchDown(int finger, Vector2 pos)
		{
			if (fingers.Exists(f => f.id == finger && !f.up)) return;
			fingers.Add(new Finger { id = finger, pos = pos, isNew = true });
		}
		internal static void TouchMove(int finger, Vector2 pos)
		{
			Finger f = fingers.Find(x => x.id == finger && !x.up);
			if (f == null) return;
			f.moved += pos - f.pos;
			f.pos = pos;
			f.didMove = true;
		}
		internal static void TouchUp(int finger)
		{
			Finger f = fingers.Find(x => x.id == finger && !x.up);
			if (f != null) f.up = true;
		}
		internal static void Key(KeyCode key, bool down) => keyEvents.Add((key, down));

		internal static void NextFrame()
		{
			fingers.RemoveAll(f => f.phase == TouchPhase.Ended && !f.isNew);
			var list = new List<Touch>();
			foreach (Finger f in fingers)
			{
				Vector2 delta = Vector2.zero;
				if (f.isNew) { f.isNew = false; f.phase = TouchPhase.Began; }
				else if (f.up) { f.phase = TouchPhase.Ended; delta = f.moved; }
				else if (f.didMove) { f.phase = TouchPhase.Moved; delta = f.moved; }
				else f.phase = TouchPhase.Stationary;
				if (f.phase != TouchPhase.Began) { f.moved = Vector2.zero; f.didMove = false; }
				list.Add(new Touch { fingerId = f.id, position = f.pos, deltaPosition = delta, phase = f.phase });
				if (f.id == 0) mouse = new Vector3(f.pos.x, f.pos.y, 0);
			}
			current = list.ToArray();
			downs.Clear();
			ups.Clear();
			var seen = new HashSet<KeyCode>();
			for (int i = 0; i < keyEvents.Count;)
			{
				var e = keyEvents[i];
				if (!seen.Add(e.key)) { i++; continue; }
				keyEvents.RemoveAt(i);
				if (e.down) { if (held.Add(e.key)) downs.Add(e.key); }
				else if (held.Remove(e.key)) ups.Add(e.key);
			}
		}

		internal static void Clear()
		{
			fingers.Clear();
			keyEvents.Clear();
			held.Clear();
			downs.Clear();
			ups.Clear();
			current = new Touch[0];
			mouse = Vector3.zero;
		}
	}

	public static class Time
	{
		public static float deltaTime => Host.dt;
		public static float time => (float)Host.now;
		/// <summary>
		/// Advances a fixed 1/60 s per frame and ignores timeScale, rather than following the real
		/// clock as in Unity.
		/// </summary>
		public static float realtimeSinceStartup => (float)Host.realNow;
		public static float timeScale { get; set; } = 1;
	}

	public static class Screen
	{
		public static int width => Host.screenWidth;
		public static int height => Host.screenHeight;
	}
}
