// Helpers for building the game's scenes in code (what a designer does in Unity's editor).
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class SceneKit
{
	const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

	// a scene object (or child of a prefab when parent belongs to one)
	public static GameObject Obj(string name, Transform parent = null, Vector3 pos = default, string tag = null, int layer = 0)
	{
		var go = new GameObject(name);
		return Place(go, parent, pos, tag, layer);
	}

	public static GameObject Place(GameObject go, Transform parent, Vector3 pos, string tag = null, int layer = 0)
	{
		if (parent != null) go.transform.SetParent(parent);
		go.transform.localPosition = pos;
		if (tag != null) go.tag = tag;
		if (layer != 0) go.layer = layer;
		return go;
	}

	// a unit cube with MeshRenderer and BoxCollider
	public static GameObject Cube(string name, Transform parent = null, Vector3 pos = default, string tag = null, int layer = 0)
	{
		var go = GameObject.CreatePrimitive(PrimitiveType.Cube);
		go.name = name;
		return Place(go, parent, pos, tag, layer);
	}

	public static GameObject Prefab(string name) { return Host.MakePrefab(name); }

	public static GameObject UI(string name, Transform parent, bool active = true)
	{
		var go = Host.CreateUI(name, parent);
		if (!active) go.SetActive(false);
		return go;
	}

	public static Text Label(string name, Transform parent, string text = "")
	{
		var t = UI(name, parent).AddComponent<Text>();
		t.text = text;
		return t;
	}

	public static Image Img(string name, Transform parent)
	{
		return UI(name, parent).AddComponent<Image>();
	}

	// a Button with an Image, a child Text and an onClick listener
	public static Button Btn(string name, Transform parent, Action onClick = null, string text = null)
	{
		var go = UI(name, parent);
		go.AddComponent<Image>();
		var b = go.AddComponent<Button>();
		if (text != null) Label("Text", go.transform, text);
		if (onClick != null) b.onClick.AddListener(() => onClick());
		return b;
	}

	// a manager on an object of its own name
	public static T Manager<T>(params object[] fields) where T : Component { return Add<T>(Obj(typeof(T).Name), fields); }

	// the managers every scene of the game holds
	public static void Managers()
	{
		Manager<SceneManager>();
		Manager<InputManager>();
		Manager<SocialManager>();
		Manager<ADManager>();
		Manager<DialogManager>();
		Manager<AudioManager>();
		Manager<MultiLangManager>();
		Manager<AppKeyProc>();
		Obj("FxSparkRising", Manager<FxManager>().transform).SetActive(false);
	}

	// the message box (PanelMsgBox starts active: MsgBox finds its children in Awake and hides the panel in Start)
	public static void MessageBox(Transform canvas)
	{
		var msgBox = UI("MsgBox", canvas).AddComponent<MsgBox>();
		var panelMsgBox = UI("PanelMsgBox", msgBox.transform);
		Label("TextTitle", panelMsgBox.transform);
		Label("TextContent", panelMsgBox.transform);
		Btn("BtnOk", panelMsgBox.transform, null, "OK");
		Btn("BtnBack", panelMsgBox.transform, () => msgBox.Hide(), "Back");
		msgBox.panelMsgBox = (RectTransform)panelMsgBox.transform;
	}

	// AddComponent then set fields: Add<T>(go, "field", value, "field2", value2, ...)
	public static T Add<T>(GameObject go, params object[] fields) where T : Component
	{
		var c = go.GetComponent<T>() ?? go.AddComponent<T>();
		for (int i = 0; i + 1 < fields.Length; i += 2) Set(c, (string)fields[i], fields[i + 1]);
		return c;
	}

	// set a field (private/[SerializeField] too) or property by name, walking base types
	public static void Set(object target, string field, object value)
	{
		for (var t = target.GetType(); t != null; t = t.BaseType)
		{
			var f = t.GetField(field, All | BindingFlags.DeclaredOnly);
			if (f != null) { f.SetValue(target, Convert(value, f.FieldType)); return; }
			var p = t.GetProperty(field, All | BindingFlags.DeclaredOnly);
			if (p != null && p.CanWrite) { p.SetValue(target, Convert(value, p.PropertyType)); return; }
		}
		throw new MissingFieldException(target.GetType().Name, field);
	}

	// fits designer values to the field's type: GameObject <-> component, arrays of either, numbers
	static object Convert(object v, Type to)
	{
		if (v == null || to.IsInstanceOfType(v)) return v;
		if (to.IsArray && v is Array a)
		{
			var e = to.GetElementType();
			var r = Array.CreateInstance(e, a.Length);
			for (int i = 0; i < a.Length; i++) r.SetValue(Convert(a.GetValue(i), e), i);
			return r;
		}
		if (v is Component c && to == typeof(GameObject)) return c.gameObject;
		if (v is Component c2) v = c2.gameObject;
		if (v is GameObject go && typeof(Component).IsAssignableFrom(to)) return Comp(go, to);
		if (v is IConvertible && typeof(IConvertible).IsAssignableFrom(to) && !to.IsEnum) return System.Convert.ChangeType(v, to);
		return v;
	}

	public static Component Comp(GameObject go, Type t)
	{
		return (Component)typeof(GameObject).GetMethod("GetComponent", Type.EmptyTypes).MakeGenericMethod(t).Invoke(go, null);
	}
}
