/*
 * Base behaviour: Awake caches the transform in self and then calls UserAwake, so subclasses
 * override UserAwake instead of Awake.
 */
using UnityEngine;
using System.Collections;

public class HJ : MonoBehaviour
{
	protected Transform self;

	void Awake()
	{
		self = transform;
		UserAwake();
	}

	protected virtual void UserAwake()
	{
	}

	/// <summary>
	/// A null handle is skipped; callers keep the returned handle to stop this run next time.
	/// </summary>
	protected Coroutine StopStartCoroutine(Coroutine running, IEnumerator routine)
	{
		StopCoroutine2(running);
		return StartCoroutine(routine);
	}

	protected void StopCoroutine2(Coroutine running)
	{
		if (running != null)
			StopCoroutine(running);
	}
}
