/*
 * A walker that wanders the road network with no goal, choosing at each node where to go from the
 * sensors on that node. After a reset it waits two seconds; then PathChanged stops it, and
 * CRStartWalk waits for the previous walk to clear isWalking before starting CRWalk. CRWalk moves
 * toward nodeTarget frame by frame, pauses with the game, waits out blocks, turns back on MoveBack
 * and picks the next node with GetNodeTarget on each arrival. Sensors are child objects of a node
 * tagged "Sensor" and named by an int flag; the head tables only define 1, 2, 4 and 8.
 */
using System.Collections;
using UnityEngine;

public class Enemy1 : Enemy
{
    // for just walk enemy
    bool isWalking;
    /// <summary>
    /// The clip played in CollideWithPlayer when the walker runs into the player.
    /// </summary>
    public AudioClip clipBlocked;
    Coroutine corWalk, corStartWalk, corReset;

    /// <summary>
    /// Indexed by the current heading's sensor flag, each table gives the flag to the left, right
    /// or behind. Heading 1 has left 8, right 2 and back 4; heading 2 has left 1, right 4 and back
    /// 8.
    /// </summary>
    int[] headLeft = new int[] { 0, 8, 1, 0, 2, 0, 0, 0, 4 };
    int[] headRight = new int[] { 0, 2, 4, 0, 8, 0, 0, 0, 1 };
    int[] headBack = new int[] { 0, 4, 8, 0, 1, 0, 0, 0, 2 };

    public override void ResetCC()
    {
        base.ResetCC();

        type = PeopleType.JustWalk;

        isWalking = false;

        // Walking starts only two seconds after a reset, through PathChanged.
        corReset = StopStartCoroutine(corReset, CRReset());
    }

    IEnumerator CRReset()
    {
        yield return new WaitForSeconds(2);

        PathChanged();
    }

    #region walking

    IEnumerator CRWalk()
    {
        // Set for the whole run, including the final approach, and cleared at the end; CRStartWalk
        // polls it.
        isWalking = true;

        // Falling and Dying are left as they are, so the loop below does not run; Idle and
        // BulletHit become Walk.
        if (state == StatePlayer.Falling || state == StatePlayer.Dying)
        {
        }
        else if (state == StatePlayer.Idle || state == StatePlayer.BulletHit)
        {
            state = StatePlayer.Walk;
        }

        int headID = 0;

        Vector3 posPeople = self.localPosition;
        Vector3 posTarget = posPeople;

        bool isChangedRoad = false;

        // Choosing the first target also turns the walker toward it.
        nodeTarget = GetNodeTarget(out isChangedRoad, out posTarget, out headID);

        bool isPlaying = true;

        // Runs while walking or blocked. StopWalk, a fall or a height mismatch ends it by changing
        // state.
        while (state == StatePlayer.Walk || state == StatePlayer.Blocked)
        {
            // While the game is not playing, the animator is frozen and the walker waits frame by
            // frame. The first playing frame restores speed and carries on.
            if (isPlaying)
            {
                if (!LevelManager.isGamePlaying)
                {
                    ani.speed = 0;
                    isPlaying = false;

                    yield return null;
                    continue;
                }
            }
            else if (LevelManager.isGamePlaying)
            {
                ani.speed = 1;
                isPlaying = true;
            }
            else
            {
                yield return null;
                continue;
            }

            // A block holds the walker for two seconds. If it was stopped, knocked over or killed
            // meanwhile, the loop ends; otherwise it snaps back onto its current node and resumes.
            if (state == StatePlayer.Blocked)
            {
                yield return new WaitForSeconds(2);

                if (state == StatePlayer.Falling || state == StatePlayer.Dying || state == StatePlayer.Idle)
                {
                    break;
                }

                FixNodeCurrent(nodeCurrent);

                state = StatePlayer.Walk;
            }

            // posPeople is read before this frame's step, so arrival is noticed on the frame after
            // the step that reaches the target.
            posPeople = isChangedRoad ? self.position : self.localPosition;
            posTarget = TargetPositionAndTurn(isChangedRoad, nodeTarget);

            if (isChangedRoad)
            {
                // A move onto another road is done in world space. A target at a different height
                // ends the walk in Idle instead of moving toward it.
                if (!Common.AlmostEqualFloat(self.position.y, posTarget.y))
                {
                    state = StatePlayer.Idle;
                    break;
                }

                self.position = Vector3.MoveTowards(self.position, posTarget, speed * Time.deltaTime);
            }
            else
            {
                self.localPosition = Vector3.MoveTowards(self.localPosition, posTarget, speed * Time.deltaTime);
            }

            // Arrival is judged on XZ only. The target becomes current, and the next target is
            // chosen from the walker's new facing.
            if (Common.AlmostEqualXZ(posPeople, posTarget))
            {
                FixNodeCurrent(nodeTarget);

                nodeTarget = GetNodeTarget(out isChangedRoad, out posTarget, out headID);
            }

            // A MoveBack request snaps the walker to its current node and heads for the node
            // behind the heading last used (headBack[headID]). With no node there it stays put.
            // The flag is cleared, so each request acts once.
            if (isMoveBack)
            {
                self.localPosition = WalkerPositionOnNode(false, nodeCurrent);
                nodeTarget = GetLinkedNode(headBack[headID]);

                if (nodeTarget == null)
                {
                    nodeTarget = nodeCurrent;
                    isChangedRoad = false;
                }
                else
                {
                    if (nodeTarget.transform.parent == nodeCurrent.transform.parent)
                    {
                        isChangedRoad = false;
                    }
                    else
                    {
                        isChangedRoad = true;
                    }
                }

                posTarget = TargetPositionAndTurn(isChangedRoad, nodeTarget);
                isMoveBack = false;
            }

            if (nodeCurrent == nodeTarget)
            {
                Common.LogErr("node current = target {0}", nodeTarget);
            }

            yield return null;
        }

        // a walker knocked over is left to its fall
        if (state == StatePlayer.Falling)
        {
            yield break;
        }

        // After a road change the walker is snapped onto its current node; otherwise it finishes
        // the step to its target, so it does not stop between nodes.
        if (isChangedRoad)
        {
            FixNodeCurrent(nodeCurrent);
        }
        else
        {
            while (!Common.AlmostEqualXZ(posPeople, posTarget))
            {
                // A block during the approach retargets the current node, and the walker snaps
                // there below. An Idle set by StopWalk is overridden, so the approach still
                // completes.
                if (state == StatePlayer.Blocked)
                {
                    nodeTarget = nodeCurrent;
                    isChangedRoad = false;

                    posTarget = TargetPositionAndTurn(isChangedRoad, nodeTarget);

                    break;
                }
                else if (state == StatePlayer.Idle)
                {
                    state = StatePlayer.Walk;
                }
                else if (state == StatePlayer.Falling)
                {
                    yield break;
                }

                if (isChangedRoad)
                {
                    self.position = Vector3.MoveTowards(self.position, posTarget, speed * Time.deltaTime);
                }
                else
                {
                    self.localPosition = Vector3.MoveTowards(self.localPosition, posTarget, speed * Time.deltaTime);
                }

                posPeople = isChangedRoad ? self.position : self.localPosition;

                yield return null;
            }

            FixNodeCurrent(nodeTarget);
        }

        // Lets a waiting CRStartWalk start the next walk.
        isWalking = false;
    }

