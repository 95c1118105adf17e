using UnityEngine;

public class CameraMovement : HJ
{
	public float smooth = 1.5f;
	public float distDelta = 0.5f;

	protected Transform player;
	protected Vector3 relCameraPos;
	protected float relCameraPosMag;

	public virtual void SetPlayer()
	{
		if (PlayerManager.Instance.player != null)
			player = PlayerManager.Instance.player.transform;
	}

	protected void SmoothLookAt()
	{
		Quaternion lookAtRotation = Quaternion.LookRotation(player.position - transform.position);
		transform.rotation = Quaternion.Lerp(transform.rotation, lookAtRotation, smooth * Time.deltaTime);
	}
}
