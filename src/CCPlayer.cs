/*
 * The player character: it walks node to node along a path RoadManager finds within the nodes of
 * every road reachable from the one it stands on, and reacts to being blocked, crushed or shot.
 * SetRoad finds the current node, and half a second later MakePathNodes gathers the linked roads
 * and their nodes; StartMoving relies on nodeCurrent and nodesAllWay being filled. Walking runs in
 * one of two coroutines, and StopMoving is the shared exit that ends both and returns to Idle.
 * Each state change is mirrored to the Animator's integer parameter state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CCPlayer : CCLife
{
	private StatePlayer _state;	
	public StatePlayer state
	{
		get {
			return _state;
		}
		// Writes the Animator before storing the value, so ani must already be found by UserAwake.
		// Turn shows Idle, and states with no case (Attack, Defense, Dying, Falling) also fall
		// back to Idle.
		set {				
			switch (value)
			{
			case StatePlayer.Idle:
				ani.SetInteger ("state", (int)AniState.Idle);
				break;
			case StatePlayer.Walk:
				ani.SetInteger ("state", (int)AniState.Walk);
				break;
			case StatePlayer.Turn:
				ani.SetInteger ("state", (int)AniState.Idle);
				break;
			case StatePlayer.Blocked:
				ani.SetInteger ("state", (int)AniState.Blocked);
				break;
			case StatePlayer.Hello:
				ani.SetInteger ("state", (int)AniState.Hello);
				break;
			case StatePlayer.Talk:
				ani.SetInteger ("state", (int)AniState.Talk);
				break;
			case StatePlayer.Unstable:
				ani.SetInteger ("state", (int)AniState.Unstable);
				break;
			case StatePlayer.BulletHit:
				ani.SetInteger ("state", (int)AniState.BulletHit);
				break;
			default:
				ani.SetInteger ("state", (int)AniState.Idle);
				break;
			}

			_state = value;
		}
	}

	
	public float speed = 1f;
	public GameObject nodeCurrent;
	[HideInInspector]
	public GameObject nodeTarget;
	[HideInInspector]
	public Road scRoad;
	
	private Animator ani;
	
	private Rigidbody rigidbodyPlayer;
	private Transform meshBody;
	private List<GameObject> nodesPath = new List<GameObject>();
	private List<GameObject> nodesAllWay = new List<GameObject>(); // 내(플레이어)의 nodesAllWay
	private int nodeIndex;

	private Coroutine corMove;
	private Coroutine corMoveInSameNode;
	
	private Vector3 posTarget = Vector3.zero;
	private Vector3 relativePos = Vector3.zero;
	
	private List<GameObject> roadsLinked = new List<GameObject>(); // 내(플레이어)의 모든 길(도로)
	private AudioClip clipBlocked;
	private AudioClip clipQuartz;

	protected override void UserAwake ()
	{
		base.UserAwake ();

		rigidbodyPlayer = this.GetComponentInChildren<Rigidbody> ();

		clipBlocked = Resources.Load("Sounds/auBlocked", typeof(AudioClip)) as AudioClip;
		clipQuartz = Resources.Load("Sounds/auQuartz", typeof(AudioClip)) as AudioClip;

		// The Animator lives on the first child of the child named Mesh; meshBody is that
		// grandchild, the part rotated and pinned while walking.
		for (int i = 0; i < this.transform.childCount; i++)
		{
			Transform child = this.transform.GetChild(i);
			if (child.name == "Mesh")
			{
				meshBody = child.GetChild(0);
				ani = meshBody.GetComponent<Animator>();
			}
		}
	}
	
	
	void OnEnable()
	{
		PlayerManager.Instance.SetPlayer (this.gameObject);
		this.name = "Player";
		ResetCC ();
	}

	void OnDisable()
	{
		this.name = "Player-Disable";
		StopAllCoroutines ();
	}

	public void SetPlayerState(StatePlayer s)
	{
		this.state = s;
	}

	public override void ResetCC ()
	{
		Singleton<AudioManager>.Instance.StopWalkingSound ();
		state = StatePlayer.Idle;
		rigidbodyPlayer.useGravity = false;
		rigidbodyPlayer.isKinematic = true;
		EnableBoxColliders (true);
	}

	// player가 있는 노드 기준으로 길을 찾는다.
	public void SetRoad()
	{
		// Seeds nodesAllWay with only the parent road's nodes and takes as nodeCurrent the first
		// node within 0.01 of the player on the XZ plane; if none matches, nodeCurrent keeps its
		// old value.
		scRoad = this.transform.parent.GetComponent<Road> ();
		if (this.nodesAllWay != null)
		{
			this.nodesAllWay.Clear();
		}
		this.nodesAllWay.AddRange (scRoad.nodes);

		RoadManager.Instance.touchedRoad = this.transform.parent.gameObject;
		Vector2 v2Pos = this.transform.position.XZ ();
		for (int i = 0; i < nodesAllWay.Count; i++) 
		{
			if (Common.AlmostEqualV2(v2Pos, nodesAllWay[i].transform.position.XZ(), 0.01f))
			{
				nodeCurrent = nodesAllWay[i];
				break;
			}
		}

		StartCoroutine (CRReset ());
	}
	IEnumerator CRReset()
	{
		// 도로를 회전시키거나 계산되지 않도록 약간의 지연
		yield return new WaitForSeconds (0.5f);
		MakePathNodes ();
	}
	
	/// <summary>
	/// Used when the tapped node is the one already stood on: walks back to the top of that node,
	/// then StopMoving ends the walk.
	/// </summary>
	IEnumerator CRMoveInSameNode(GameObject nodeTarget)
	{
		Singleton<AudioManager>.Instance.PlayWalkingSound (1f);

		state = StatePlayer.Walk;
		posTarget = WalkerPositionOnNode (true, nodeTarget);
		LookUpdate (posTarget);
		
		while (true) {
			this.transform.position = Vector3.MoveTowards (this.transform.position, posTarget, Time.deltaTime * speed);
			// Mesh 이동은 없도록 한다.
			meshBody.localPosition = Vector3.zero;

			if (Common.AlmostEqualV3 (this.transform.position, posTarget, 0.01f)) {
				StopMoving ();
				break;
			}

			switch (state)
			{
			case StatePlayer.Turn:
				this.transform.rotation = Quaternion.LookRotation (relativePos);
				state = StatePlayer.Walk;
				break;
			}
					
			yield return null;
		}

		Singleton<AudioManager>.Instance.StopWalkingSound ();
	}

	/// <summary>
	/// Entry 0 of nodesPath is skipped. For a path [A, B, C]: target B; on reaching it nodeCurrent
	/// becomes B and index 2 targets C; on reaching C the index is 3, past the end, and StopMoving
	/// sets Idle, which ends the loop. A state set from outside, such as Blocked or BulletHit, also
	/// ends it.
	/// </summary>
	IEnumerator CRMove()
	{
		Singleton<AudioManager>.Instance.PlayWalkingSound (1f);

		state = StatePlayer.Walk;
		nodeIndex = 1;
		posTarget = TargetPositionFromNode (nodeIndex);
		LookUpdate (posTarget);
		
		while (state == StatePlayer.Walk || state == StatePlayer.Turn) {
			this.transform.position = Vector3.MoveTowards (this.transform.position, posTarget, Time.deltaTime * speed);
			if (Common.AlmostEqualV3 (this.transform.position, posTarget, 0.01f)) {
				this.transform.position = posTarget;
				nodeCurrent = nodesPath[nodeIndex];
				nodeIndex++;
			}
			// Mesh 이동은 없도록 한다.
			meshBody.localPosition = Vector3.zero;

			if (nodeIndex > nodesPath.Count - 1) {
				StopMoving ();
			}
			else {
				// Parenting to the next node's road makes the player move along with that road's
				// transform.
				if (this.transform.parent != nodesPath[nodeIndex].transform.parent) {
					this.transform.parent = nodesPath[nodeIndex].transform.parent;
				}

				posTarget = TargetPositionFromNode (nodeIndex);
				LookUpdate (posTarget);
			}
			
			// LookUpdate compares the raw offset to the target, which shrinks every frame, so Turn
			// is set and the rotation reapplied on most frames of a walk.
			switch (state) {
			case StatePlayer.Turn:
				meshBody.rotation = this.transform.rotation = Quaternion.LookRotation (relativePos);
				state = StatePlayer.Walk;
				break;
			}
			
			yield return null;
		}

		Singleton<AudioManager>.Instance.StopWalkingSound ();
	}

	// 플레이어는 특정 길만 가능한 게 아닌 다른 길도 이동할 수 있도록 true값이 반환된다.
	public bool IsPlayerOnHisPathWay(GameObject road)
	{
		bool b = false;
		for (int i = 0; i < roadsLinked.Count; i++) 
		{
			if (roadsLinked[i] != road)
				continue;
			
			b = true;
			break;
		}
		
		return b;
	}
	
	/// <summary>
	/// A node at (2, 0, 3) gives (2, 0.5, 3), the top of a one-unit node.
	/// </summary>
	protected Vector3 WalkerPositionOnNode(bool isGlobal, GameObject node)
	{
		return (isGlobal ? node.transform.position : node.transform.localPosition) + (Vector3.up * CCDef.HALF_NODE_LENGTH);
	}

	private Vector3 TargetPositionFromNode(int index)
	{
		nodeTarget = nodesPath[index];
		return WalkerPositionOnNode (true, nodeTarget);
	}
	
	/// <summary>
	/// Any running walk is stopped first; a null path from RoadManager leaves the player idle.
	/// </summary>
	public void StartMoving(GameObject nodeTarget)
	{
		StopMoving ();

		// 타겟 노드와 현재 노드가 같으면 목적지에 도착함
		if (nodeCurrent == nodeTarget) {
			corMoveInSameNode = StopStartCoroutine(corMoveInSameNode, CRMoveInSameNode (nodeTarget));
		} else {
			nodesPath = RoadManager.Instance.FindNodePath (nodeCurrent, nodeTarget, nodesAllWay);
			if (nodesPath != null) {
				corMove = StopStartCoroutine(corMove, CRMove());
			}
		}
	}
	
	// 플레이어가 위치한 현재 노드부터 찾는다.
	public void MakePathNodes()
	{
		if (this.transform == null)
		{
			return;
		}
		
		if (nodesAllWay != null)
		{
			nodesAllWay.Clear();
		}
		
		scRoad = this.transform.parent.GetComponent<Road> ();
		ExtractLinkedRoads ();
		
		// 다른 길이 레이캐스트되는 것을 방지
		RoadManager.Instance.IgnoreRaycastAllRoads();
		
		// All roads ignore raycasts first and only linked ones are switched back, so only nodes on
		// reachable roads can be hit; swapping the order would undo this.
		for (int i = 0; i < roadsLinked.Count; i++)
		{
			this.nodesAllWay.AddRange (RoadManager.Instance.GetNodesInRoad(roadsLinked[i]));
			roadsLinked [i].GetComponent<Road> ().IgnoreRaycast (false);
		}
	}
	
	/// <summary>
	/// Setting Idle is what ends the CRMove loop; path and index are reset so the next StartMoving
	/// starts fresh.
	/// </summary>
	private void StopMoving()
	{
		Singleton<AudioManager>.Instance.StopWalkingSound ();
		state = StatePlayer.Idle;
		StopCoroutine2(corMove);
		StopCoroutine2(corMoveInSameNode);
		if (nodesPath != null) {
			nodesPath.Clear ();
		}
		nodeIndex = 0;
	}
	
	public void Blocked()
	{
		Singleton<AudioManager>.Instance.PlaySound (this.clipBlocked, 1f);

		StopMoving ();
		this.transform.position = WalkerPositionOnNode (true, nodeCurrent);
	}

	private void EnableBoxColliders(bool e)
	{
		BoxCollider[] boxs = this.GetComponentsInChildren<BoxCollider> ();
		for (int i = 0; i < boxs.Length; i++) {
			boxs[i].enabled = e;
		}		
	}
	
	public void DieFromPressure()
	{
		Singleton<AudioManager>.Instance.PlaySound (this.clipQuartz, 1f);

		EnableBoxColliders (false);
		// StopAllCoroutines runs before CRFailed starts, so the failure report is not cancelled
		// along with the walk.
		StopAllCoroutines ();
		TurnOnPressureEffect ();
		StartCoroutine (CRFailed ());
	}

	IEnumerator CRFailed ()
	{
		yield return null;
		Singleton<LevelManager>.Instance.MissionFailed (false);
	}
	
	public void BulletHit()
	{
		StopMoving();
		StopAllCoroutines ();
		// Set after StopMoving so the BulletHit animation replaces the Idle that StopMoving sets.
		state = StatePlayer.BulletHit;
		StartCoroutine (CRFailed ());
	}
	
	/// <summary>
	/// Collects every road reachable through externalLinkedRoads from the parent road. Each pass
	/// expands the first collected road not yet in roadsDone and appends its unseen links, ending
	/// when every collected road is expanded. With A linked to B and B to C: [A] becomes [A, B],
	/// then [A, B, C], and after C is expanded both lists hold three roads.
	/// </summary>
	private void ExtractLinkedRoads()
	{
		this.roadsLinked.Clear ();
		if (scRoad.externalLinkedRoads.Count == 0) {
			this.roadsLinked.Add (this.transform.parent.gameObject);
		} else {
			List<GameObject> roadsDone = new List<GameObject> ();
			bool isLinkedDone = false;
			GameObject roadLinkedNext = this.transform.parent.gameObject;
			this.roadsLinked.Add (roadLinkedNext);
			
			while (!isLinkedDone) {
				int roadLinkIdx = 0;
				for (int i = 0; i < roadsLinked.Count; i++) {
					roadLinkedNext = roadsLinked [i];
					if (roadsDone.Contains (roadLinkedNext)) {
						roadLinkIdx++;
					} else {
						break;
					}
				}
				
				Road roadNext = roadLinkedNext.GetComponent<Road> ();
				roadsDone.Add (roadLinkedNext);
				
				for (int i = 0; i < roadNext.externalLinkedRoads.Count; i++) {
					GameObject objTemp = roadNext.externalLinkedRoads [i];
					if (roadsLinked.Contains (objTemp))
						continue;
					roadsLinked.Add (objTemp);
				}
				if (roadsLinked.Count == roadsDone.Count)
					break;
			}
		}
	}

	/// <summary>
	/// Flags a Turn only when the offset differs from the last by more than 0.0001; the coroutines
	/// do the rotating.
	/// </summary>
	private void LookUpdate(Vector3 targetPos)
	{
		Vector3 relPos = targetPos - this.transform.position;
		if (Common.AlmostEqualV3 (relativePos, relPos, 0.0001f) == false) {
			relativePos = relPos;
			state = StatePlayer.Turn;
		}
	}

	public void CollideWithPeople(GameObject people)
	{
		// A name containing Ghost fails the mission at once and stops that Enemy, which must carry
		// an Enemy component; anyone else only blocks the player back onto its current node.
		if (!people.name.Contains("Ghost"))
		{
			Singleton<AudioManager>.Instance.PlaySound (this.clipBlocked, 1f);

			StopMoving ();
			state = StatePlayer.Blocked;
			SetPositionCurrentNode ();
		}
		else
		{
			StopMoving ();
			StopAllCoroutines ();

			people.GetComponent<Enemy> ().StopWalk ();
			Singleton<LevelManager>.Instance.MissionFailed (false);
		}
	}
	
	public void GetAwayFromPeople()
	{
		state = StatePlayer.Idle;
	}
	
	public void SetPositionCurrentNode()
	{
		transform.position = nodeCurrent.transform.position + new Vector3(0f, CCDef.HALF_NODE_LENGTH, 0f);
	}

	/// <summary>
	/// The player has no talking behaviour; both overrides do nothing.
	/// </summary>
	public override void StartTalking ()
	{
	}

	public override void StopTalking ()
	{
	}
}
