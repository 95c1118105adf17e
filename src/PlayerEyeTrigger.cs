/*
 * Forwards this trigger's contacts to the CCPlayer cached from the grandparent at Start: Node or
 * Static geometry other than entrance blocks the player, and people colliders report meeting and
 * leaving people.
 */
using UnityEngine;

public class PlayerEyeTrigger : HJ
{
	CCPlayer scPlayer;

	void Start()
	{
		scPlayer = self.parent.parent.GetComponent<CCPlayer>();
	}

	void OnTriggerEnter(Collider other)
	{
		if(other.CompareTag("Node") || other.CompareTag("Static"))
		{
			if(other.name != "entrance")
				scPlayer.Blocked();
		}
		else if(other.CompareTag("PeopleEye") || other.CompareTag("PeopleBody"))
		{
			// People colliders are children of the person, so their parent object is passed on.
			GameObject goPeople = other.transform.parent.gameObject;

			scPlayer.CollideWithPeople(goPeople);
		}
	}

	void OnTriggerExit(Collider other)
	{
		if(other.CompareTag("PeopleEye") || other.CompareTag("PeopleBody"))
		{
			scPlayer.GetAwayFromPeople();
		}
	}
}
