/*
 * Pans the camera along world Z with vertical one-finger drags, within fixed limits. Each frame it
 * first skips input over GUI, then moves by the touch delta and clamps in CheckLimit. It sets
 * isDragging the same way as the horizontal pan script.
 */
using UnityEngine;

public class CameraTouchMoveUpDown : MonoBehaviour {
	public float	moveSensiX = 1f;
	public float	moveSensiY = 0.5f;
	private Camera	cam;
	private Vector3	oldMousePos = Vector3.zero;
	
	/// <summary>
	/// These limits are private, so the Z range of -4.5 to 150 can only be changed here.
	/// </summary>
	private float	MIN_Z = -4.5f;
	private float	MAX_Z = 150;
	
	public bool	isDragging	= false;
	
	void Start() {
		// With the default of 0.5, the effective sensitivity becomes 2.
		moveSensiY *= 4;

		cam = GetComponent<Camera> ();
	}
	
	void Update() {
		// The early return leaves isDragging at its last value while the pointer is over GUI.
		if( InputManager.Instance.IsPointerOverGUI() )
			return;

		if (Input.touchCount == 1) {
			Touch[] touches = Input.touches;
			if (touches[0].phase == TouchPhase.Moved) {
				Vector2	delta = touches[0].deltaPosition;
				if ( Mathf.Abs( delta.y ) > 1.0f ) {
					isDragging = true;
				}
				// Screen Y drives world Z, with the sign flipped: at sensitivity 2 and a 1/60 s
				// frame, a 30-pixel upward swipe moves the camera 1 unit toward -Z.
				float	moveY = delta.y * moveSensiY * Time.deltaTime*-1;
				cam.transform.position += new Vector3( 0, 0, moveY );
				CheckLimit();
			} else if (touches[0].phase == TouchPhase.Ended || touches[0].phase == TouchPhase.Canceled) {
				isDragging = false;
			}
		} else {
			isDragging = false;
		}
	}

	void CheckLimit() {
		if (cam.transform.position.z <= MIN_Z) {
			Vector3 pos = cam.transform.position;
			pos.z = MIN_Z;
			cam.transform.position = pos;
		} else if (cam.transform.position.z >= MAX_Z) {
			Vector3 pos = cam.transform.position;
			pos.z = MAX_Z;
			cam.transform.position = pos;
		}
	}
}