    /// <summary>
    /// Chooses the next node from the walker's facing. headID comes from the sensor pointing the
    /// way the walker faces, or 1 if none does. A neighbour on another road wins first and sets
    /// isChanged. Otherwise the order is left, right, straight, then back within the road, and
    /// finally the current node if no sensor is linked. For example, with heading 1 and a
    /// sensorLinked mask of 2|4, left (8) is absent, so the right node (2) is taken.
    /// </summary>
    GameObject GetNodeTarget(out bool isChanged, out Vector3 posTarget2, out int headID)
    {
        isChanged = false;

        posTarget2 = Vector3.zero;

        headID = GetHeadingSensorID();

        if (headID == 0)
        {
            headID = 1;
        }

        GameObject goNode = null;

        CCNode csNode = nodeCurrent.GetComponent<CCNode>();

        goNode = GetNodeInOtherRoad(csNode, headID);

        if (goNode)
        {
            isChanged = true;
        }
        else
        {
            isChanged = false;

            if ((csNode.sensorLinked & headLeft[headID]) != 0)
            {
                goNode = GetLinkedNode(headLeft[headID]);
            }
            else if ((csNode.sensorLinked & headRight[headID]) != 0)
            {
                goNode = GetLinkedNode(headRight[headID]);
            }
            else if ((csNode.sensorLinked & headID) != 0)
            {
                goNode = GetLinkedNode(headID);
            }
            else if ((csNode.sensorLinked & headBack[headID]) != 0)
            {
                goNode = GetLinkedNode(headBack[headID]);
            }
            else
            {
                goNode = nodeCurrent;
            }
        }

        // On success, posTarget2 holds the stand position and the walker has already turned toward
        // it.
        if (goNode)
        {
            posTarget2 = TargetPositionAndTurn(isChanged, goNode);
        }
        else
        {
            Common.LogErr("nodeTarget is null");
        }

        return goNode;
    }

