/*
 * Base for characters, holding the state enums and a pressure effect spawner. AniState values are
 * cast to int for the Animator, so their order matters.
 */
using UnityEngine;


public class CCLife : HJCC
{
	// shared code
	public enum AniState
	{
		Idle,
		Walk,
		Blocked,
		Fall,
		Hello,
		Talk,
		Unstable,
		BulletHit
	}
	public enum StatePlayer
	{
		Idle,
		Turn,
		Walk,
		Attack,
		Defense,
		Dying,
		Falling,
		Blocked,
		Hello,
		Talk,
		Unstable,
		BulletHit
	}

	public GameObject prefabs;

	public void TurnOnPressureEffect()
	{
		Instantiate (prefabs, this.transform.position, Quaternion.identity);
	}

	public virtual void StartTalking () {}
	public virtual void StopTalking () {}
}
