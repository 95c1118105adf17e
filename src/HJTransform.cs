/*
 * Extension methods that set one world-space axis of a Transform's position and keep the other
 * two.
 */
using UnityEngine;

public static class HJTransform
{
	public static void SetX(this Transform t, float x)
	{
		Vector3 pos = t.position;
		pos.x = x;
		t.position = pos;
	}

	public static void SetY(this Transform t, float y)
	{
		Vector3 pos = t.position;
		pos.y = y;
		t.position = pos;
	}
}
