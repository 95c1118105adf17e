/// <summary>
/// Shared enums and an interface for camera follow, life cycle steps, pad buttons and road moves.
/// </summary>
public enum CamFollowState
{
  None,
  NotFollow,
  Follow
}

public interface ILife
{
  void Birth();
  void Grow();
  void Die();
}

public enum PADTYPE
{
  PAD_UP = 0,
  PAD_DOWN,
  PAD_CW, 	// rotate cw
  PAD_CCW 	// rotate ccw
}

public enum RoadMoveType
{
  ROAD_NONE,
  ROAD_UP,
  ROAD_DOWN,
  ROAD_ROTATE_CW,
  ROAD_ROTATE_CCW,
}
