/*
 * Handles touch input on one road tile. A press starts in TouchDown2, the Drag methods record one
 * swipe direction, and TouchUp2 turns that direction into a rotate, raise or lower request on
 * MoveRoad, or into a node tap for RoadManager when there was no swipe. The calls must come in
 * that order, because TouchUp2 and every Drag method do nothing unless TouchDown2 has set
 * isTouchDown. The player's state acts as a shared lock: a drag needs it Idle and sets it
 * Unstable, and the release only moves the road while it is Unstable. DragDir stays set until
 * RoadMovingDone or a refused release clears it.
 */
using UnityEngine;

/// <summary>
/// Swipe direction recorded between press and release; None means the touch is a plain tap.
/// </summary>
public enum DragDirection
{
  None,
  Left,
  Right,
  Up,
  Down
}

public class TouchRoad : HJ
{
  private AudioClip clipTouch = null;

  private Road scRoad;
  private MoveRoad scMoveRoad;

  private bool isTouchDownOverGUI;
  /// <summary>
  /// Stored at press time so the later release can choose the rotation direction.
  /// </summary>
  private bool isTouchPositionFrontPlayer;

  private Transform touchedNode;
  public DragDirection DragDir;

  /// <summary>
  /// A 0.1-unit cube moved to each hit point to test which child node the touch landed on.
  /// </summary>
  Bounds hitBounds = new Bounds(Vector3.zero, new Vector3(0.1f, 0.1f, 0.1f));

  protected bool isTouchDown = false;
  Vector2 touchedPosV2 = Vector2.zero;

  /// <summary>
  /// Road and MoveRoad must sit on the same GameObject, since both are fetched here with
  /// GetComponent.
  /// </summary>
  protected override void UserAwake()
  {
    base.UserAwake();

    clipTouch = Resources.Load("Sounds/auTouch", typeof(AudioClip)) as AudioClip;

    scRoad = GetComponent<Road>();
    scMoveRoad = GetComponent<MoveRoad>();
  }

  /// <summary>
  /// Clears the swipe so the next press starts without a direction.
  /// </summary>
  public void RoadMovingDone()
  {
    DragDir = DragDirection.None;
  }
  /// <summary>
  /// Compares XZ distances from the camera. For example, with the camera at (0,0), the player at
  /// (0,5) and the touched node at (0,8), 8 &gt; 5, so the node counts as in front. Uses the node
  /// position stored in touchedPosV2, not the raw hit point.
  /// </summary>
  bool IsTouchPosFrontPlayer(Vector3 playerPos)
  {
    Vector2 playerPosV2 = playerPos.XZ();
    Vector2 camPosV2 = Camera.main.transform.position.XZ();

    bool isFront = false;
    if (Vector2.Distance(touchedPosV2, camPosV2) > Vector2.Distance(playerPosV2, camPosV2))
    {
      isFront = true;
    }
    return isFront;
  }

  /// <summary>
  /// Used for a tap with no swipe: plays the touch sound and hands the node and its position to
  /// RoadManager.
  /// </summary>
  void TouchUpNode()
  {
    Singleton<AudioManager>.Instance.PlaySound(clipTouch, 1f);

    if (touchedNode != null)
    {
      RoadManager.Instance.TouchedPoint(touchedNode.gameObject, touchedNode.transform.position);
    }
    else
    {
      Common.Log("touchedNode is null");
    }
  }

  /// <summary>
  /// Returns the first child, in child order, that has a Renderer, is tagged Node and whose bounds
  /// overlap the hit cube. Returns null when no child qualifies.
  /// </summary>
  Transform GetTouchedNode(Vector3 hitPoint)
  {
    hitBounds.center = hitPoint;
    Transform touchedNode = null, childTmp;

    int nChild = self.childCount;
    for (int i =0; i <nChild; i ++)
    {
      childTmp = self.GetChild(i);
      if (childTmp.GetComponent<Renderer>() == null)
      {
        continue;
      }

      Bounds bound = childTmp.GetComponent<Renderer>().bounds;
      if (childTmp.CompareTag("Node") && bound.Intersects(hitBounds))
      {
        touchedNode = childTmp;
        break;
      }

    }
    return touchedNode;
  }

