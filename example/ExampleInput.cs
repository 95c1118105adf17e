// Turns one input line of the example into the user's action: touches, clicks, keys, waits, and prints what asked.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public static class ExampleInput
{
	/// <summary>
	/// Invariant culture makes "1.5" parse and "0.##" print with a dot on any machine locale.
	/// </summary>
	static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

	public static void Run(string line)
	{
		// Runs of spaces are dropped, so "tap  Main   Camera" yields the name "Main Camera".
		var a = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// Blank lines and lines whose first word starts with # do nothing.
		if (a.Length == 0 || a[0].StartsWith("#")) return;
		// NAME may hold spaces ("Main Camera"); swipe ends with DX DY
		int end = a[0] == "swipe" ? a.Length - 2 : a.Length;
		// The words after the command form the argument. For "swipe Main Camera 0 -200", end is 3,
		// so the name is "Main Camera" and a[3], a[4] are the offset.
		string name = end > 1 ? string.Join(" ", a, 1, end - 1) : "";
		// These commands need no scene object; wait, pinch and turn read the joined argument as
		// one number.
		switch (a[0])
		{
			case "wait": Host.RunSeconds(F(name)); return;
			case "key":
				// Parsed ignoring case, so "key space" gives KeyCode.Space; a word that names no
				// KeyCode throws.
				var key = (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
				Host.KeyDown(key); Host.Frame(); Host.KeyUp(key); Host.Frame();
				return;
			case "pinch": TwoFingers(F(name), 0); return;
			case "turn": TwoFingers(0, F(name)); return;
			case "scene": Host.LoadScene(name); return;
		}
		// Every other command targets a scene object found by name or path.
		var go = Find(name);
		if (go == null) { Console.WriteLine("unknown: " + name); return; }
		switch (a[0])
		{
			case "click":
				var b = go.GetComponent<Button>();
				// A Button goes through Host.Click, and a false result is printed; an object
				// without one is tapped at its screen point.
				if (b != null) { if (!Host.Click(b)) Console.WriteLine("not clickable: " + name); }
				else Tap(go);
				break;
			case "tap": Tap(go); break;
			case "swipe":
				var p = ScreenPos(go);
				var d = new Vector2(F(a[end]), F(a[end + 1]));
				Host.TouchDown(0, p); Host.Frame();
				// Step i reaches i/5 of the offset: a dx of 100 moves finger 0 to 20, 40, 60, 80
				// and 100 pixels from the start, with a frame after each.
				for (int i = 1; i <= 5; i++) { Host.TouchMove(0, new Vector2(p.x + d.x * i / 5, p.y + d.y * i / 5)); Host.Frame(); }
				Host.TouchUp(0); Host.Frame();
				break;
			case "show": Console.WriteLine(Describe(go)); break;
			default: Console.WriteLine("unknown command: " + a[0]); break;
		}
	}

	// NAME, or a path "Parent/Child"; an active object wins over an inactive one of the same name
	public static GameObject Find(string path)
	{
		// The first part is matched against all scene objects, and each later part only among the
		// direct children of the previous match.
		var parts = path.Split('/');
		GameObject go = null;
		foreach (var o in Host.SceneObjects())
			if (o.name == parts[0] && (go == null || !go.activeInHierarchy && o.activeInHierarchy)) go = o;
		for (int i = 1; i < parts.Length && go != null; i++)
		{
			// Takes the first child with that name, active or not; if none matches, go stays null
			// and the loop ends.
			var t = go.transform; go = null;
			for (int c = 0; c < t.childCount; c++)
				if (t.GetChild(c).name == parts[i]) { go = t.GetChild(c).gameObject; break; }
		}
		return go;
	}

	/// <summary>
	/// Throws on text that is not a number.
	/// </summary>
	static float F(string s) { return float.Parse(s, Inv); }

	// a user touches the top of a 3D object's box
	static Vector2 ScreenPos(GameObject go)
	{
		var r = go.GetComponent<Renderer>();
		// With a Renderer, the point is the top centre of its bounds: a centre y of 0.5 with
		// extents y of 0.49 gives 0.99. Without a Renderer, it is the transform's position.
		return Host.WorldToScreen(r != null ? r.bounds.center + Vector3.up * r.bounds.extents.y : go.transform.position);
	}

	static void Tap(GameObject go)
	{
		// A tap is finger 0 down and then up, each followed by Host.Frame.
		Host.TouchDown(0, ScreenPos(go)); Host.Frame();
		Host.TouchUp(0); Host.Frame();
	}

	// fingers 0 and 1 around the screen centre move apart by pixels and turn by degrees over five frames
	static void TwoFingers(float pixels, float degrees)
	{
		var c = new Vector2(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f);
		for (int i = 0; i <= 5; i++)
		{
			// Each finger starts 100 px from the centre and moves out by pixels/2, so "pinch 100"
			// ends 150 px out and 300 px apart. The angle grows to the full degrees, in radians,
			// by i = 5.
			float r = 100 + pixels / 2 * i / 5, ang = degrees * i / 5 * MathF.PI / 180;
			var off = new Vector2(MathF.Cos(ang) * r, MathF.Sin(ang) * r);
			// Across the six steps i = 0..5, both fingers go down first and then move, always
			// opposite each other about the centre.
			if (i == 0) { Host.TouchDown(0, c + off); Host.TouchDown(1, c - off); }
			else { Host.TouchMove(0, c + off); Host.TouchMove(1, c - off); }
			Host.Frame();
		}
		Host.TouchUp(0); Host.TouchUp(1); Host.Frame();
	}

	public static string Describe(GameObject go)
	{
		var p = go.transform.position;
		string s = string.Format(Inv, "{0}: active={1} pos=({2:0.##}, {3:0.##}, {4:0.##})", go.name, go.activeInHierarchy, p.x, p.y, p.z);
		// A Text on the object itself comes first, otherwise the first one found among its
		// children.
		var t = go.GetComponent<Text>() ?? go.GetComponentInChildren<Text>();
		// Newlines are written as \n so each description stays on one line; a disabled Text adds
		// "(hidden)".
		if (t != null) s += string.Format(" text=\"{0}\"{1}", t.text.Replace("\n", "\\n").Replace("\r", ""), t.enabled ? "" : "(hidden)");
		var img = go.GetComponent<Image>();
		// The alpha shown is the colour's alpha times the canvas alpha.
		if (img != null) s += string.Format(Inv, " image={0} alpha={1:0.##}", img.enabled ? "on" : "off", img.color.a * img.canvasAlpha);
		var b = go.GetComponent<Button>();
		// "locked" means enabled but not interactable.
		if (b != null) s += " button=" + (b.enabled && b.interactable ? "interactable" : b.enabled ? "locked" : "disabled");
		var ani = go.GetComponent<Animator>();
		if (ani != null) s += " animator state=" + ani.GetInteger("state");
		var r = go.GetComponent<Renderer>();
		if (r != null) s += string.Format(Inv, " renderer={3} color=({0:0.##}, {1:0.##}, {2:0.##})", r.material.color.r, r.material.color.g, r.material.color.b, r.enabled ? "on" : "off");
		var cam = go.GetComponent<Camera>();
		if (cam != null) s += string.Format(Inv, " camera {0}={1:0.##}", cam.orthographic ? "size" : "fov", cam.orthographic ? cam.orthographicSize : cam.fieldOfView);
		// Only AudioSources on this object itself are listed, each in brackets.
		foreach (var au in go.GetComponentsInChildren<AudioSource>())
			if (au.gameObject == go) s += string.Format(Inv, " audio=[{0} {1} vol={2:0.##}]", au.clip != null ? au.clip.name : "-", au.isPlaying ? "playing" : "stopped", au.volume);
		return s;
	}
}
