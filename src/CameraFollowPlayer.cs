/*
 * Keeps the camera at an offset from the player: in Follow it eases toward player plus offset and
 * turns to the player; in NotFollow it stays put but recomputes the offset each frame, so a later
 * Follow resumes from the current view. On enable it either lets PlayerManager handle a changed
 * player or polls until one exists.
 */
using UnityEngine;
using System.Collections;

public class CameraFollowPlayer : CameraMovement
{
	private CamFollowState state = CamFollowState.Follow;
	private Vector3 deltaV3 = new Vector3(10f, 7f, 10f);
	
	public float speed = 150f;

	private Coroutine corSetPlayer;
	
	void OnEnable()
	{
		if (PlayerManager.Instance.isPlayerChanged) 
		{
			PlayerManager.Instance.isPlayerChanged = false;
			PlayerManager.Instance.ChangePlayer ();
		}
		else {
			SetPlayer();
		}
	}
	
	void LateUpdate()
	{
		if (state == CamFollowState.Follow)
			Follow ();
		else if (state == CamFollowState.NotFollow) {
			if (player == null)
				return;

			// Height becomes half the horizontal distance: an XZ offset of (10, 10) has length
			// about 14.14, giving y about 7.07.
			relCameraPos = this.transform.position - player.position;
			relCameraPos.y = relCameraPos.XZ().magnitude * 0.5f;
		}
	}

	void FixedUpdate()
	{
	}
	

	public override void SetPlayer ()
	{		
		corSetPlayer = StopStartCoroutine (corSetPlayer, CRSetPlayer ());
	}

	/// <summary>
	/// Polls every 0.2 seconds until a player exists, then places the camera at offset (10, 7, 10),
	/// length about 15.78.
	/// </summary>
	IEnumerator CRSetPlayer()
	{
		while (true)
		{
			if (PlayerManager.Instance.player != null) 
			{
				player = PlayerManager.Instance.player.transform;
				this.transform.position = player.position + deltaV3;
				relCameraPos = deltaV3;
				relCameraPosMag = relCameraPos.magnitude - this.distDelta;

				break;
			}

			yield return new WaitForSeconds(0.2f);
		}
	}

	public void StopMovingCam(bool isStop)
	{
		if (isStop) {
			state = CamFollowState.Follow;
		} else {
			state = CamFollowState.NotFollow;
		}
	}
	
	public void FollowPlayer(CamFollowState s)
	{
		if (state == s) {
			return; // 변화 없음
		}
		
		// NotFollow and None apply at once and cancel a pending switch; Follow waits 2 seconds
		// through Invoke by method name, so renaming FollowPlayerInstantly breaks it.
		CancelInvoke ("FollowPlayerInstantly");
		
		switch (s) 
		{
		case CamFollowState.None:
			state = CamFollowState.None;
			break;
		case CamFollowState.NotFollow:
			state = CamFollowState.NotFollow;
			break;
		case CamFollowState.Follow:
			Invoke ("FollowPlayerInstantly", 2f);
			break;
		}
	}
	
	void Follow()
	{
		if (this.player == null) {
			return;
		}

		Vector3 posTemp = this.player.position + relCameraPos;
		Debug.DrawLine (posTemp, posTemp + Vector3.up * 2f, Color.yellow);
		this.transform.position = Vector3.Lerp (this.transform.position, posTemp, this.smooth * Time.deltaTime);
		
		SmoothLookAt();
	}


	public void FollowPlayerInstantly()
	{
		state = CamFollowState.Follow;
	}
}
