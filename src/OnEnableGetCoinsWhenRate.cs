/*
 * Hides its object on enable once the RateDone preference is nonzero.
 */
using UnityEngine;

public class OnEnableGetCoinsWhenRate : MonoBehaviour {
	void OnEnable() {
		if (PlayerPrefs.GetInt ("RateDone") == 0)
			gameObject.SetActive (true);
		else
			gameObject.SetActive (false);
	}
}
