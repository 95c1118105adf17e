/*
 * Lets a player rotate the camera around the player or zoom it with two touches, and hands control
 * back to CameraFollowPlayer when the gesture ends. Each LateUpdate tracks whether two touches are
 * down, then Movements reads the per-frame deltas from Detect2TouchMovement and applies at most
 * one gesture. Any gesture first switches following off. The player transform is found
 * asynchronously by CRSetPlayer, started again on every enable.
 */
using UnityEngine;
using System.Collections;

public class Camera2TouchMovement : HJ
{
	/// <summary>
	/// True while the current frame has exactly two touches; its falling edge restores following.
	/// </summary>
	bool isTwoTouch;
	CameraFollowPlayer scCamFollow;
	Camera cam;
	Transform player;
	Coroutine corSetPlayer;

	float turnSpeed = 100;
	public float perspectiveZoomSpeed = .5f; // The rate of change of the field of view in perspective mode.
	public float orthoZoomSpeed = .5f; // The rate of change of the orthographic size in orthographic mode.
	public float maxSize = 1.0f;
	public float minSize = 0.3f;
	/// <summary>
	/// Running sum of drag offsets, compared against dragLimit on each axis and cleared when
	/// two-touch input ends.
	/// </summary>
	Vector3 camTotal = Vector3.zero;
	float dragLimit = 10;

	protected override void UserAwake()
	{
		base.UserAwake();
		cam = GetComponent<Camera>();
		scCamFollow = GetComponent<CameraFollowPlayer>();
	}
	
	void OnEnable()
	{
		SetPlayer();
	}
	
	void LateUpdate()
	{
		if (Input.touchCount == 2)	{
			if (isTwoTouch == false) {
				isTwoTouch = true;
			}
		} else {
			// Runs once when the touch count leaves two, so following resumes only after a gesture
			// and not on every frame.
			if (isTwoTouch == true)	{
				scCamFollow.FollowPlayer(CamFollowState.Follow);
				isTwoTouch = false;
				camTotal = Vector3.zero;
			}
		}
		
		Movements();
	}
	
	public void ResetCamera()
	{
		cam.orthographicSize = 5;
		
		scCamFollow.FollowPlayerInstantly();
	}
	
	void Movements()
	{
		float turnAngleDelta = 0;
		float pinchDistanceDelta = 0;
		Vector3 middleDrag = Vector3.zero;
		
		// Must run before the deltas below are read, so they reflect this frame.
		Detect2TouchMovement.Calculate();
		
		//pinch in / out
		if (Mathf.Abs(Detect2TouchMovement.pinchDistanceDelta) > 0)
			pinchDistanceDelta = Detect2TouchMovement.pinchDistanceDelta;
		
		// turn scene
		if (Mathf.Abs(Detect2TouchMovement.turnAngleDelta) > 0)
			turnAngleDelta = Detect2TouchMovement.turnAngleDelta;
		
		// Turning wins over pinching, and pinching over dragging, so a frame applies only one
		// gesture.
		if (turnAngleDelta != 0)
		{
			scCamFollow.FollowPlayer(CamFollowState.NotFollow);
			
			// Until CRSetPlayer has found the player, rotation is skipped even though following
			// was already switched off.
			if (player)
				cam.transform.RotateAround(player.position, Vector3.up, Time.deltaTime * turnAngleDelta * turnSpeed);
		}
		else
			if (pinchDistanceDelta != 0)
		{
			scCamFollow.FollowPlayer(CamFollowState.NotFollow);
			
			if (cam.orthographic) 
			{
				// Positive pinch shrinks the size: a delta of 0.4 at speed 0.5 turns 0.5 into 0.3,
				// and the clamp then keeps it within 0.3 to 1.
				cam.orthographicSize += -1 * pinchDistanceDelta * orthoZoomSpeed;
				
				if (cam.orthographicSize < minSize)
					cam.orthographicSize = minSize;
				else if (cam.orthographicSize > maxSize)
					cam.orthographicSize = maxSize;
			}
			else
			{
				// The clamp keeps the angle strictly between 0 and 180 degrees.
				cam.fieldOfView += -1 * pinchDistanceDelta * perspectiveZoomSpeed;
				cam.fieldOfView = Mathf.Clamp(cam.fieldOfView, 0.1f, 179.9f);
			}
		}
		else
			if (middleDrag != Vector3.zero)
		{
			scCamFollow.FollowPlayer(CamFollowState.None);
			
			camTotal += middleDrag;
			
			if (camTotal.x <  dragLimit * -1 || camTotal.x > dragLimit || 
				camTotal.y <  dragLimit * -1 || camTotal.y > dragLimit)
			{
				Common.Log("Limit {0}", camTotal);
			}
			else
			{
				cam.transform.position += middleDrag;
			}
			
		}
	}
	
	public void SetPlayer()
	{
		corSetPlayer = StopStartCoroutine(corSetPlayer, CRSetPlayer());
	}
	
	/// <summary>
	/// Polls every 0.2 seconds until PlayerManager has a player, caches its transform, then ends.
	/// </summary>
	IEnumerator CRSetPlayer()
	{
		while (true)
		{
			if (PlayerManager.Instance.player != null)
			{
				player = PlayerManager.Instance.player.transform;
				break;
			}
			
			yield return new WaitForSeconds(0.2f);
		}
	}
}
