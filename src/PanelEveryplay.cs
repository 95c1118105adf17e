/*
 * Asks EveryplayManager to set up this panel each time it is enabled.
 */
using UnityEngine;

public class PanelEveryplay : MonoBehaviour {
	void OnEnable () {
		EveryplayManager.Instance.SetPanelEveryplay ();
	}
}
