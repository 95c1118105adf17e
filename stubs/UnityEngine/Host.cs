// Stand-in for the Unity player itself (not a Unity API): the host-side calls that build and load scenes, run frames
// and feed input, plus the engine's object registry, lifecycle messages, frame loop, coroutines and trigger pass.
// Also UnityEngine.SceneManagement.SceneManager.LoadScene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static partial class Host
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();      // every GameObject, creation order
		internal static readonly List<Component> components = new List<Component>();     // every component, creation order
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		internal static readonly List<(MonoBehaviour mb, string method, double time)> invokes = new List<(MonoBehaviour, string, double)>();
		internal static readonly List<(Object obj, double time)> destroyQueue = new List<(Object, double)>();
		internal static double now, realNow;
		internal static float dt = 1 / 60f;
		internal static int screenWidth = 1280, screenHeight = 720;
		static int frame, building;
		internal static bool Building => building > 0;
		static bool inFrame, endPhase, fixedRan;
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static string pendingScene;
		static GameObject mouseTarget;
		static HashSet<(Collider, Collider)> pairs = new HashSet<(Collider, Collider)>();

		public static string SceneName { get; private set; }
		public static List<string> Logs { get; } = new List<string>();
		public static bool PointerOverUI { get; set; }
		public static bool QuitRequested { get; set; }
		// As Unity answers the device's language, the stand-in answers the machine's UI language: Korean or else English.
		public static SystemLanguage SystemLanguage =>
			System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "ko" ? SystemLanguage.Korean : SystemLanguage.English;
		public static string PersistentDataPath { get; set; } = Environment.GetEnvironmentVariable("GAME_DATA_PATH")
			?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "Game");

		public static void SetScreen(int width, int height) { screenWidth = width; screenHeight = height; }
		public static void RegisterScene(string name, Action build) => scenes[name] = build;

		public static void LoadScene(string name)
		{
			if (inFrame) { pendingScene = name; return; }
			if (!scenes.TryGetValue(name, out Action build)) throw new ArgumentException("Scene '" + name + "' is not registered");
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.transform.parent == null && !go.prefabRoot && !go.kept) DestroyNow(go);
			Purge();
			SceneName = name;
			Build(build);
		}

		public static void Build(Action build)
		{
			building++;
			try { build(); }
			finally { building--; }
			if (building == 0)
				foreach (GameObject go in objects.ToArray())
					if (!go.destroyed && !go.isPrefab) foreach (Component c in go.components.ToArray()) SyncComp(c);
		}

		public static void RunFrames(int n) { for (int i = 0; i < n; i++) Frame(); }
		public static void RunSeconds(float seconds) => RunFrames((int)Math.Ceiling(seconds * 60 - 1e-4));

		public static void Frame()
		{
			if (inFrame) return;
			inFrame = true;
			endPhase = false;
			frame++;
			try
			{
				// deltaTime is a fixed 1/60 s scaled by timeScale (0.5 gives 1/120 s), whereas
				// Unity measures the real length of each frame.
				dt = Time.timeScale / 60f;
				now += dt;
				realNow += 1 / 60.0;
				Input.NextFrame();
				foreach (Component c in components.ToArray())
					if (c is Behaviour b && b.isOn && !b.started && !b.destroyed) { b.started = true; Send(b, "Start"); }
				// FixedUpdate and the trigger pass run exactly once per frame while timeScale is
				// above zero. Unity runs as many fixed steps as the accumulated time calls for,
				// which can be none or several in one frame.
				fixedRan = Time.timeScale > 0;
				if (fixedRan) { Broadcast("FixedUpdate"); Triggers(); }
				Mouse();
				Broadcast("Update");
				Resume(0);
				foreach (var iv in invokes.ToArray())
					if (iv.time <= now + 1e-6 && invokes.Remove(iv) && iv.mb)
					{
						MethodInfo m = Find(iv.mb.GetType(), iv.method, false);
						if (m == null) Debug.LogError("Trying to Invoke method: " + iv.mb.GetType().Name + "." + iv.method + " couldn't be called.");
						else Call(iv.mb, m, null);
					}
				Broadcast("LateUpdate");
				endPhase = true;
				Resume(1);
				Resume(2);
				foreach (var d in destroyQueue.ToArray())
					if (d.time <= now + 1e-6 && destroyQueue.Remove(d)) DestroyNow(d.obj);
				Purge();
			}
			finally { inFrame = false; }
			if (pendingScene != null) { string s = pendingScene; pendingScene = null; LoadScene(s); }
		}

		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.transform.parent == null) DestroyNow(go);
			objects.Clear();
			components.Clear();
			routines.Clear();
			invokes.Clear();
			destroyQueue.Clear();
			pairs.Clear();
			pendingScene = null;
			mouseTarget = null;
			SceneName = null;
			Input.Clear();
			Logs.Clear();
			PointerOverUI = false;
			QuitRequested = false;
			Time.timeScale = 1;
			now = realNow = 0;
			dt = 1 / 60f;
			frame = 0;
			Random.rng = new System.Random(12345);
		}

		public static GameObject MakePrefab(string name) => new GameObject(name, false, true);
		public static GameObject CreateUI(string name, Transform parent)
		{
			var go = new GameObject(name, true, false);
			if (parent != null) go.transform.SetParentRaw(parent);
			return go;
		}
		public static IEnumerable<GameObject> SceneObjects() => objects.FindAll(go => !go.destroyed && !go.isPrefab);
		public static GameObject FindAny(string name) => objects.Find(go => !go.destroyed && !go.isPrefab && go.name == name);

		public static void TouchDown(int finger, Vector2 screenPos) => Input.TouchDown(finger, screenPos);
		public static void TouchMove(int finger, Vector2 screenPos) => Input.TouchMove(finger, screenPos);
		public static void TouchUp(int finger) => Input.TouchUp(finger);
		public static void KeyDown(KeyCode key) => Input.Key(key, true);
		public static void KeyUp(KeyCode key) => Input.Key(key, false);
		public static Vector2 WorldToScreen(Vector3 world) => Camera.main?.WorldToScreen(world) ?? Vector2.zero;

		// ---- lifecycle: Awake/OnEnable/OnDisable follow activeInHierarchy and enabled (deferred while building).
		internal static void Sync(GameObject go)
		{
			if (building > 0 || go.destroyed || go.isPrefab) return;
			foreach (Component c in go.components.ToArray()) SyncComp(c);
			foreach (Transform ch in go.transform.children.ToArray()) Sync(ch.gameObject);
		}

		internal static void SyncComp(Component c)
		{
			if (building > 0 || !(c is Behaviour b) || b.destroyed || b.gameObject.isPrefab) return;
			if (!b.gameObject.activeInHierarchy)
			{
				if (b.isOn) { b.isOn = false; Send(b, "OnDisable"); }
				if (b is MonoBehaviour mb) foreach (Coroutine co in mb.routines.ToArray()) Stop(co);
				return;
			}
			if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
			bool on = b.enabled && b.gameObject.activeInHierarchy && !b.destroyed;
			if (on != b.isOn) { b.isOn = on; Send(b, on ? "OnEnable" : "OnDisable"); }
		}

		internal static void DestroyNow(Object o)
		{
			if (o.destroyed || o is Transform) return;
			if (o is Component c)
			{
				Kill(c, true);
				Kill(c, false);
				c.gameObject.components.Remove(c);
				return;
			}
			if (!(o is GameObject go)) { o.destroyed = true; return; }
			var all = new List<GameObject>();
			CollectTree(go, all);
			foreach (bool messages in new[] { true, false })
				foreach (GameObject g in all)
					foreach (Component k in g.components.ToArray()) Kill(k, messages);
			foreach (GameObject g in all) g.destroyed = true;
			go.transform.SetParentRaw(null);
		}
		static void CollectTree(GameObject go, List<GameObject> all)
		{
			all.Add(go);
			foreach (Transform ch in go.transform.children) CollectTree(ch.gameObject, all);
		}
		static void Kill(Component c, bool messages)
		{
			if (c.destroyed) return;
			if (c is Behaviour b && messages)
			{
				if (b.isOn) { b.isOn = false; Send(b, "OnDisable"); }
				if (b.awoken) { b.awoken = false; Send(b, "OnDestroy"); }
				return;
			}
			if (messages) return;
			c.destroyed = true;
			if (c is MonoBehaviour mb)
			{
				foreach (Coroutine co in mb.routines.ToArray()) Stop(co);
				invokes.RemoveAll(i => i.mb == mb);
			}
		}
		static void Purge()
		{
			objects.RemoveAll(g => g.destroyed);
			components.RemoveAll(c => c.destroyed);
			routines.RemoveAll(r => r.done);
		}

		// ---- messages: found by name on the most derived type, private too; an IEnumerator result runs as a coroutine.
		static readonly Dictionary<(Type, string, bool), MethodInfo> cache = new Dictionary<(Type, string, bool), MethodInfo>();
		static MethodInfo Find(Type type, string name, bool hasArg)
		{
			if (cache.TryGetValue((type, name, hasArg), out MethodInfo found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(Component); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					int n = m.GetParameters().Length;
					if (m.Name != name || n > 1 || m.IsGenericMethodDefinition) continue;
					if (found == null || n == (hasArg ? 1 : 0)) found = m;
				}
			return cache[(type, name, hasArg)] = found;
		}
		static void Call(Component c, MethodInfo m, object arg)
		{
			try
			{
				object r = m.Invoke(c, m.GetParameters().Length == 1 ? new[] { arg } : null);
				if (r is IEnumerator e && c is MonoBehaviour mb) mb.StartCoroutine(e);
			}
			catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex); }
			catch (Exception ex) { Debug.LogException(ex); }
		}
		static bool Send(Component c, string name, object arg = null)
		{
			MethodInfo m = Find(c.GetType(), name, arg != null);
			if (m == null) return false;
			Call(c, m, arg);
			return true;
		}
		static void Broadcast(string name)
		{
			foreach (Component c in components.ToArray())
				if (c is Behaviour b && b.isOn && b.started && !b.destroyed) Send(b, name);
		}
		static void SendToObject(GameObject go, string name, object arg)
		{
			foreach (Component c in go.components.ToArray())
				if (c is Behaviour b && b.isOn && !b.destroyed) Send(b, name, arg);
		}
		// SendMessage: every MonoBehaviour of an active object, enabled or not (as Unity).
		internal static bool SendMessage(GameObject go, string name, object arg)
		{
			if (go.destroyed || !go.activeInHierarchy || go.isPrefab) return false;
			bool any = false;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb && !mb.destroyed)
				{
					MethodInfo m = Find(c.GetType(), name, arg != null);
					if (m != null) { any = true; Call(c, m, arg); }
				}
			return any;
		}

		// ---- coroutines
		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
		{
			if (routine == null) return null;
			if (!mb || !mb.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + mb?.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = mb };
			co.stack.Push(routine);
			mb.routines.Add(co);
			routines.Add(co);
			Step(co);
			return co;
		}
		internal static void Stop(Coroutine co)
		{
			if (co == null) return;
			co.done = true;
			co.owner.routines.Remove(co);
		}
		static void Step(Coroutine co)
		{
			while (!co.done)
			{
				IEnumerator top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception ex) { Debug.LogException(ex); Stop(co); return; }
				if (co.done) return;
				if (!more)
				{
					co.stack.Pop();
					if (co.stack.Count == 0) { Stop(co); return; }
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
				co.kind = y is WaitForFixedUpdate ? 1 : y is WaitForEndOfFrame ? 2 : 0;
				co.frame = co.kind != 0 && inFrame && !endPhase ? frame : frame + 1;
				co.time = y is WaitForSeconds w ? now + w.seconds : 0;
				return;
			}
		}
		static void Resume(int kind)
		{
			if (kind == 1 && !fixedRan) return;
			foreach (Coroutine co in routines.ToArray())
				if (!co.done && co.kind == kind && co.frame <= frame && now + 1e-6 >= co.time) Step(co);
		}

		// ---- physics: trigger pairs (one trigger, a Rigidbody on either side or its parents), OnMouseDown/Up.
		static void Triggers()
		{
			var live = new List<Collider>();
			foreach (Component c in components) if (c is Collider col && col.Live) live.Add(col);
			var boxes = new Bounds[live.Count];
			var body = new bool[live.Count];
			for (int i = 0; i < live.Count; i++) { boxes[i] = live[i].transform.UnitCubeBounds(); body[i] = HasBody(live[i].transform); }
			var current = new HashSet<(Collider, Collider)>();
			var order = new List<(Collider, Collider)>();
			for (int i = 0; i < live.Count; i++)
				for (int j = i + 1; j < live.Count; j++)
					if ((live[i].isTrigger || live[j].isTrigger) && (body[i] || body[j]) && boxes[i].Intersects(boxes[j]))
					{
						current.Add((live[i], live[j]));
						order.Add((live[i], live[j]));
					}
			foreach (var p in order) TriggerMessage(p, pairs.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter");
			var liveSet = new HashSet<Collider>(live);
			foreach (var p in pairs)
				if (!current.Contains(p) && liveSet.Contains(p.Item1) && liveSet.Contains(p.Item2) && p.Item1.Live && p.Item2.Live)
					TriggerMessage(p, "OnTriggerExit");
			pairs = current;
		}
		static bool HasBody(Transform t)
		{
			for (; t != null; t = t.parent) if (t.gameObject.GetComponent<Rigidbody>() != null) return true;
			return false;
		}
		static void TriggerMessage((Collider a, Collider b) p, string name)
		{
			// Trigger messages reach only enabled behaviours here, while Unity also sends them to
			// disabled MonoBehaviours.
			if (p.a.Live && p.b.Live) SendToObject(p.a.gameObject, name, p.b);
			if (p.a.Live && p.b.Live) SendToObject(p.b.gameObject, name, p.a);
		}
		static void Mouse()
		{
			if (Input.GetMouseButtonDown(0))
			{
				mouseTarget = null;
				Camera cam = Camera.main;
				if (cam && Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out RaycastHit hit))
				{
					mouseTarget = hit.transform.gameObject;
					SendToObject(mouseTarget, "OnMouseDown", null);
				}
			}
			if (Input.GetMouseButtonUp(0) && mouseTarget)
			{
				GameObject t = mouseTarget;
				mouseTarget = null;
				SendToObject(t, "OnMouseUp", null);
			}
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>
		/// Outside a frame the scene is replaced at once, and inside a frame it is replaced after
		/// that frame ends. Unity finishes a single-mode load on the next frame instead. A name
		/// that is not registered throws ArgumentException here, where Unity logs an error and
		/// loads nothing.
		/// </summary>
		public static void LoadScene(string sceneName) => Host.LoadScene(sceneName);
	}
}
