/*
 * Snapshots the object's transform when it wakes, through HJ's UserAwake hook, so that ResetCC can
 * later put back its parent, scale, rotation and world position.
 */
using UnityEngine;

public class HJCC : HJ
{
	public class CCTransform
	{
		public Transform parent;
		public Vector3 position;
		public Vector3 localPosition;
		public Vector3 localScale;
		public Quaternion rotation;
		public Quaternion localRotation;
	}

	protected CCTransform ccTransform { get; private set; }

	protected override void UserAwake()
	{
		base.UserAwake();

		ccTransform = new CCTransform
		{
			parent = self.parent,
			position = self.position,
			localPosition = self.localPosition,
			localScale = self.localScale,
			rotation = self.rotation,
			localRotation = self.localRotation
		};
	}

	public virtual void ResetCC()
	{
		// The parent goes back first because localScale is relative to it; world rotation and
		// position then restore the same pose whatever the parent is.
		self.parent = ccTransform.parent;
		self.localScale = ccTransform.localScale;
		self.rotation = ccTransform.rotation;
		self.position = ccTransform.position;
	}
}