    /// <summary>
    /// Looks left, right and straight, but not back, for a linked node under a different parent
    /// than the current node. Returns the first one found, or null.
    /// </summary>
    GameObject GetNodeInOtherRoad(CCNode pScNode, int pHeadID)
    {
        GameObject goNode = null;

        if ((pScNode.sensorLinked & headLeft[pHeadID]) != 0)
        {
            goNode = GetLinkedNode(headLeft[pHeadID]);

            if (goNode.transform.parent != nodeCurrent.transform.parent)
            {
                return goNode;
            }
        }

        if ((pScNode.sensorLinked & headRight[pHeadID]) != 0)
        {
            goNode = GetLinkedNode(headRight[pHeadID]);

            if (goNode.transform.parent != nodeCurrent.transform.parent)
            {
                return goNode;
            }
        }

        if ((pScNode.sensorLinked & pHeadID) != 0)
        {
            goNode = GetLinkedNode(pHeadID);

            if (goNode.transform.parent != nodeCurrent.transform.parent)
            {
                return goNode;
            }
        }

        return null;
    }

    /// <summary>
    /// Returns the int name of the child sensor whose forward matches the walker's within 0.05, or
    /// 0 when none does.
    /// </summary>
    int GetHeadingSensorID()
    {
        GameObject goSensor = null;

        for (int i = 0; i < nodeCurrent.transform.childCount; i++)
        {
            GameObject pSensor = nodeCurrent.transform.GetChild(i).gameObject;

            if (pSensor.CompareTag("Sensor"))
            {
                if (Common.AlmostEqualV3(pSensor.transform.forward, self.forward, 0.05f))
                {
                    goSensor = pSensor;
                    break;
                }
            }
        }

        if (goSensor)
        {
            return int.Parse(goSensor.name);
        }
        else
        {
            Common.Log("GetHeadingSensorID = 0 {0}", self.forward);
        }

        return 0;
    }

    /// <summary>
    /// Finds the child sensor named sensorID and returns the node its LinkSensor points to. Logs
    /// and returns null when no such sensor exists.
    /// </summary>
    GameObject GetLinkedNode(int sensorID)
    {
        GameObject goSensorLinked = null;

        for (int i = 0; i < nodeCurrent.transform.childCount; i++)
        {
            GameObject pSensor = nodeCurrent.transform.GetChild(i).gameObject;

            if (pSensor.CompareTag("Sensor"))
            {
                int cID = int.Parse(pSensor.name);

                if (sensorID == cID)
                {
                    goSensorLinked = pSensor;
                    break;
                }
            }
        }

        if (goSensorLinked)
        {
            LinkSensor scLS = goSensorLinked.GetComponent<LinkSensor>();
            GameObject goNodeLinked = scLS.nodeLinked;

            return goNodeLinked;
        }
        else
        {
            Common.LogErr("GetLinkedNode error {0}", sensorID);
        }

        return null;
    }
    #endregion

    /// <summary>
    /// Going Idle makes a running CRWalk leave its main loop. This then waits until the walk has
    /// finished its approach and cleared isWalking before starting a new walk.
    /// </summary>
    IEnumerator CRStartWalk()
    {
        state = StatePlayer.Idle;

        while (isWalking)
        {
            yield return null;
        }

        StartWalk();
    }

    public override void StartWalk()
    {
        corWalk = StopStartCoroutine(corWalk, CRWalk());
    }

    public override void StopWalk()
    {
        state = StatePlayer.Idle;
    }

    /// <summary>
    /// Ignored while falling or dying; otherwise restarts walking once the current walk has wound
    /// down.
    /// </summary>
    public override void PathChanged()
    {
        if (state == StatePlayer.Falling || state == StatePlayer.Dying)
        {
            return;
        }

        StopWalk();

        corStartWalk = StopStartCoroutine(corStartWalk, CRStartWalk());
    }

    /// <summary>
    /// Bumping the player sets Blocked, so CRWalk waits two seconds and then resumes. On the first
    /// meeting counted in PlayerPrefs, a dialog is shown and the walker is set Idle instead. The
    /// counter rises on every collision.
    /// </summary>
    public override void CollideWithPlayer()
    {
        base.CollideWithPlayer();

        AudioManager.Instance.PlaySound(clipBlocked);

        int cnt = PlayerPrefs.GetInt("kCntPlayerMetPeople1");

        if (cnt == 0)
        {
            DialogManager.Instance.Dialog(3001);
            state = StatePlayer.Idle;
        }

        PlayerPrefs.SetInt("kCntPlayerMetPeople1", ++cnt);

        FixNodeCurrent(nodeCurrent);
    }

    /// <summary>
    /// Talking stops the walk.
    /// </summary>
    public override void StartTalking()
    {
        StopWalk();
    }

    /// <summary>
    /// Ending a talk restarts CRWalk from the current node.
    /// </summary>
    public override void StopTalking()
    {
        StopWalk();
        StartWalk();
    }
}
