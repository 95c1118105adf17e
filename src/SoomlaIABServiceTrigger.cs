/*
 * Keeps the Soomla in-app billing service running in the background only while this object is
 * enabled.
 */
using UnityEngine;

public class SoomlaIABServiceTrigger : MonoBehaviour {

	void OnEnable() {
		Common.Log("start iab");
		Soomla.Store.SoomlaStore.StartIabServiceInBg();
	}
	
	void OnDisable() {
		Common.Log("stop iab");
		Soomla.Store.SoomlaStore.StopIabServiceInBg();
	}
}
