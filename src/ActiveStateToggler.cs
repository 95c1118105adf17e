/*
 * Flips its own GameObject between active and inactive, based on its own activeSelf flag.
 */
using UnityEngine;

public class ActiveStateToggler : MonoBehaviour 
{

	public void ToggleActive()
	{
		gameObject.SetActive( !gameObject.activeSelf );
	}

}
