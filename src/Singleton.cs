/*
 * Finds the scene's T on first access and caches it; a null result is searched for again on the
 * next access.
 */
using UnityEngine;

public class Singleton<T> : HJ where T : MonoBehaviour
{
	static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null)
				instance = FindObjectOfType(typeof(T)) as T;
			return instance;
		}
	}
}
