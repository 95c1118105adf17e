// Stand-in for the Unity engine's AndroidJavaObject and AndroidJavaClass: no Java; every call is one log line, a
// static field's value is its name and a call that returns an object returns a new stand-in object.
using System.Linq;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		readonly string className;

		protected AndroidJavaObject(string className, bool quiet) { this.className = className; }

		public AndroidJavaObject(string className, params object[] args) : this(className, true)
		{
			Debug.Log("Android: new " + className + Args(args));
		}

		static string Args(object[] args) => "(" + string.Join(", ", args.Select(a =>
			a is string s ? "\"" + s + "\"" : a is AndroidJavaObject o ? o.className : a?.ToString() ?? "null")) + ")";

		T Result<T>(string member) => typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(className + "." + member + "()", true) : default;

		public void Call(string methodName, params object[] args) => Debug.Log("Android: " + className + "." + methodName + Args(args));

		public T Call<T>(string methodName, params object[] args)
		{
			Call(methodName, args);
			return Result<T>(methodName);
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			Debug.Log("Android: static " + className + "." + methodName + Args(args));
			return Result<T>(methodName);
		}

		public T GetStatic<T>(string fieldName)
		{
			Debug.Log("Android: static " + className + "." + fieldName);
			return typeof(T) == typeof(string) ? (T)(object)fieldName : typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(className + "." + fieldName, true) : default;
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className, true) { }
	}
}
