// Stand-in for UnityEngine.GameObject (Unity engine): components, activation, tags and layers, SendMessage, Find.
// Partial so that engine-rest can add CreatePrimitive.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed partial class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool prefabRoot, kept;
		readonly Transform _transform;

		public GameObject(string name) : this(name, false, false) { }
		internal GameObject(string name, bool rect, bool prefab)
		{
			this.name = name;
			prefabRoot = prefab;
			_transform = rect ? new RectTransform() : new Transform();
			_transform.gameObject = this;
			components.Add(_transform);
			Host.objects.Add(this);
			Host.components.Add(_transform);
		}

		public Transform transform => _transform;
		public bool activeSelf { get; internal set; } = true;
		public bool activeInHierarchy => activeSelf && (_transform.parent == null || _transform.parent.gameObject.activeInHierarchy);
		/// <summary>
		/// Any int is kept here, while Unity accepts only layers 0 to 31.
		/// </summary>
		public int layer { get; set; }
		/// <summary>
		/// Any string can be set as the tag here; Unity refuses a tag that is not defined in the
		/// project.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		internal bool isPrefab
		{
			get { Transform t = _transform; while (t.parent != null) t = t.parent; return t.gameObject.prefabRoot; }
		}

		public void SetActive(bool value)
		{
			if (activeSelf == value) return;
			activeSelf = value;
			Host.Sync(this);
		}
		public bool CompareTag(string tag) => this.tag == tag;

		public T GetComponent<T>()
		{
			foreach (Component c in components) if (!c.destroyed && c is T t) return t;
			return default;
		}
		public T GetComponentInChildren<T>()
		{
			if (!activeInHierarchy) return default;
			T t = GetComponent<T>();
			if (t != null) return t;
			foreach (Transform ch in _transform.children)
				if ((t = ch.gameObject.GetComponentInChildren<T>()) != null) return t;
			return default;
		}
		public T[] GetComponentsInChildren<T>()
		{
			var list = new List<T>();
			Collect(list);
			return list.ToArray();
		}
		void Collect<T>(List<T> list)
		{
			if (!activeInHierarchy) return;
			foreach (Component c in components) if (!c.destroyed && c is T t) list.Add(t);
			foreach (Transform ch in _transform.children) ch.gameObject.Collect(list);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			Component c = AddRaw(type);
			Host.SyncComp(c);
			return c;
		}
		internal Component AddRaw(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			Host.components.Add(c);
			return c;
		}

		public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Host.SendMessage(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject go in Host.objects)
				if (!go.destroyed && go.name == name && go.activeInHierarchy && !go.isPrefab) return go;
			return null;
		}
		/// <summary>
		/// An undefined tag gives an empty array here, while Unity throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			var list = new List<GameObject>();
			foreach (GameObject go in Host.objects)
				if (!go.destroyed && go.tag == tag && go.activeInHierarchy && !go.isPrefab) list.Add(go);
			return list.ToArray();
		}
	}
}
