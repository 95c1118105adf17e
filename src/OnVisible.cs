/*
 * Declares Unity start and visibility callbacks with empty bodies.
 */
using UnityEngine;

public class OnVisible : MonoBehaviour {
	void Start () {
	}

	void OnBecameVisible() {
	}

	void OnBecameInvisible() {
	}
}
