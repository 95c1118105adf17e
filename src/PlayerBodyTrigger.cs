/*
 * Static or Node geometry, apart from the collider named entrance, kills the player by pressure; a
 * Baton item is destroyed and opens a dialog.
 */
using UnityEngine;

public class PlayerBodyTrigger : MonoBehaviour 
{
	void OnTriggerEnter(Collider other)
	{
		if(other.CompareTag("Static") || other.CompareTag("Node"))
		{
			if(other.name != "entrance")
			{
				Common.Log("PlayerBody trig");

				// CCPlayer sits two levels up, on this collider's grandparent.
				transform.parent.parent.GetComponent<CCPlayer>().DieFromPressure();
			}
		}
		else if(other.CompareTag("Item"))
		{
			if(other.name == "Baton")
			{
				Destroy(other.gameObject);

				DialogManager.Instance.Dialog(2041);
			}
		}
	}
}
