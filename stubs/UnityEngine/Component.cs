// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour (Unity engine): lifecycle flags, coroutines, Invoke.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		/// <summary>
		/// Any string is compared as it stands here, while Unity reports an error for a tag that is
		/// not defined in the project.
		/// </summary>
		public bool CompareTag(string tag) => gameObject.tag == tag;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
		public void SendMessage(string methodName) => gameObject.SendMessage(methodName);
		public void SendMessage(string methodName, object value) => gameObject.SendMessage(methodName, value);
		public void SendMessage(string methodName, SendMessageOptions options) => gameObject.SendMessage(methodName, options);
		public void SendMessage(string methodName, object value, SendMessageOptions options) => gameObject.SendMessage(methodName, value, options);
	}

	public class Behaviour : Component
	{
		internal bool _enabled = true, awoken, isOn, started;
		public bool enabled
		{
			get => _enabled;
			set { if (_enabled == value) return; _enabled = value; Host.SyncComp(this); }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal readonly List<Coroutine> routines = new List<Coroutine>();
		public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);
		public void StopCoroutine(Coroutine routine) => Host.Stop(routine);
		public void StopAllCoroutines() { foreach (Coroutine c in routines.ToArray()) Host.Stop(c); }
		public void Invoke(string methodName, float time) => Host.invokes.Add((this, methodName, Host.now + time));
		public void CancelInvoke(string methodName) => Host.invokes.RemoveAll(i => i.mb == this && i.method == methodName);
	}
}
