// Stand-in for UnityEngine.Object (Unity engine): names, "fake null" once destroyed, Instantiate (deep copy of a
// hierarchy with references into it remapped), Destroy, DontDestroyOnLoad, FindObjectOfType. Also the
// SerializeField attribute and the small engine enums.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string _name = "";
		public virtual string name { get => _name; set => _name = value; }

		static bool IsNull(Object o) => (object)o == null || o.destroyed;
		public static bool operator ==(Object a, Object b)
		{
			if ((object)a == null || (object)b == null) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !IsNull(o);
		public override string ToString() => name + " (" + GetType().FullName + ")";

		public static Object Instantiate(Object original) => Clone(original, null, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, position, rotation);
		public static void Destroy(Object obj) => Destroy(obj, 0);
		public static void Destroy(Object obj, float t) { if (obj) Host.destroyQueue.Add((obj, Host.now + t)); }
		/// <summary>
		/// Marks any GameObject as kept, child or root alike. Unity applies DontDestroyOnLoad only
		/// to root GameObjects, or to components on them, and logs a warning otherwise.
		/// </summary>
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			if (go) go.kept = true;
		}
		public static Object FindObjectOfType(Type type)
		{
			foreach (Component c in Host.components)
				if (!c.destroyed && type.IsInstanceOfType(c) && c.gameObject.activeInHierarchy && !c.gameObject.isPrefab) return c;
			return null;
		}
		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

		// ---- Instantiate: copy the hierarchy of original's GameObject, then copy fields with references remapped.
		static Object Clone(Object original, Vector3? pos, Quaternion? rot)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null) throw new ArgumentException("Instantiate: not a GameObject or Component");
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CopyObjects(src, null, map);
			copy.name = src.name + "(Clone)";
			Transform t = copy.transform;
			t.position = pos ?? src.transform.position;
			t.rotation = rot ?? src.transform.rotation;
			foreach (var kv in new List<KeyValuePair<object, object>>(map))
				if (kv.Key is Component c && !(c is Transform))
				{
					if (c is Behaviour b) ((Behaviour)kv.Value)._enabled = b._enabled;
					CopyFields(c, kv.Value, map);
				}
			Host.Sync(copy);
			return (Object)map[original];
		}

		static GameObject CopyObjects(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			var go = new GameObject(src.name, src.transform is RectTransform, false);
			map[src] = go;
			map[src.transform] = go.transform;
			go.activeSelf = src.activeSelf;
			go.tag = src.tag;
			go.layer = src.layer;
			go.transform.CopyPose(src.transform);
			if (parent != null) go.transform.SetParentRaw(parent);
			foreach (Component c in src.components)
				if (!(c is Transform) && !c.destroyed) map[c] = go.AddRaw(c.GetType());
			foreach (Transform ch in src.transform.children) CopyObjects(ch.gameObject, go.transform, map);
			return go;
		}

		static readonly Type[] bases = { typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Object), typeof(object) };

		// Scripts copy what Unity serializes (public or [SerializeField]); engine components copy all their state.
		static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			bool engine = IsEngine(src.GetType());
			for (Type t = src.GetType(); Array.IndexOf(bases, t) < 0; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute))) continue;
					if (!engine && !((f.IsPublic || f.IsDefined(typeof(SerializeField))) && Serializable(f.FieldType))) continue;
					f.SetValue(dst, CopyValue(f.GetValue(src), map));
				}
		}

		static bool IsEngine(Type t) => t.Assembly == typeof(Object).Assembly;

		static bool Serializable(Type t)
		{
			if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
				|| (IsEngine(t) && t.IsValueType) || (t.IsDefined(typeof(SerializableAttribute)) && !t.IsGenericType && !typeof(Delegate).IsAssignableFrom(t));
		}

		static object CopyValue(object v, Dictionary<object, object> map)
		{
			if (v == null || v is string || v is Delegate || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
			if (map.TryGetValue(v, out object m)) return m;
			if (v is Object || v is Type) return v;
			Type t = v.GetType();
			if (t.IsValueType && IsEngine(t)) return v;
			if (v is Array a)
			{
				Array na = Array.CreateInstance(t.GetElementType(), a.Length);
				map[v] = na;
				for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
				return na;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var nl = (IList)Activator.CreateInstance(t);
				map[v] = nl;
				foreach (object e in (IList)v) nl.Add(CopyValue(e, map));
				return nl;
			}
			object n = t.IsValueType ? v : RuntimeHelpers.GetUninitializedObject(t);
			map[v] = n;
			for (Type b = t; b != null && b != typeof(object); b = b.BaseType)
				foreach (FieldInfo f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(n, CopyValue(f.GetValue(v), map));
			return n;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum Space { World, Self }
	public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
	/// <summary>
	/// Declares only three of Unity's SystemLanguage members, so any other language cannot be named
	/// here.
	/// </summary>
	public enum SystemLanguage { English = 10, Korean = 23, Unknown = 42 }
}
