/*
 * Zooms the camera from two-finger touch input. When both fingers move in roughly the same
 * direction, any pinch ends; otherwise the change in squared finger distance adjusts orthographic
 * size or field of view each frame. isPinched tracks whether a pinch is active, and isCamFixed,
 * set through StopMovingCam, skips the whole update.
 */
using UnityEngine;

public class PinchCamera2 : PinchCameraZoom 
{
	public bool isCamFixed = false;
	private bool isPinched = false;

	void Update()
	{
		if(isCamFixed) return;

		if(Input.touchCount == 2)
		{
			Touch touchFirst = Input.GetTouch(0);
			Touch touchSecond = Input.GetTouch(1);

			Vector2 moveDirFirst = touchFirst.deltaPosition.normalized;
			Vector2 moveDirSecond = touchSecond.deltaPosition.normalized;

			// Compare two moving directions of two touches.
			if(Common.AlmostEqualV2(moveDirFirst, moveDirSecond, 1.0f) == true)
			{
				// Fingers moving together count as a drag, not a pinch.
				if(isPinched == true) StartPinch(false);
			}
			else
			{
				if(isPinched == false) StartPinch(true);

				if(isPinched == true)
				{
					// if moving directions are different, calc distance.
					Vector2 firstTouchPrevPos = touchFirst.position - touchFirst.deltaPosition;
					Vector2 secondTouchPrevPos = touchSecond.position - touchSecond.deltaPosition;
					
					float prevTouchDeltasqrMag = (firstTouchPrevPos - secondTouchPrevPos).sqrMagnitude;
					float touchDeltasqrMag = (touchFirst.position - touchSecond.position).sqrMagnitude;
					
					// Previous squared distance minus current: fingers moving apart give a
					// negative value that shrinks size or FOV. E.g. 100 px apart growing to 110
					// gives 10000 - 12100 = -2100, times the zoom speed; because distances are
					// squared, the same motion zooms faster with fingers further apart.
					float deltaMagnitudeSqr = prevTouchDeltasqrMag - touchDeltasqrMag;
					
					if(cam.orthographic)
					{
						cam.orthographicSize += deltaMagnitudeSqr * orthoZoomSpeed;
						
						if(cam.orthographicSize < minSize)
						{
							cam.orthographicSize = minSize;
						}
						else if(cam.orthographicSize > maxSize)
						{
							cam.orthographicSize = maxSize;
						}
					}
					else
					{
						cam.fieldOfView += deltaMagnitudeSqr * perspectiveZoomSpeed;
						// minSize and maxSize bound only the orthographic case; field of view is
						// kept within 0.1 to 179.9 degrees instead.
						cam.fieldOfView = Mathf.Clamp(cam.fieldOfView, 0.1f, 179.9f);
					}
				}
			}
		}
		else
		{
			// Any touch count other than two ends an active pinch.
			if(isPinched == true) StartPinch(false);
		}
	}

	void StartPinch(bool pIsPinch)
	{
		if(pIsPinch == true)
		{
			Common.Log("Cam Pinch");

			isPinched = true;
		}
		else
		{
			Common.Log("Cam Pinch End");

			isPinched = false;
		}
	}

	public void StopMovingCam(bool isStop)
	{
		if(isStop) isCamFixed = true;
		else isCamFixed = false;
	}
}
