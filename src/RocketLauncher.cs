/*
 * Spawns bullets around the player on a repeating timer: every interval seconds, while the play
 * flag is on, one bullet is placed 30 units from the player on a side chosen in turn. Restart
 * destroys all spawned bullets and starts the timer again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RocketLauncher : HJ 
{
	const float START_MARGIN = 30;

	public GameObject prefabsBullet;

	Coroutine coroutine;
	Coroutine corStartFire;

	public int interval = 10;

	List<GameObject> bullets = new List<GameObject>();
		
	void Start()
	{
		corStartFire = StopStartCoroutine(corStartFire, CRStartFiring(interval));
	}
	
	IEnumerator CRStartFiring(int secs)
	{
		while(true)
		{
			// The first shot comes only after a full wait, and the timer keeps running while play
			// is paused; only firing is skipped.
			yield return new WaitForSeconds(secs);

			if(LevelManager.isGamePlaying)
			{
				Fire();
			}
		}
	}	
	
	void Fire()
	{
		int index = bullets.Count;

		Vector3 posPlayer = PlayerManager.Instance.player.transform.position;
		// Spawn height is 0.5 above the player.
		posPlayer.y += 0.5f;

		Quaternion quat = Quaternion.identity;

		// The side cycles with the bullet count: 0 at -X facing +X, 1 at -Z facing +Z, 2 at +X
		// facing -X, 3 at +Z facing -Z, so each bullet faces the player's position at spawn. E.g.
		// index 5 gives 5 % 4 = 1, starting 30 units along -Z.
		switch(index%4)
		{
		case 0:
			posPlayer.x -= START_MARGIN;
			quat = Quaternion.AngleAxis(90, Vector3.up);
			break;
		case 1:
			posPlayer.z -= START_MARGIN;
			quat = Quaternion.AngleAxis(0, Vector3.up);
			break;
		case 2:
			posPlayer.x += START_MARGIN;
			quat = Quaternion.AngleAxis(-90, Vector3.up);
			break;
		case 3:
			posPlayer.z += START_MARGIN;
			quat = Quaternion.AngleAxis(180, Vector3.up);
			break;
		}

		bullets.Add(Instantiate(prefabsBullet, posPlayer, quat)as GameObject);
	}

	void Reset()
	{
		StopCoroutine2(corStartFire);

		for(int i=0; i<bullets.Count; i++)
		{
			GameObject goBullet = bullets[i];
			Destroy(goBullet);
		}

		// Clearing the list also restarts the side cycle at index 0.
		bullets.Clear();
	}

	public void Restart(int secs = 0)
	{
		Reset();

		// 0, the default, means use interval.
		if(secs == 0)
		{
			secs = interval;
		}

		corStartFire = StopStartCoroutine(corStartFire, CRStartFiring(secs));
	}	
}
