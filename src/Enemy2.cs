/*
 * A walker that chases the player along a node path from RoadManager.FindNodePath. PathChanged
 * rebuilds the linked roads and their nodes, then either starts the chase or, if a walk was cut
 * off, settles the walker on a node with CRWalkUntilDone. StartWalk finds a path to the player's
 * node and runs CRWalk, which calls StartWalk again at the end of the path so the chase follows
 * the player. With no path, or with the player already on its node, it polls every half second
 * while the player stays on a linked road. Touching the player fails the mission at once.
 */
using System.Collections;
using UnityEngine;

public class Enemy2 : Enemy
{
    // pursue the player
    public GameObject nodeNext;

    Coroutine corWalk, corCheck, corReset, corWalkUntil;

    public override void ResetCC()
    {
        base.ResetCC();
        type = PeopleType.Pursuit;

        state = StatePlayer.Idle;

        // nodeNext is cleared so the PathChanged call after a reset does not run CRWalkUntilDone.
        nodeNext = null;

        corReset = StopStartCoroutine(corReset, CRReset());
    }

    IEnumerator CRReset()
    {
        yield return new WaitForSeconds(0.5f);
        PathChanged();
    }

    /// <summary>
    /// Besides going Idle, this stops every coroutine on the component, so walking, polling and
    /// settling all end at once.
    /// </summary>
    public override void StopWalk()
    {
        state = StatePlayer.Idle;
        StopAllCoroutines();
    }

    public override void StartWalk()
    {
        // The target is the node the player stands on. When the walker is already there or no path
        // exists, polling takes over.
        nodeTarget = PlayerManager.Instance.nodeInPlayer();

        if (nodeTarget == nodeCurrent)
        {
            corCheck = StopStartCoroutine(corCheck, CRCheckIfPlayerExist());
            return;
        }

        nodesPath = RoadManager.Instance.FindNodePath(nodeCurrent, nodeTarget, nodesAllWay);

        if (nodesPath == null)
        {
            corCheck = StopStartCoroutine(corCheck, CRCheckIfPlayerExist());
            return;
        }

        corWalk = StopStartCoroutine(corWalk, CRWalk());
    }

    /// <summary>
    /// Checks once after half a second. If the player has left the linked roads, polling stops
    /// until PathChanged runs again.
    /// </summary>
    IEnumerator CRCheckIfPlayerExist()
    {
        yield return new WaitForSeconds(0.5f);

        if (IsPlayerInPeoplePath())
        {
            StartWalk();
        }
    }

    public override void PathChanged()
    {
        if (state == StatePlayer.Falling || state == StatePlayer.Dying)
        {
            return;
        }

        StopWalk();

        scRoad = self.parent.GetComponent<Road>();

        ExtractLinkedRoads();
        RemakeAllNodes();

        if (IsPlayerInPeoplePath())
        {
            StartWalk();
        }
        else if (nodeNext)
        {
            corWalkUntil = StopStartCoroutine(corWalkUntil, CRWalkUntilDone());
        }
    }

    IEnumerator CRWalk()
    {
        if (state != StatePlayer.Falling && state != StatePlayer.Dying)
        {
            state = StatePlayer.Walk;
        }

        // Path entry 0 is skipped, so the walk begins with entry 1.
        int i = 1;
        nodeNext = nodesPath[i];

        bool isChangedRoad = nodeCurrent.transform.parent != nodeNext.transform.parent ? true : false;
        Vector3 posTarget = TargetPositionAndTurn(isChangedRoad, nodeNext);
        Vector3 posPeople = Vector3.zero;
        bool isRoadBroken = false;

        bool isPlaying = true;

        while (state == StatePlayer.Walk || state == StatePlayer.Blocked)
        {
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

            // After the two-second wait, continue re-checks the loop condition, so a stop, fall or
            // death in the meantime ends the walk.
            if (state == StatePlayer.Blocked)
            {
                yield return new WaitForSeconds(2);

                if (state == StatePlayer.Falling || state == StatePlayer.Dying || state == StatePlayer.Idle)
                {
                    continue;
                }

                FixNodeCurrent(nodeCurrent);

                state = StatePlayer.Walk;
            }

            posTarget = TargetPositionAndTurn(isChangedRoad, nodeNext);

            // A node at another height on a different road marks the road broken. The walker stops
            // and is not sent after the player again.
            if (isChangedRoad)
            {
                if (!Common.AlmostEqualFloat(posTarget.y, self.position.y))
                {
                    state = StatePlayer.Idle;
                    isRoadBroken = true;
                    continue;
                }

                posPeople = self.position = Vector3.MoveTowards(self.position, posTarget, speed * Time.deltaTime);
            }
            else
            {
                posPeople = self.localPosition = Vector3.MoveTowards(self.localPosition, posTarget, speed * Time.deltaTime);
            }

            // Here posPeople is taken after the step, so arrival is seen on the same frame.
            // Running past the last entry ends the loop in Idle, and the code after the loop
            // starts a new chase from the player's current node.
            if (Common.AlmostEqualXZ(posPeople, posTarget))
            {
                FixNodeCurrent(nodeNext);

                if (++i >= nodesPath.Count)
                {
                    state = StatePlayer.Idle;
                    continue;
                }

                nodeNext = nodesPath[i];
                isChangedRoad = self.parent != nodeNext.transform.parent ? true : false;
                posTarget = TargetPositionAndTurn(isChangedRoad, nodeNext);
            }

            yield return null;
        }

        if (state != StatePlayer.Falling && state != StatePlayer.Dying)
        {
            FixNodeCurrent(nodeCurrent);
            if (!isRoadBroken)
            {
                StartWalk();
            }
        }
    }