  /// <summary>
  /// Refuses the press when it is over GUI, while a dialog blocks touches, while a road is moving,
  /// or when the player is not on this road's pathway. In those cases isTouchDown stays false, so
  /// later drags and the release are ignored.
  /// </summary>
  public void TouchDown2(Vector3 hitPoint)
  {
    // The GUI flag is remembered so the matching release can be swallowed too.
    if (InputManager.Instance.IsPointerOverGUI())
    {
      isTouchDownOverGUI = true;
      return;
    }
    else
    {
      isTouchDownOverGUI = false;
    }

    if (DialogManager.Instance.isBlockTouchRoadWhileDialog)
    {
      Common.Log("block while dialog");
      return;
    }
    else if (RoadManager.Instance.isMoving || !PlayerManager.Instance.IsPlayerOnHisPathWay(this.gameObject))
    {
      Common.Log("block touch");
      return;
    }
    isTouchDown = true;

    // Snapshots the current position and rotation before any move is requested.
    scMoveRoad.UpdatePrevPosRot();

    scRoad.Pressed(true);

    // Registers this road as the touched one and clears any stale swipe from an earlier touch.
    RoadManager.Instance.touchedRoad = gameObject;
    DragDir = DragDirection.None;

    touchedNode = GetTouchedNode(hitPoint);

    // Static roads only take taps, so the front/behind test is only needed for movable ones.
    if (!scRoad.IsStatic && touchedNode != null)
    {
      touchedPosV2 = touchedNode.position.XZ();

      isTouchPositionFrontPlayer = IsTouchPosFrontPlayer(PlayerManager.Instance.player.transform.position);
    }
  }

  public void TouchUp2()
  {
    // A touch that began over GUI ends here and only resets the flag.
    if (isTouchDownOverGUI)
    {
      isTouchDownOverGUI = false;
      return;
    }
    if (DialogManager.Instance.isBlockTouchRoadWhileDialog)
    {
      Common.Log("block while dialog");
      return;
    }
    else if (RoadManager.Instance.isMoving || !PlayerManager.Instance.IsPlayerOnHisPathWay(this.gameObject))
    {
      Common.Log("block touch");
      return;
    }
    if (!isTouchDown)
    {
      return;
    }

    scRoad.Pressed(false);

    // A static road always ends as a node tap, whatever DragDir holds.
    if (scRoad.IsStatic)
    {
      TouchUpNode();
    }
    else
    {
      switch (DragDir)
      {
        case DragDirection.Left:
        case DragDirection.Right:
          {
            // The move only happens if a drag earlier locked the player to Unstable and the player
            // is still on this road; otherwise the swipe is dropped.
            if (PlayerManager.Instance.scPlayer.state == CCLife.StatePlayer.Unstable && PlayerManager.Instance.IsPlayerInThisRoad(this.gameObject))
            {
              bool straight = true;
              // The touch side flips the sense of a horizontal swipe. Left in front of the player
              // rotates clockwise, left behind rotates counter-clockwise, and Right does the
              // reverse.
              if (DragDir == DragDirection.Left)
              {
                if (isTouchPositionFrontPlayer)
                {
                  straight = true;
                }
                else
                {
                  straight = false;
                }
              }
              else
              {
                if (isTouchPositionFrontPlayer)
                {
                  straight = false;
                }
                else
                {
                  straight = true;
                }
              }
              if (straight)
              {
                scMoveRoad.Move(RoadMoveType.ROAD_ROTATE_CW, this);
              }
              else
              {
                scMoveRoad.Move(RoadMoveType.ROAD_ROTATE_CCW, this);
              }
            }
            else
            {
              // Clearing DragDir here keeps a refused swipe from carrying over to the next
              // release.
              DragDir = DragDirection.None;
            }
          }
          break;

        case DragDirection.Up:
        case DragDirection.Down:
          {
            if (PlayerManager.Instance.scPlayer.state == CCLife.StatePlayer.Unstable && PlayerManager.Instance.IsPlayerInThisRoad(this.gameObject))
            {
              if (DragDir == DragDirection.Up)
              {
                scMoveRoad.Move(RoadMoveType.ROAD_UP, this);
              }
              else
              {
                scMoveRoad.Move(RoadMoveType.ROAD_DOWN, this);
              }
            }
            else
            {
              DragDir = DragDirection.None;
            }
          }
          break;

        // No swipe recorded, so the release counts as a tap on the node.
        default:
          TouchUpNode();
          break;
      }
    }

    // Reset on every release that gets past the guards, so the next touch must press again.
    touchedNode = null;
    isTouchDown = false;
  }

