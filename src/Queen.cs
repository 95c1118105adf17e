/*
 * Walker that, once its talk ends, finds a node path across the roads, walks it node by node, then
 * lifts the road it stops on to height 3 and hides itself. ResetCC makes its renderers visible
 * again and marks it as the Queen type. The walk ends at the path's last node or as soon as state
 * is set away from Walk.
 */
using UnityEngine;
using System.Collections;

public class Queen : Enemy
{
	public override void ResetCC()
	{
		base.ResetCC();

		ShowOrHide(true);

		type = PeopleType.Queen;
	}

	public override void StopTalking()
	{
		StartWalk();
	}

	public override void StartWalk()
	{
		// Links and nodes are rebuilt first, then the path is searched from nodeCurrent to
		// nodeTarget.
		ExtractLinkedRoads();

		RemakeAllNodes();

		nodesPath = RoadManager.Instance.FindNodePath(nodeCurrent, nodeTarget, nodesAllWay);

		StartCoroutine(CRWalkToNodeTarget());
	}

	IEnumerator CRWalkToNodeTarget()
	{
		state = StatePlayer.Walk;

		Vector3 posPeople = WalkerPositionOnNode(false, nodeCurrent);

		// Index 0 is taken as the starting node, so the path needs at least two entries.
		int i=1;
		GameObject nodeNext = nodesPath[i];
		bool isChangedRoad = (nodeCurrent.transform.parent != nodeNext.transform.parent) ? true : false;
		Vector3 posTarget = TargetPositionAndTurn(isChangedRoad, nodeNext);

		while(state == StatePlayer.Walk)
		{
			// When the next node is on another road, the target is not under the current parent,
			// so the move runs in world space; on the same road it stays in the road's local
			// space.
			if(isChangedRoad == true)
			{
				Vector3 posNew = Vector3.MoveTowards(self.position, posTarget, speed * Time.deltaTime);

				self.position = posNew;

				posPeople = posNew;
			}
			else
			{
				Vector3 posNew = Vector3.MoveTowards(self.localPosition, posTarget, speed * Time.deltaTime);

				self.localPosition = posNew;

				posPeople = posNew;
			}

			// Arrival is checked on X and Z only, within 0.01; the Queen is then reparented to the
			// node's road and snapped onto the node.
			if(Common.AlmostEqualXZ(posPeople, posTarget, 0.01f))
			{
				nodeCurrent = nodeNext;

				self.parent = nodeCurrent.transform.parent;
				self.localPosition = WalkerPositionOnNode(false, nodeCurrent);

				if(++i >= nodesPath.Count)
				{
					state = StatePlayer.Idle;
					// With state now Idle, continue skips the frame wait and ends the loop.
					continue;
				}
				else
				{
					nodeNext = nodesPath[i];

					isChangedRoad = (nodeCurrent.transform.parent != nodeNext.transform.parent) ? true : false;

					posTarget = TargetPositionAndTurn(isChangedRoad, nodeNext);
				}
			}
			
			yield return null;
		}

		self.localPosition = WalkerPositionOnNode(false, nodeCurrent);

		StartCoroutine(NextAct());
	}

	public virtual void ShowOrHide(bool isShow)
	{
		for(int i=0; i<self.childCount; i++)
		{
			Transform trans = self.GetChild(i);

			if(trans.GetComponent<Renderer>())
			{
				trans.GetComponent<Renderer>().enabled = isShow;
			}
		}
	}

	IEnumerator NextAct()
	{
		//wait road vanishing
		GameObject road = self.parent.gameObject;
		// The Queen is a child of this road, so raising it at 5 units per second carries her up
		// too until the road reaches y 3, where it is set exactly.
		float targetY = 3f;
		float speed = 5f;

		while(road.transform.position.y < targetY)
		{
			road.transform.Translate(Vector3.up * Time.deltaTime * speed, Space.World);
			yield return new WaitForFixedUpdate();
		}

		HJTransform.SetY(road.transform, targetY);
		
		DialogManager.Instance.isBlockTouchRoadWhileDialog = false;
		
		ShowOrHide(false);
	}
}
