/*
 * Shows the small native activity spinner while this object is enabled and stops it when disabled.
 */
using UnityEngine;

public class PanelIndicator : MonoBehaviour {
	void OnEnable() {
		Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Small);
		Handheld.StartActivityIndicator( );
	}

	void OnDisable() {
		Handheld.StopActivityIndicator();
	}
}
