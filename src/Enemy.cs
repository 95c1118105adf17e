/*
 * Base behaviour for walkers that move between nodes on roads. It keeps the current node, the node
 * list of the walker's road (or of every road linked to it), and a state whose setter drives the
 * animator. ResetCC must run first, because it fetches the Animator the state setter uses, loads
 * the parent road's nodes and finds nodeCurrent from the local position. Subclasses override
 * StartWalk, StopWalk, PathChanged and the collision hooks, and steer with ExtractLinkedRoads,
 * RemakeAllNodes, TargetPositionAndTurn and FixNodeCurrent. Dive, Falling and DieFromPressure hand
 * the walker to physics or the death path and report a failed mission two seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class Enemy : CCLife
{
    public enum PeopleType
    {
        JustWalk,
        Pursuit,
        Queen,
        Wizard,
        Normal
    }

    protected Animator ani;
    /// <summary>
    /// Initialised without going through the setter, so the animator is not touched until the first
    /// assignment.
    /// </summary>
    private StatePlayer _state = StatePlayer.Walk;
    public float speed = 0.1f;
    public GameObject nodeCurrent;
    public GameObject nodeTarget;

    protected Vector3 dirSmashed = Vector3.zero;
    protected Vector3 contactPos = Vector3.zero;

    protected bool _isMoveBack;

    public List<GameObject> nodesPath = new List<GameObject>();
    public List<GameObject> nodesAllWay = new List<GameObject>();

    protected List<GameObject> roadsLinked = new List<GameObject>();

    protected bool isDebug;

    protected Road scRoad;
    protected Rigidbody rigidBody;

    protected PeopleType type;

    //Sounds
    protected AudioClip clipFalling;
    protected AudioClip clipCollide;

    protected bool isMakingPath = false;

    Coroutine corWalkDead;

    /// <summary>
    /// Setting the state writes an integer to the animator's "state" parameter: Idle, Turn and
    /// every unlisted state (Dying and Talk among them) give 0, Walk 1, Blocked 2, Falling 3, Hello
    /// 4 and BulletHit 7. ani must already be assigned, which ResetCC does.
    /// </summary>
    public StatePlayer state
    {
        get { return _state; }
        set
        {
            switch (value)
            {
                case StatePlayer.Idle:
                    ani.SetInteger("state", 0);
                    break;
                case StatePlayer.Walk:
                    ani.SetInteger("state", 1);
                    break;
                case StatePlayer.Turn:
                    ani.SetInteger("state", 0);
                    break;
                case StatePlayer.Falling:
                    ani.SetInteger("state", 3);
                    break;
                case StatePlayer.Blocked:
                    ani.SetInteger("state", 2);
                    break;
                case StatePlayer.Hello:
                    ani.SetInteger("state", 4);
                    break;
                case StatePlayer.BulletHit:
                    ani.SetInteger("state", 7);
                    break;
                default:
                    ani.SetInteger("state", 0);
                    break;
            }

            _state = value;
        }
    }

    protected bool isMoveBack
    {
        get; set;
    }

    protected override void UserAwake()
    {
        base.UserAwake();

        // Clips are loaded from Resources by path; Resources.Load returns null when nothing is
        // found at that path.
        clipFalling = Resources.Load("Sounds/auFalling", typeof(AudioClip)) as AudioClip;
        clipCollide = Resources.Load("Sounds/auCollide", typeof(AudioClip)) as AudioClip;
        rigidBody = GetComponent<Rigidbody>();
    }

    public override void ResetCC()
    {
        base.ResetCC();

        isMoveBack = false;

        // The Animator is fetched once and kept across resets. Its speed is restored here because
        // the walk coroutines set it to 0 while the game is paused.
        if (ani == null)
        {
            ani = self.GetComponent<Animator>();
        }
        ani.speed = 1;

        if (nodesPath != null)
        {
            nodesPath.Clear();
        }

        if (nodesAllWay != null)
        {
            nodesAllWay.Clear();
        }

        if (roadsLinked != null)
        {
            roadsLinked.Clear();
        }

        isMakingPath = false;

        // Going back to kinematic without gravity undoes what Dive and Falling switched on, so the
        // walk code alone moves the walker by setting positions.
        rigidBody.useGravity = false;
        rigidBody.isKinematic = true;

        EnableBoxColliders(true);

        dirSmashed = Vector3.zero;

        // The walker's parent is the road it stands on, and that road's nodes seed nodesAllWay.
        scRoad = self.parent.GetComponent<Road>();

        CombineMeshes2 csCM2 = self.parent.GetComponent<CombineMeshes2>();

        if (csCM2 && !scRoad.isCombined)
        {
            csCM2.enabled = false;
        }
        nodesAllWay.AddRange(scRoad.nodes);
        // The walker stands 0.5 above a node (see WalkerPositionOnNode), so subtracting that gives
        // the node's local position. The match uses the default 0.1 tolerance; for example, a
        // walker at (2, 0.5, 3) finds a node at (2, 0, 3).
        nodeCurrent = GetNodeWithV3(true, self.localPosition - Vector3.up * 0.5f);

        if (nodeCurrent == null)
        {
            Common.LogErr("nodeCurrent is null");
        }
    }


    /// <summary>
    /// Registers with RoadManager on every enable; OnDisable removes the registration.
    /// </summary>
    void OnEnable()
    {
        RoadManager.Instance.AddInitObject(1, gameObject);
    }


    /// <summary>
    /// The manager is checked before unregistering. Stopping all coroutines here ends any walk or
    /// pending failure countdown.
    /// </summary>
    void OnDisable()
    {
        if (RoadManager.Instance)
        {
            RoadManager.Instance.RemoveInitObject(gameObject);
        }

        StopAllCoroutines();
    }

    /// <summary>
    /// Two seconds after a fall or death, reports the mission as failed. OnDisable cancels it if
    /// the object is disabled first.
    /// </summary>
    IEnumerator CRFailed()
    {
        yield return new WaitForSeconds(2);

        LevelManager.Instance.MissionFailed(false);
    }

    /// <summary>
    /// Hands the body to physics: gravity on, kinematic off and box colliders off. dirSmashed is
    /// left as it is, so after ResetCC has zeroed it, FixedUpdate adds no push and only gravity
    /// acts.
    /// </summary>
    public virtual void Dive()
    {
        AudioManager.Instance.PlaySound(clipFalling);
        rigidBody.useGravity = true;
        rigidBody.isKinematic = false;
        state = StatePlayer.Falling;
        EnableBoxColliders(false);

        StartCoroutine(CRFailed());
    }

    public virtual void Falling(Vector3 pContactPos)
    {
        AudioManager.Instance.PlaySound(clipFalling);
        contactPos = pContactPos;
        // The push points from the contact to the walker, raised by 4 on y. For example, a walker
        // at (1,0,0) hit at (0,0,0) gets (1,4,0), which FixedUpdate scales by 80 on every physics
        // step while Falling.
        dirSmashed = self.position - contactPos;
        dirSmashed += new Vector3(0, 4, 0);

        rigidBody.useGravity = true;
        rigidBody.isKinematic = false;
        state = StatePlayer.Falling;
        EnableBoxColliders(false);

        StartCoroutine(CRFailed());
    }

    public virtual void DieFromPressure()
    {
        EnableBoxColliders(false);
        AudioManager.Instance.PlaySound(clipCollide);
        state = StatePlayer.Dying;

        // Every coroutine, including any walk loop, is stopped before the failure countdown
        // starts, so only CRFailed keeps running.
        StopAllCoroutines();

        TurnOnPressureEffect();
        StartCoroutine(CRFailed());
    }

    /// <summary>
    /// Plays the hit animation, then after two seconds goes Idle and walks again. The handle is
    /// kept so a later hit passes it back to StopStartCoroutine.
    /// </summary>
    public virtual void BulletHit()
    {
        StopWalk();
        state = StatePlayer.BulletHit;
        corWalkDead = StopStartCoroutine(corWalkDead, CRWalkDelayed(2));
    }

    IEnumerator CRWalkDelayed(int secs)
    {
        yield return new WaitForSeconds(secs);

        state = StatePlayer.Idle;

        StartWalk();
    }

    /// <summary>
    /// Toggles every BoxCollider on the walker and its children.
    /// </summary>
    protected void EnableBoxColliders(bool e)
    {
        foreach (BoxCollider csBox in self.GetComponentsInChildren<BoxCollider>())
        {
            csBox.enabled = e;
        }
    }

    /// <summary>
    /// Walking hooks are left empty here; each subclass supplies its own walk.
    /// </summary>
    public virtual void StartWalk()
    {
    }

    public virtual void StopWalk()
    {
    }

    public virtual void PathChanged()
    {
    }

    /// <summary>
    /// The base MoveBack only raises isMoveBack, which Enemy1's walk loop reads and clears.
    /// </summary>
    public virtual void MoveBack()
    {
        isMoveBack = true;
    }

    /// <summary>
    /// Collects the walker's road plus every road reachable through externalLinkedRoads,
    /// breadth-first. Each pass takes the first listed road not yet visited, marks it visited and
    /// appends its unseen links. For example, if A links B and B links C, the list grows [A] →
    /// [A,B] → [A,B,C] and the loop stops once all three are visited. scRoad must already be the
    /// parent road.
    /// </summary>
    protected void ExtractLinkedRoads()
    {
        roadsLinked.Clear();

        roadsLinked.Add(self.parent.gameObject);

        // When the walker's own road has no external links, the list stays just that road.
        if (scRoad.externalLinkedRoads.Count > 0)
        {
            List<GameObject> csWatchedRoads = new List<GameObject>();

            bool bIsExt = false;

            GameObject goCurr = null;
            GameObject goLinked = null;

            Road csR;

            while (!bIsExt)
            {
                int cnt = 0;

                for (int i = 0; i < roadsLinked.Count; i++)
                {
                    goCurr = roadsLinked[i];

                    if (csWatchedRoads.Contains(goCurr))
                    {
                        cnt++;
                    }
                    else break;
                }

                csR = goCurr.GetComponent<Road>();

                csWatchedRoads.Add(goCurr);

                for (int i = 0; i < csR.externalLinkedRoads.Count; i++)
                {
                    goLinked = csR.externalLinkedRoads[i];

                    if (roadsLinked.Contains(goLinked)) continue;

                    roadsLinked.Add(goLinked);
                }

                // Ends once every road in the list has been visited.
                if (roadsLinked.Count == csWatchedRoads.Count) break;
            }
        }
    }

    /// <summary>
    /// True as soon as the player is on any road in roadsLinked, so ExtractLinkedRoads must have
    /// run first.
    /// </summary>
    protected virtual bool IsPlayerInPeoplePath()
    {
        bool bIsEnabled = false;

        for (int i = 0; i < roadsLinked.Count; i++)
        {
            GameObject pRoad = roadsLinked[i];

            if (PlayerManager.Instance.IsPlayerInThisRoad(pRoad))
            {
                bIsEnabled = true;
                break;
            }
        }

        return bIsEnabled;
    }

    /// <summary>
    /// Rebuilds nodesAllWay from every linked road, so node lookups and path finding cover the
    /// whole connected network.
    /// </summary>
    protected virtual void RemakeAllNodes()
    {
        nodesAllWay.Clear();

        for (int i = 0; i < roadsLinked.Count; i++)
        {
            GameObject pRoad = roadsLinked[i];

            nodesAllWay.AddRange(RoadManager.Instance.GetNodesInRoad(pRoad));
        }
    }

    /// <summary>
    /// The spot a walker takes when standing on a node: 0.5 above it, in world space or in the
    /// node's parent space.
    /// </summary>
    protected Vector3 WalkerPositionOnNode(bool isGlobal, GameObject node)
    {
        if (isGlobal)
        {
            return node.transform.position + Vector3.up * 0.5f;
        }
        else
        {
            return node.transform.localPosition + Vector3.up * 0.5f;
        }
    }

    /// <summary>
    /// Returns where to stand on the target node and turns the walker toward it in the horizontal
    /// plane only, since y is zeroed. When the current and target nodes share XZ there is no
    /// direction, so the rotation is kept. World space is used when the two nodes sit under
    /// different roads, where their local coordinates cannot be compared.
    /// </summary>
    protected Vector3 TargetPositionAndTurn(bool isGlobal, GameObject pNodeTarget)
    {
        Vector3 posDirNext = Vector3.zero;
        Vector3 posTarget = Vector3.zero;

        posTarget = WalkerPositionOnNode(isGlobal, pNodeTarget);
        posDirNext = posTarget - WalkerPositionOnNode(isGlobal, nodeCurrent);
        posDirNext.y = 0;

        if (isGlobal)
        {
            if (posDirNext != Vector3.zero)
            {
                self.rotation = Quaternion.LookRotation(posDirNext);
            }
        }
        else
        {
            if (posDirNext != Vector3.zero)
            {
                self.localRotation = Quaternion.LookRotation(posDirNext);
            }
        }

        return posTarget;
    }

    /// <summary>
    /// Linear scan that returns the first node Common.AlmostEqualV3 accepts within offset of pos,
    /// or null when none matches.
    /// </summary>
    protected GameObject GetNodeWithV3(bool isLocal, Vector3 pos, float offset = 0.1f)
    {
        GameObject goNode = null;

        for (int i = 0; i < nodesAllWay.Count; i++)
        {
            GameObject pNode = nodesAllWay[i];

            if (isLocal)
            {
                if (Common.AlmostEqualV3(pNode.transform.localPosition, pos, offset))
                {
                    goNode = pNode;
                    break;
                }
            }
            else
            {
                if (Common.AlmostEqualV3(pNode.transform.position, pos, offset))
                {
                    goNode = pNode;
                    break;
                }
            }
        }

        return goNode;
    }

    /// <summary>
    /// Snaps the walker onto pNodeTarget. For a new node it also makes that node current and
    /// reparents the walker under the node's road, so later local positions are in that road's
    /// space. A null argument changes nothing.
    /// </summary>
    protected void FixNodeCurrent(GameObject pNodeTarget)
    {
        if (pNodeTarget == null)
        {
            return;
        }

        if (nodeCurrent == pNodeTarget)
        {
        }
        else
        {
            nodeCurrent = pNodeTarget;
            self.parent = nodeCurrent.transform.parent;
        }

        // update v position
        self.localPosition = WalkerPositionOnNode(false, nodeCurrent);
    }

    /// <summary>
    /// The force is applied at the contact point only during Falling, so it adds spin as well as
    /// push.
    /// </summary>
    void FixedUpdate()
    {
        if (state == StatePlayer.Falling)
        {
            rigidBody.AddForceAtPosition(dirSmashed * 80f, contactPos, ForceMode.Force);
        }
    }

    /// <summary>
    /// Blocked makes the subclass walk loops wait two seconds before moving on.
    /// </summary>
    public virtual void CollideWithPlayer()
    {
        state = StatePlayer.Blocked;
    }

    public virtual void GetAwayFromPlayer()
    {
    }

    /// <summary>
    /// By default, bumping into another walker triggers MoveBack.
    /// </summary>
    public virtual void CollideWithPeople()
    {
        MoveBack();
    }

    public virtual void GetAwayFromPeople()
    {
    }

    protected virtual void NextStepAfterMovingToStartNode()
    {
    }

    public override void StartTalking()
    {
        state = StatePlayer.Talk;
    }

    public override void StopTalking()
    {
        state = StatePlayer.Idle;
    }
}
