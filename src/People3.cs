/*
 * Walker whose reset copies its placement from ccTransform, and whose talk ending shows a
 * one-second Hello state before it returns to Idle.
 */
using UnityEngine;
using System.Collections;

public class People3 : Enemy
{
	Coroutine corStopHello;

	void Start ()
	{
		ResetCC();
	}

	public override void ResetCC()
	{
		bool isLocal = false;

		// Parent and scale are copied first so the rotation and position set below land in the
		// right space; with isLocal false, the world-space branch is the one that runs.
		self.parent = ccTransform.parent;
		self.localScale = ccTransform.localScale;

		if(isLocal)
		{
			self.localRotation = ccTransform.localRotation;
			self.localPosition = ccTransform.localPosition;
		}
		else
		{
			self.rotation = ccTransform.rotation;
			self.position = ccTransform.position;
		}
		
		if(ani == null)
			ani = self.GetComponent<Animator>();

		// Kinematic and without gravity, so physics never moves it; every child box collider is
		// switched back on below.
		self.GetComponent<Rigidbody>().useGravity = false;
		self.GetComponent<Rigidbody>().isKinematic = true;
		
		for(int i=0; i<self.GetComponentsInChildren<BoxCollider>().Length; i++)
		{
			BoxCollider bCol = self.GetComponentsInChildren<BoxCollider>()[i];
			if(bCol != null)
				bCol.enabled = true;
		}

		dirSmashed = Vector3.zero;
		type = PeopleType.Normal;
		state = StatePlayer.Idle;
	}

	public override void StopTalking() 
	{
		state = StatePlayer.Hello;

		// The handle is stored so each call passes the previous coroutine back to
		// StopStartCoroutine.
		corStopHello = StopStartCoroutine(corStopHello, CRStopHello());
	}
	IEnumerator CRStopHello()
	{
		yield return new WaitForSeconds(1f);

		state = StatePlayer.Idle;
	}
	
}
