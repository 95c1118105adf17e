/*
 * Turns a trigger pad on a road into a move command: when the player stands idle on it, it blinks
 * and asks the parent's MoveRoad for the move matching its type. isMovedOnce keeps it from firing
 * again while the player stays, and is cleared when the player or people leave or on ResetCC.
 */
using UnityEngine;
using System.Collections;

public class Pad : HJCC {
	public PADTYPE type;
	public Color colorBlink = Color.red;
	private Color colorNormal;

	private MoveRoad scMoveRoad;
	private bool isMovedOnce;
	private Material mat;
	private Coroutine corBlink;
	private BoxCollider myCollider;

	protected override void UserAwake () {
		base.UserAwake ();

		myCollider = GetComponent<BoxCollider> ();
		// The parent must carry MoveRoad. Renderer.material gives this pad its own material
		// instance, so blinking recolors only this pad.
		scMoveRoad = self.parent.GetComponent<MoveRoad>();
		mat = GetComponent<Renderer> ().material;
		colorNormal = mat.color;
		isMovedOnce = false;

		ApplyTextures ();
	}

	void Start () {
	}

	public override void ResetCC () {
		base.ResetCC ();

		isMovedOnce = false;
		mat.color = colorNormal;
	}

	public void ApplyTextures() {
		Texture texture = null;	
		switch (type) {
		case PADTYPE.PAD_UP:
			texture = Resources.Load("Images/padUp") as Texture;
			break;
		case PADTYPE.PAD_DOWN:
			texture = Resources.Load("Images/padDown") as Texture;
			break;
		case PADTYPE.PAD_CW:
			texture = Resources.Load("Images/padCW") as Texture;
			break;
		case PADTYPE.PAD_CCW:
			texture = Resources.Load("Images/padCCW") as Texture;
			break;
		default:
			Common.LogErr(" out of index current chapter ");
			break;
		}
		GetComponent<Renderer> ().material.SetTexture("_MainTex", texture);
	}

	/// <summary>
	/// The body collider sits two levels below the object holding CCPlayer. Requiring Idle, which
	/// MoveRoad.MovingDone restores, keeps a move from starting while one runs.
	/// </summary>
	void OnTriggerStay(Collider col) {
		if (!isMovedOnce && col.CompareTag("PlayerBody")) {
			Transform oRoad = col.transform.parent.parent;
			CCPlayer script = oRoad.GetComponent<CCPlayer>();
			if (script.state == CCLife.StatePlayer.Idle) {
				Move();
			}
		}
	}

	void OnTriggerExit(Collider col) {
		// enable pads when one of player or people leaved from the pad
		if (col.CompareTag("PlayerBody") || col.CompareTag("PeopleBody"))
			isMovedOnce = false;
	}

	private void Move() {
		corBlink = StopStartCoroutine (corBlink, CRBlink ());

		isMovedOnce = true;

		// The CCW pad sends the clockwise move type and the CW pad the counter-clockwise one.
		switch (type) {
		case PADTYPE.PAD_CCW:
			scMoveRoad.Move(RoadMoveType.ROAD_ROTATE_CW, this);
			break;
		case PADTYPE.PAD_CW:
			scMoveRoad.Move(RoadMoveType.ROAD_ROTATE_CCW, this);
			break;
		case PADTYPE.PAD_DOWN:
			scMoveRoad.Move(RoadMoveType.ROAD_DOWN, this);
			break;
		case PADTYPE.PAD_UP:
			scMoveRoad.Move(RoadMoveType.ROAD_UP, this);
			break;
		default:
			Common.LogErr("out of index padtype {0}", type);
			break;
		}
	}

	/// <summary>
	/// Receives MoveRoad's SendMessage when a move finishes; it does nothing here.
	/// </summary>
	private void RoadMovingDone() {
	}


	IEnumerator CRBlink() {
		mat.color = colorBlink;
		yield return new WaitForSeconds (0.5f);
		mat.color = colorNormal;
	}
}
