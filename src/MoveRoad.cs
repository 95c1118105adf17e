/*
 * Moves a road piece one step at a time: Move starts a coroutine that raises or lowers it by one
 * unit or swings it 90 degrees around the player's current node, and MoveBack undoes that step.
 * Both paths end in MovingDone, which notifies the caller, clears RoadManager.isMoving, puts the
 * player back to Idle on its node and spends one road movement. Targets come from the pose last
 * saved by UpdatePrevPosRot rather than the current pose, and MoveBack returns to that same pose.
 */
using UnityEngine;
using System.Collections;

public class MoveRoad : HJ {
	public bool isBack;
	public RoadMoveType moveType;

	private float step = 1.0f;
	private float speedHorizontal = 60.0f;
	private float speedVertical = 25.0f;
	private float angleOffset = 5.0f;
	
	private Vector3 toPosition = Vector3.zero;
	private Quaternion toRotation = Quaternion.identity;
	/// <summary>
	/// Sign of the last turn, -1 for clockwise and 1 for counter-clockwise; kept in a field so
	/// CRRotateBack can turn the opposite way.
	/// </summary>
	private float dirRotation = 1;

	private Vector3 prevPosition = Vector3.zero;
	private Quaternion prevRotation = Quaternion.identity;

	private AudioClip clipMoveUp, clipMoveDown;
	private AudioClip clipRotateCW, clipRotateCCW;
	private AudioClip clipCollide;

	// auto, rotate gizmo
	private GameObject rotateGuider;

	private TouchRoad scTouchRoad;
	private int countDecrese = 0;
	Coroutine corMove, corDec;

	protected override void UserAwake() {
		base.UserAwake ();

		clipMoveUp = Resources.Load("Sounds/auMoveUp", typeof(AudioClip)) as AudioClip;
		clipMoveDown = Resources.Load("Sounds/auMoveDown", typeof(AudioClip)) as AudioClip;
		clipRotateCW = Resources.Load("Sounds/auRotateCW", typeof(AudioClip)) as AudioClip;
		clipRotateCCW = Resources.Load("Sounds/auRotateCCW", typeof(AudioClip)) as AudioClip;
		clipCollide = Resources.Load("Sounds/auCollide", typeof(AudioClip)) as AudioClip;

		scTouchRoad = GetComponent<TouchRoad> ();
	}

	void Start () {
		// auto rotate gizmo
		rotateGuider = RoadManager.Instance.rotateGuider.gameObject;
	}

	public void Reset() {
		isBack = false;
	}

	public void UpdatePrevPosRot() {
		prevPosition = self.position;
		prevRotation = self.rotation;
	}

	/// <summary>
	/// With no movements left the road does not move, though DecreaseTotalMovements is still
	/// called. An unknown direction only logs an error and plays no sound. The handle kept in
	/// corMove is what MoveBack stops or replaces.
	/// </summary>
	public void Move(RoadMoveType dir, HJ sender) {
		if(RoadManager.Instance.totalMovements <= 0) {
			RoadManager.Instance.DecreaseTotalMovements();
			return;
		}

		AudioClip clip = null;
		moveType = dir;
		switch (dir) {
		case RoadMoveType.ROAD_ROTATE_CCW:
			clip = clipRotateCCW;
			corMove = StopStartCoroutine (corMove, CRRotate (false, sender));
			break;
		case RoadMoveType.ROAD_ROTATE_CW:
			clip = clipRotateCW;
			corMove = StopStartCoroutine(corMove, CRRotate (true, sender));
			break;
		case RoadMoveType.ROAD_UP:
			clip = clipMoveUp;
			corMove = StopStartCoroutine (corMove, CRMoveUpDown (true, sender));
			break;
		case RoadMoveType.ROAD_DOWN:
			clip = clipMoveDown;
			corMove = StopStartCoroutine (corMove, CRMoveUpDown (false, sender));
			break;
		default:
			Common.LogErr("Out of index - RoadMoveType {0}", dir);
			break;
		}

		if(clip)
			AudioManager.Instance.PlaySound (clip);
	}

	/// <summary>
	/// Turns about the vertical axis through the player's node at speedHorizontal degrees per
	/// second, so a quarter turn at 60 takes about 1.5 seconds.
	/// </summary>
	IEnumerator CRRotate(bool isCW, HJ sender) {
		RoadManager.Instance.isMoving = true;

		if (isCW)
			dirRotation = -1;
		else
			dirRotation = 1;

		Vector3 playerPosV3 = PlayerManager.Instance.nodeInPlayer ().transform.position;
		// rotate road
		toRotation = prevRotation * Quaternion.Euler (0, 90 * dirRotation, 0);

		// guider rotate
		rotateGuider.transform.position = transform.position;
		// The guider is put at the road's pose and turned exactly 90 degrees around the same pivot
		// in one call, giving the precise end pose.
		rotateGuider.transform.rotation = transform.rotation;
		rotateGuider.transform.RotateAround(playerPosV3, Vector3.up, 90 * dirRotation);

		// The loop ends once the rotation is within angleOffset of the target, which need not be
		// the exact quarter turn; the snap to the guider below removes that error.
		while (!Common.AlmostEqualQuaterion (self.rotation, toRotation, angleOffset)) {
			// rotate road
			transform.RotateAround(playerPosV3, Vector3.up, Time.deltaTime * speedHorizontal * dirRotation);

			yield return null;
		}

		// for synchronizing guider and road.
		transform.position = rotateGuider.transform.position;
		transform.rotation = rotateGuider.transform.rotation;

		NodeChangeAngle ();
		MovingDone(false, sender);
	}