  /// <summary>
  /// Records a left swipe at most once per press. It is refused on static roads, during blocks,
  /// without a press, after a vertical swipe, when the player is off this road, or when the player
  /// is not Idle.
  /// </summary>
  public void DragLeft()
  {
    if (scRoad.IsStatic)
    {
      Common.Log("static road");
      return;
    }
    if (RoadManager.Instance.isMoving || !PlayerManager.Instance.IsPlayerOnHisPathWay(this.gameObject) || DialogManager.Instance.isBlockTouchRoadWhileDialog)
    {
      Common.Log("block touch");
      return;
    }

    if (!isTouchDown)
    {
      return;
    }
    // Horizontal and vertical swipes exclude each other within one press.
    if (DragDir == DragDirection.Up || DragDir == DragDirection.Down)
    {
      return;
    }
    if (!PlayerManager.Instance.IsPlayerInThisRoad(this.gameObject))
    {
      return;
    }
    if (PlayerManager.Instance.scPlayer.state != CCLife.StatePlayer.Idle)
    {
      return;
    }

    // Setting Unstable makes any further drag calls return early until the state changes again.
    PlayerManager.Instance.scPlayer.state = CCLife.StatePlayer.Unstable;
    DragDir = DragDirection.Left;
  }

  public void DragRight()
  {
    if (scRoad.IsStatic)
    {
      Common.Log("static road");
      return;
    }
    if (RoadManager.Instance.isMoving || !PlayerManager.Instance.IsPlayerOnHisPathWay(this.gameObject) || DialogManager.Instance.isBlockTouchRoadWhileDialog)
    {
      Common.Log("block touch");
      return;
    }

    if (!isTouchDown)
    {
      return;
    }
    if (DragDir == DragDirection.Up || DragDir == DragDirection.Down)
    {
      return;
    }
    if (!PlayerManager.Instance.IsPlayerInThisRoad(this.gameObject))
    {
      return;
    }
    if (PlayerManager.Instance.scPlayer.state != CCLife.StatePlayer.Idle)
    {
      return;
    }

    PlayerManager.Instance.scPlayer.state = CCLife.StatePlayer.Unstable;
    DragDir = DragDirection.Right;
  }

  public void DragUp()
  {
    if (scRoad.IsStatic)
    {
      Common.Log("static road");
      return;
    }
    if (RoadManager.Instance.isMoving || !PlayerManager.Instance.IsPlayerOnHisPathWay(this.gameObject) || DialogManager.Instance.isBlockTouchRoadWhileDialog)
    {
      Common.Log("block touch");
      return;
    }

    if (!isTouchDown)
    {
      return;
    }
    // Once a horizontal swipe is recorded, vertical swipes are ignored for this press.
    if (DragDir == DragDirection.Left || DragDir == DragDirection.Right)
    {
      return;
    }
    if (!PlayerManager.Instance.IsPlayerInThisRoad(this.gameObject))
    {
      return;
    }
    if (PlayerManager.Instance.scPlayer.state != CCLife.StatePlayer.Idle)
    {
      return;
    }

    DragDir = DragDirection.Up;
    PlayerManager.Instance.scPlayer.state = CCLife.StatePlayer.Unstable;
  }

  public void DragDown()
  {
    if (scRoad.IsStatic)
    {
      Common.Log("static road");
      return;
    }
    if (RoadManager.Instance.isMoving || !PlayerManager.Instance.IsPlayerOnHisPathWay(this.gameObject) || DialogManager.Instance.isBlockTouchRoadWhileDialog)
    {
      Common.Log("block touch");
      return;
    }

    if (!isTouchDown)
    {
      return;
    }
    if (DragDir == DragDirection.Left || DragDir == DragDirection.Right)
    {
      return;
    }
    if (!PlayerManager.Instance.IsPlayerInThisRoad(this.gameObject))
    {
      return;
    }
    if (PlayerManager.Instance.scPlayer.state != CCLife.StatePlayer.Idle)
    {
      return;
    }

    PlayerManager.Instance.scPlayer.state = CCLife.StatePlayer.Unstable;
    DragDir = DragDirection.Down;
  }
}