    /// <summary>
    /// Finishes an interrupted step. If nodeNext is on another road, the walker stays Idle and
    /// snaps to whichever of the two nodes is nearer in XZ (squared distance), rebuilding the road
    /// data when it lands on the new road. Otherwise it walks in local space to nodeNext. Either
    /// way, polling for the player follows.
    /// </summary>
    IEnumerator CRWalkUntilDone()
    {
        Vector3 posTarget = Vector3.zero;

        bool isChangedRoad = nodeCurrent.transform.parent != nodeNext.transform.parent ? true : false;

        if (isChangedRoad)
        {
            state = StatePlayer.Idle;

            float distPC = Common.SqrDistanceV2(self.position.XZ(), nodeCurrent.transform.position.XZ());
            float distPT = Common.SqrDistanceV2(self.position.XZ(), nodeNext.transform.position.XZ());

            if (distPC <= distPT)
            {
                FixNodeCurrent(nodeCurrent);
            }
            else
            {
                FixNodeCurrent(nodeNext);

                scRoad = self.parent.GetComponent<Road>();

                ExtractLinkedRoads();
                RemakeAllNodes();
            }
        }
        else
        {
            state = StatePlayer.Walk;
            posTarget = TargetPositionAndTurn(isChangedRoad, nodeNext);
        }

        Vector3 posPeople = Vector3.zero;

        while (state == StatePlayer.Walk)
        {
            ani.speed = LevelManager.isGamePlaying ? 1 : 0;
            if (!LevelManager.isGamePlaying)
            {
                yield return null;
                continue;
            }

            posPeople = self.localPosition = Vector3.MoveTowards(self.localPosition, posTarget, speed * Time.deltaTime);

            if (Common.AlmostEqualXZ(posPeople, posTarget))
            {
                FixNodeCurrent(nodeNext);
                state = StatePlayer.Idle;
            }

            yield return null;
        }

        corCheck = StopStartCoroutine(corCheck, CRCheckIfPlayerExist());
    }

    /// <summary>
    /// Ignored while Idle. Otherwise the walker is blocked, snapped to its current node and turned
    /// toward nodeNext, so CRWalk resumes after its two-second wait.
    /// </summary>
    public override void MoveBack()
    {
        if (state == StatePlayer.Idle)
        {
            Common.Log("Enemy2.Idle Moveback");
            return;
        }

        if (state != StatePlayer.Blocked)
        {
            state = StatePlayer.Blocked;
        }

        FixNodeCurrent(nodeCurrent);
        TargetPositionAndTurn(false, nodeNext);
    }

    /// <summary>
    /// Catching the player fails the mission immediately.
    /// </summary>
    public override void CollideWithPlayer()
    {
        StopWalk();
        LevelManager.Instance.MissionFailed(false);
        return;
    }

    /// <summary>
    /// Meeting another walker re-plans the path from the current node.
    /// </summary>
    public override void CollideWithPeople()
    {
        StopWalk();
        StartWalk();
    }

    public override void StartTalking()
    {
        StopWalk();
    }

    public override void StopTalking()
    {
        StopWalk();
        StartWalk();
    }
}
