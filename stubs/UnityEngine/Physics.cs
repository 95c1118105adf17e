// Stand-in for the Unity engine's Physics.Raycast, Collider, BoxCollider, Rigidbody and Camera. Every collider is the
// world AABB of a unit cube under its transform; there are no dynamics.
using System;
using N = System.Numerics;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		public Vector3 ClosestPointOnBounds(Vector3 position)
		{
			Bounds b = transform.UnitCubeBounds();
			Vector3 lo = b.min, hi = b.max;
			return new Vector3(Math.Clamp(position.x, lo.x, hi.x), Math.Clamp(position.y, lo.y, hi.y), Math.Clamp(position.z, lo.z, hi.z));
		}
		internal bool Live => !destroyed && enabled && gameObject.activeInHierarchy && !gameObject.isPrefab;
	}

	public class BoxCollider : Collider { }

	public class Rigidbody : Component
	{
		public bool isKinematic { get; set; }
		public bool useGravity { get; set; } = true;
		/// <summary>
		/// Empty body: the force, position and mode are ignored. Unity's Rigidbody applies the
		/// force at that point and pushes and turns the body.
		/// </summary>
		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode) { }
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = default;
			N.Vector3 o = ray.origin.n, d = N.Vector3.Normalize(ray.direction.n);
			float best = float.MaxValue;
			foreach (Component c in Host.components)
			{
				if (!(c is Collider col) || !col.Live || col.gameObject.layer == 2) continue;
				Bounds b = col.transform.UnitCubeBounds();
				if (Slab(o, d, b.min.n, b.max.n, out float t) && t < best)
				{
					best = t;
					Transform body = col.transform; // as in Unity: the attached Rigidbody's transform, else the collider's
					while (body != null && body.GetComponent<Rigidbody>() == null) body = body.parent;
					hitInfo.transform = body ?? col.transform;
					hitInfo.point = new Vector3(o + d * t);
				}
			}
			return best < float.MaxValue;
		}

		// Entry distance of the ray into the box; a ray starting inside the box does not hit it (as in Unity).
		static bool Slab(N.Vector3 o, N.Vector3 d, N.Vector3 lo, N.Vector3 hi, out float t)
		{
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				float oi = o[i], di = d[i];
				if (MathF.Abs(di) < 1e-9f) { if (oi < lo[i] || oi > hi[i]) { t = 0; return false; } continue; }
				float t1 = (lo[i] - oi) / di, t2 = (hi[i] - oi) / di;
				tmin = MathF.Max(tmin, MathF.Min(t1, t2));
				tmax = MathF.Min(tmax, MathF.Max(t1, t2));
			}
			t = tmin;
			return tmin >= 0 && tmin <= tmax;
		}
	}

	public class Camera : Behaviour
	{
		const float near = 0.3f;
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5;
		public float fieldOfView { get; set; } = 60;

		public static Camera main
		{
			get
			{
				foreach (Component c in Host.components)
					if (c is Camera cam && !cam.destroyed && cam.enabled && cam.CompareTag("MainCamera") && cam.gameObject.activeInHierarchy && !cam.gameObject.isPrefab) return cam;
				return null;
			}
		}

		float Aspect => (float)Screen.width / Screen.height;
		float TanHalf => MathF.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

		public Ray ScreenPointToRay(Vector3 pos)
		{
			float nx = 2 * pos.x / Screen.width - 1, ny = 2 * pos.y / Screen.height - 1;
			Quaternion r = transform.rotation;
			if (orthographic)
				return new Ray(transform.position + r * new Vector3(nx * orthographicSize * Aspect, ny * orthographicSize, near), r * Vector3.forward);
			Vector3 d = r * new Vector3(nx * TanHalf * Aspect, ny * TanHalf, 1);
			return new Ray(transform.position + d * near, new Vector3(N.Vector3.Normalize(d.n)));
		}

		internal Vector2 WorldToScreen(Vector3 world)
		{
			Vector3 l = transform.rotation.inverse * (world - transform.position);
			float sx, sy;
			if (orthographic) { sx = l.x / (orthographicSize * Aspect); sy = l.y / orthographicSize; }
			else { sx = l.x / (l.z * TanHalf * Aspect); sy = l.y / (l.z * TanHalf); }
			return new Vector2((sx + 1) / 2 * Screen.width, (sy + 1) / 2 * Screen.height);
		}
	}
}
