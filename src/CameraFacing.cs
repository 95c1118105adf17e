/*
 * Makes an object face the camera each frame. Its forward is set to the camera's back vector, or
 * to the camera's forward when reverseFace is set. Its up comes from the chosen camera axis. Awake
 * supplies the camera from Camera.main.
 */
using UnityEngine;

public class CameraFacing : MonoBehaviour {
	
	public enum Axis { up, down, left, right, forward, back };
	
	/// <summary>
	/// Turns the enum into a unit vector; any case not listed, which is only up, returns
	/// Vector3.up.
	/// </summary>
	public Vector3 GetAxis(Axis refAxis) {
		switch (refAxis) {
		case Axis.down:
			return Vector3.down;
		case Axis.forward:
			return Vector3.forward;
		case Axis.back:
			return Vector3.back;
		case Axis.left:
			return Vector3.left;
		case Axis.right:
			return Vector3.right;
		}
		// equivalent to: case Axis.up: 
		return Vector3.up;
	}
	
	/// <summary>
	/// The field is private and has no other assignment, so Awake always fills it from Camera.main.
	/// A MainCamera-tagged camera must therefore exist when Awake runs.
	/// </summary>
	private Camera referenceCamera;
	public bool reverseFace = false;
	public Axis axis = Axis.up;
	
	void Awake() {
		// if no camera referenced, grab the main camera
		if (!referenceCamera)
			referenceCamera = Camera.main;
	}
	
	/// <summary>
	/// Unity's Update loop
	/// </summary>
	void Update() {
		Vector3 targetPos;
		
		// if reversed, then use the forward vector of the camera, otherwise set it to back
		Vector3 refForward = referenceCamera.transform.rotation * (reverseFace ? Vector3.forward : Vector3.back);
		// up vector of the camera instead of this object.
		Vector3 refUp = referenceCamera.transform.rotation * GetAxis(axis);
		
		// Looking at a point one unit along refForward makes forward equal refForward whatever the
		// distance to the camera. All such objects therefore stay parallel instead of each
		// pointing at the camera's position.
		targetPos = transform.position + refForward;
		transform.LookAt(targetPos, refUp);
	}
}
