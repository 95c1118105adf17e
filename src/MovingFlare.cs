/*
 * Drifts a lens flare from a random near point to a random far point, fading it in at birth and
 * out on arrival, then restarts from new random points after a two-second pause, endlessly.
 */
using UnityEngine;
using System.Collections;

using System;

public class MovingFlare : HJ { 
	public Flare[] flares;

	private LensFlare render;
	private float speed = 1.0f;
	private Coroutine corDie, corBirth;
	private Vector3 startPos = Vector3.zero, endPos = Vector3.zero;

	protected override void UserAwake () {
		base.UserAwake ();

		render = GetComponent<LensFlare> ();
	}

	void Start() {
		Make ();
	}

	/// <summary>
	/// Dying needs brightness exactly 0.1, which holds only once CRBirth has finished; after CRDie
	/// lowers it the check stays false, so the fade is not restarted every frame.
	/// </summary>
	void Update() {
		// move
		self.localPosition = Vector3.MoveTowards (self.localPosition, endPos, speed * Time.deltaTime);

		// die
		if (render.brightness == 0.1f && Common.AlmostEqualV3(self.localPosition, endPos, 0.01f))
			corDie = StopStartCoroutine (corDie, CRDie ());
	}

	/// <summary>
	/// Integer ranges exclude their upper bound, so x lies in -15..14 and end z in 250..289. flares
	/// must not be empty.
	/// </summary>
	private void Make() {
		// using random
		float x = UnityEngine.Random.Range (-15, 15);
		float y = UnityEngine.Random.Range (-20, -6);
		float z = UnityEngine.Random.Range (0, 30) + 0;
		float x2 = UnityEngine.Random.Range (-15, 15);
		float y2 = UnityEngine.Random.Range (-20, -6);
		float z2 = UnityEngine.Random.Range (250, 290);

		// set positions
		startPos = new Vector3(x, y, z);
		endPos = new Vector3 (x2, y2, z2);
		self.localPosition = startPos;

		// set speed
		speed = UnityEngine.Random.Range (0.5f, 3.0f);

		// set flare texture randomly
		int nIndex = UnityEngine.Random.Range (0, flares.Length);
		render.flare = flares [nIndex];

		// birth
		corBirth = StopStartCoroutine (corBirth, CRBirth ());
	}

	IEnumerator CRBirth() {
		while (render.brightness < 0.1f) {
			render.brightness += 0.01f;
			yield return new WaitForSeconds (0.1f);
		}

		render.brightness = 0.1f;
	}

	IEnumerator CRDie() {
		while (render.brightness > 0.01f) {
			render.brightness -= 0.01f;
			yield return new WaitForSeconds (0.1f);
		}

		render.brightness = 0;

		yield return new WaitForSeconds (2.0f);
		Make ();
	}
}
