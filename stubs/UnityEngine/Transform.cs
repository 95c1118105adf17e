// Stand-in for UnityEngine.Transform and RectTransform (Unity engine): local/world pose through System.Numerics
// matrices, parenting that keeps the world pose, Translate, Rotate, RotateAround, LookAt.
using System;
using System.Collections.Generic;
using N = System.Numerics;

namespace UnityEngine
{
	public class Transform : Component
	{
		Vector3 lp, ls = Vector3.one;
		Quaternion lr = Quaternion.identity;
		Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get => lp; set => lp = value; }
		public Quaternion localRotation { get => lr; set => lr = Norm(value); }
		public Vector3 localScale { get => ls; set => ls = value; }

		N.Matrix4x4 Local => N.Matrix4x4.CreateScale(ls.n) * N.Matrix4x4.CreateFromQuaternion(lr.n) * N.Matrix4x4.CreateTranslation(lp.n);
		internal N.Matrix4x4 World => _parent == null ? Local : Local * _parent.World;
		static Quaternion Norm(Quaternion q) => new Quaternion(N.Quaternion.Normalize(q.n));

		public Vector3 position
		{
			get => _parent == null ? lp : new Vector3(N.Vector3.Transform(lp.n, _parent.World));
			set
			{
				if (_parent == null) { lp = value; return; }
				N.Matrix4x4.Invert(_parent.World, out N.Matrix4x4 inv);
				lp = new Vector3(N.Vector3.Transform(value.n, inv));
			}
		}
		public Quaternion rotation
		{
			get => _parent == null ? lr : Norm(_parent.rotation * lr);
			set => lr = Norm(_parent == null ? value : _parent.rotation.inverse * value);
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 forward => rotation * Vector3.forward;
		internal Vector3 lossyScale
		{
			get { Vector3 s = ls; for (Transform p = _parent; p != null; p = p._parent) s = new Vector3(s.x * p.ls.x, s.y * p.ls.y, s.z * p.ls.z); return s; }
		}
		public Matrix4x4 localToWorldMatrix => new Matrix4x4(World);
		public Matrix4x4 worldToLocalMatrix { get { N.Matrix4x4.Invert(World, out N.Matrix4x4 inv); return new Matrix4x4(inv); } }

		public Transform parent { get => _parent; set => SetParent(value); }
		public void SetParent(Transform p)
		{
			if (p == _parent) return;
			Vector3 pos = position, s = lossyScale;
			Quaternion rot = rotation;
			SetParentRaw(p);
			position = pos;
			rotation = rot;
			Vector3 ps = p == null ? Vector3.one : p.lossyScale;
			ls = new Vector3(Div(s.x, ps.x), Div(s.y, ps.y), Div(s.z, ps.z));
			Host.Sync(gameObject);
		}
		static float Div(float a, float b) => b == 0 ? a : a / b;
		internal void SetParentRaw(Transform p)
		{
			_parent?.children.Remove(this);
			_parent = p;
			p?.children.Add(this);
		}

		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];

		public void Translate(Vector3 translation) => Translate(translation, Space.Self);
		public void Translate(Vector3 translation, Space relativeTo) => position += relativeTo == Space.World ? translation : rotation * translation;
		public void Rotate(Vector3 eulers) => lr = Norm(lr * Quaternion.Euler(eulers));
		public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
		public void LookAt(Vector3 worldPosition, Vector3 worldUp) => rotation = Quaternion.LookRotation(worldPosition - position, worldUp);

		// World AABB of a unit cube centred on this transform (colliders, and renderer bounds in engine-rest).
		internal Bounds UnitCubeBounds()
		{
			N.Matrix4x4 m = World;
			N.Vector3 min = new N.Vector3(float.MaxValue), max = new N.Vector3(float.MinValue);
			for (int i = 0; i < 8; i++)
			{
				N.Vector3 c = N.Vector3.Transform(new N.Vector3((i & 1) - 0.5f, ((i >> 1) & 1) - 0.5f, ((i >> 2) & 1) - 0.5f), m);
				min = N.Vector3.Min(min, c);
				max = N.Vector3.Max(max, c);
			}
			return new Bounds(new Vector3((min + max) * 0.5f), new Vector3(max - min));
		}

		internal virtual void CopyPose(Transform src)
		{
			lp = src.lp;
			lr = src.lr;
			ls = src.ls;
		}
	}

	public sealed class RectTransform : Transform
	{
		public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
		/// <summary>
		/// Reads and writes localPosition's x and y directly, because no anchors are kept. Unity
		/// measures anchoredPosition from the anchors' reference point instead.
		/// </summary>
		public Vector2 anchoredPosition
		{
			get => localPosition;
			set => localPosition = new Vector3(value.x, value.y, localPosition.z);
		}
		/// <summary>
		/// Sized by sizeDelta alone. In Unity, sizeDelta is added to the span between the anchors,
		/// so it equals the rect's size only when the anchors coincide.
		/// </summary>
		public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);

		internal override void CopyPose(Transform src)
		{
			base.CopyPose(src);
			if (src is RectTransform r) { pivot = r.pivot; sizeDelta = r.sizeDelta; }
		}
	}
}
