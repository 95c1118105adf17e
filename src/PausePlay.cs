/*
 * Shows the InputManager popup while enabled and hides it on disable, whenever an instance exists.
 */
using UnityEngine;

public class PausePlay : MonoBehaviour 
{
	void OnEnable()
	{
		if(InputManager.Instance != null)
			InputManager.Instance.ShowPopup();
	}
	
	void OnDisable()
	{
		if(InputManager.Instance != null)
			InputManager.Instance.HidePopup();
	}
}
