/*
 * Turns a single touch into calls on the touched road's TouchRoad. A raycast on press picks the
 * road, movement while held beyond a distance threshold is sorted into one of four swipe
 * directions, and the release ends the touch.
 */
using UnityEngine;

public class TouchRoadWithRay : HJ
{
  /// <summary>
  /// Compared with the squared drag distance, so a swipe must cover more than 20 pixels (20 squared
  /// is 400) before it counts.
  /// </summary>
  const float THRESHOLD = 400;
  TouchRoad scTouchRoad = null;
  Vector2 oldPos = Vector2.zero, deltaPos = Vector2.zero, direction = Vector2.zero;
  float speed = 1f;

  void Update()
  {
    #region TOUCH
    // Unity also reports the first touch as mouse button 0, so the mouse checks below follow that
    // finger.
    if (Input.touchCount == 1)
    {
      if (Camera.main == null)
      {
        return;
      }

      // track a single touch as a direction control
      if (Input.GetMouseButtonDown(0))
      {
        // handle finger down
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit))
        {
          if (hit.transform.CompareTag("Road"))
          {
            OnTouchDownRoad(hit);
          }
        }
      }
      else if (Input.GetMouseButton(0))
      {
        // handle drag
        OnTouchHeldRoad();
      }
      else if (Input.GetMouseButtonUp(0))
      {
        // handle finger lift
        OnTouchUpRoad();
      }
      else
      {
        scTouchRoad = null;
      }
    }
    #endregion
  }

  void OnTouchDownRoad(RaycastHit hit)
  {
    // track movement amount
    oldPos = Input.GetTouch(0).position;

    // The reference is kept from press to release so the held and release handlers reach the same
    // road.
    scTouchRoad = hit.transform.GetComponent<TouchRoad>();

    scTouchRoad.TouchDown2(hit.point);
  }

  void OnTouchHeldRoad()
  {
    if (scTouchRoad == null)
    {
      return;
    }
    // calculate movement amount
    Vector2 newPos = Input.GetTouch(0).position;
    // oldPos is only set on press, so the delta is measured from the touch-down point. The sign is
    // old minus new, so a finger moving left gives a positive x.
    deltaPos = oldPos - newPos;
    direction = deltaPos.normalized;

    if (deltaPos.sqrMagnitude > THRESHOLD)
    {
      // Example: moving from (100,200) to (70,202) gives a delta of (30,-2), a squared length of
      // 904 > 400, and a normalized x of about 0.998, which is near 1, so this counts as Left.
      if (Common.AlmostEqualFloat(direction.x, 1, 0.1f))//Left
      {
        scTouchRoad.DragLeft();
      }
      else if (Common.AlmostEqualFloat(direction.x, -1, 0.1f))//Right
      {
        scTouchRoad.DragRight();
      }
      else if (Common.AlmostEqualFloat(direction.y, -1, 0.1f))//Up
      {
        scTouchRoad.DragUp();
      }
      else if (Common.AlmostEqualFloat(direction.y, 1, 0.1f))//Down
      {
        scTouchRoad.DragDown();
      }
    }

    speed = deltaPos.magnitude / Time.deltaTime;
  }

  void OnTouchUpRoad()
  {
    // clear finger-tracking data
    oldPos = Vector2.zero;
    if (scTouchRoad == null)
    {
      return;
    }
    scTouchRoad.TouchUp2();

    scTouchRoad = null;
  }
}
