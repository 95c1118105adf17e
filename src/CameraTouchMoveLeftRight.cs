/*
 * Pans the attached camera along world X with a one-finger horizontal drag and clamps it between
 * MIN_X and MAX_X. Each frame, Update reads the single touch, moves the camera, and then has
 * CheckLimit pull it back inside the range. The isDragging flag lets other code tell a drag from a
 * tap.
 */
using UnityEngine;

public class CameraTouchMoveLeftRight : HJ {
	public float	MIN_X;
	public float	moveSensiX = 1f;
	public float	moveSensiY = 1f;
	private Camera	cam;
	private Vector3	oldMousePos = Vector3.zero;

	public float	MAX_X = 154;
	public bool	isDragging	= false;
	
	void Start() {
		// The speed is multiplied only once, in Start, so the inspector's default of 1 acts as 6.
		moveSensiX *= 6;

		cam = GetComponent<Camera> ();
	}
	
	void OnEnable() {
		// OnEnable runs on every re-enable, and the first time it runs before Start has set cam;
		// this call goes through self, not cam.
		HJTransform.SetX( self, MIN_X );
	}
	
	void Update() {
		if (Input.touchCount == 1) {
			Touch[] touches = Input.touches;
			if (touches[0].phase == TouchPhase.Moved) {
				Vector2	delta = touches[0].deltaPosition;
				// isDragging turns on only after more than 1 pixel of horizontal motion in a
				// frame, so small jitter still counts as a tap.
				if ( Mathf.Abs( delta.x ) > 1.0f ) {
					isDragging = true;
				}

				// The sign is flipped so the view follows the finger: at sensitivity 6 and a 1/60
				// s frame, a 10-pixel swipe to the right moves the camera 1 unit left.
				float	moveX = delta.x * moveSensiX * Time.deltaTime*-1;

				cam.transform.position += new Vector3( moveX, 0, 0 );
				CheckLimit();
			} else  if (touches[0].phase == TouchPhase.Ended || touches[0].phase == TouchPhase.Canceled) {
				isDragging = false;
			}
		} else {		// No Single Touch
			isDragging = false;
		}
	}

	/// <summary>
	/// If MIN_X is below MAX_X, x always ends up inside [MIN_X, MAX_X].
	/// </summary>
	void CheckLimit() {
		if (cam.transform.position.x <= MIN_X) {
			Vector3 pos = cam.transform.position;
			pos.x = MIN_X;
			cam.transform.position = pos;
		} else if (cam.transform.position.x >= MAX_X) {
			Vector3 pos = cam.transform.position;
			pos.x = MAX_X;
			cam.transform.position = pos;
		}
	}
}
