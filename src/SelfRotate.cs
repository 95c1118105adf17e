/*
 * Spins its object about the Y axis at speed degrees per second, independent of frame rate.
 */
using UnityEngine;

public class SelfRotate : MonoBehaviour
{
	public float speed = 100f;

	void Update()
	{
		transform.Rotate(0f, speed * Time.deltaTime, 0f);
	}
}
