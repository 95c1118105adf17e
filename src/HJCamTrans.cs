/*
 * Serializable camera record holding a size, a position and a rotation vector.
 */
using UnityEngine;

[System.Serializable]
public class HJCamTrans {
	public float size;
	public Vector3 position = Vector3.zero;
	public Vector3 rotationV3 = Vector3.zero;
}
