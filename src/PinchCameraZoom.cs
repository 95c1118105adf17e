/*
 * Pinch zoom settings (perspective and orthographic speeds, size bounds) plus the Camera on the
 * same object, cached at Awake.
 */
using UnityEngine;

public class PinchCameraZoom : MonoBehaviour
{
	public float perspectiveZoomSpeed = .5f;
	public float orthoZoomSpeed = .5f;
	public float maxSize = 1f;
	public float minSize = .3f;

	protected Camera cam;

	void Awake()
	{
		cam = GetComponent<Camera>();
	}
}