	/// <summary>
	/// Moves step (1 unit) from prevPosition at speedVertical units per second, about 0.04 seconds
	/// at 25, then snaps onto the target.
	/// </summary>
	IEnumerator CRMoveUpDown(bool IsUp, HJ sender) {
		RoadManager.Instance.isMoving = true;

		// move road
		toPosition = prevPosition;
		if (IsUp)
			toPosition.y += step;
		else
			toPosition.y -= step;

		while (!Common.AlmostEqualV3 (self.position, toPosition, 0.0001f)) {
			self.position = Vector3.MoveTowards (self.position, toPosition, Time.deltaTime * speedVertical);
			yield return null;
		}

		self.position = toPosition;

		MovingDone (false, sender);
	}

	/// <summary>
	/// A height change above 0.1 means the last step was vertical, since turns about the vertical
	/// axis leave y unchanged; that case is undone at once. A changed rotation is turned back by
	/// CRRotateBack, and otherwise only MovingDone runs.
	/// </summary>
	public void MoveBack() {
		isBack = true;
		RoadManager.Instance.isMoving = true;

		if (!Common.AlmostEqualFloat (self.position.y, prevPosition.y, 0.1f)) {
			// moved up down
			StopCoroutine2 (corMove);
			AudioManager.Instance.PlaySound (clipCollide);
			self.position = prevPosition;
			MovingDone (true);
		} else if (self.rotation != prevRotation) {
			// moved cw, ccw
			// sound - collision
			AudioManager.Instance.PlaySound (clipCollide);
			corMove = StopStartCoroutine(corMove, CRRotateBack ());
		} else {
			// didn't move
			MovingDone (true);
		}
	}

	/// <summary>
	/// Flipping dirRotation swings the road back against its last turn, pivoting on the player's
	/// node as it is now, before snapping to the saved pose.
	/// </summary>
	IEnumerator CRRotateBack() {
		dirRotation *= -1;
		Vector3 nodePos = PlayerManager.Instance.nodeInPlayer ().transform.position;

		while(!Common.AlmostEqualQuaterion(self.rotation, prevRotation, angleOffset)) {
			// rotate road
			transform.RotateAround(nodePos, Vector3.up, dirRotation * Time.deltaTime * speedHorizontal);
			yield return null;
		}

		self.position = prevPosition;
		self.rotation = prevRotation;

		NodeChangeAngle ();
		MovingDone (true);
	}

	/// <summary>
	/// A given script receives RoadMovingDone by SendMessage; the move-back paths pass none, so
	/// TouchRoad is told instead. Move-backs spend their movement through the delayed
	/// CRDecreaseMovements.
	/// </summary>
	private void MovingDone(bool isMoveBack, HJ script = null) {
		if (isMoveBack)
			isBack = false;

		if (script != null)
			script.SendMessage("RoadMovingDone", SendMessageOptions.DontRequireReceiver);
		else
			scTouchRoad.RoadMovingDone ();

		moveType = RoadMoveType.ROAD_NONE;

		RoadManager.Instance.isMoving = false;
		PlayerManager.Instance.scPlayer.state = CCLife.StatePlayer.Idle;
		PlayerManager.Instance.scPlayer.SetPositionCurrentNode ();

		// road movements decrease
		if (isMoveBack)
			corDec = StartCoroutine (CRDecreaseMovements());
		else
			RoadManager.Instance.DecreaseTotalMovements ();
	}

	/// <summary>
	/// Merges move-back decrements arriving within half a second: two calls 0.2 seconds apart raise
	/// countDecrese to 1 then 2, the second exits, and at 0.5 seconds one decrement is made and the
	/// counter returns to 0.
	/// </summary>
	IEnumerator CRDecreaseMovements() {
		if (++countDecrese > 1)
			yield break;

		yield return new WaitForSeconds(0.5f);

		countDecrese = 0;
		RoadManager.Instance.DecreaseTotalMovements ();
	}

	/// <summary>
	/// Only direct children tagged Node are updated, and each must carry a CCNode.
	/// </summary>
	private void NodeChangeAngle() {
		for (int i = 0; i < self.childCount; i++) {
			GameObject oChild = self.GetChild(i).gameObject;
			if (oChild.CompareTag("Node")) {
				CCNode script = oChild.GetComponent<CCNode>();
				script.ChangeAngle();
			}
		}
	}
}
