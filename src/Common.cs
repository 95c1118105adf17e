using UnityEngine;
using System.Globalization;

public static class Common
{
	public static void Log(string format, params object[] args)
	{
		Debug.Log(args.Length > 0 ? string.Format(format, args) : format);
	}

	public static void LogErr(string format, params object[] args)
	{
		Debug.Log("Error: " + (args.Length > 0 ? string.Format(format, args) : format));
	}

	public static bool AlmostEqualFloat(float a, float b, float offset = 0.01f)
	{
		return Mathf.Abs(a - b) <= offset;
	}

	public static bool AlmostEqualV2(Vector2 a, Vector2 b, float offset)
	{
		return (a - b).magnitude <= offset;
	}

	public static bool AlmostEqualV3(Vector3 a, Vector3 b, float offset)
	{
		return (a - b).magnitude <= offset;
	}

	public static bool AlmostEqualXZ(Vector3 a, Vector3 b, float offset = 0.01f)
	{
		return (a.XZ() - b.XZ()).magnitude <= offset;
	}

	public static bool AlmostEqualQuaterion(Quaternion a, Quaternion b, float angle)
	{
		return Quaternion.Angle(a, b) <= angle;
	}

	public static float SqrDistanceV2(Vector2 a, Vector2 b)
	{
		return (a - b).sqrMagnitude;
	}

	public static Color HexToColor(string hex)
	{
		int rgb = int.Parse(hex, NumberStyles.HexNumber);
		return new Color((rgb >> 16 & 255) / 255f, (rgb >> 8 & 255) / 255f, (rgb & 255) / 255f);
	}

	public static Color SetAlpha(this Color c, float a)
	{
		c.a = a;
		return c;
	}

	public static Vector2 XZ(this Vector3 v)
	{
		return new Vector2(v.x, v.z);
	}
}
