/*
 * Handles a player reaching a goal. PlayerArrived routes the event by the current stage and level
 * to a per-stage handler, and most routes end in LevelManager's MissionCompleted. Stage 4 level 5
 * is the exception: its goals are told apart by the number in their object name. Its goal 1 starts
 * a coroutine that sinks the road under the player, resets the player's position and, after a
 * pause, shows the wizard and a dialog. Sound clips are kept in static fields and loaded once in
 * UserAwake.
 */
using UnityEngine;
using System.Collections;

/**
 * every stage level management event class
 * */
public class GoalManager : Singleton<GoalManager> 
{
    static AudioClip clipCompleted = null;
    static AudioClip clipSpeedUp;

    protected GoalManager() { } // guarantee this will be always a singleton only - can't use the constructor!

    protected override void UserAwake()
    {
        base.UserAwake();
        
        // The clips are static, so only the first instance loads them and later instances reuse
        // them.
        if(clipCompleted == null)
            clipCompleted = Resources.Load("Sounds/auCompleted", typeof(AudioClip)) as AudioClip;
        if(clipSpeedUp == null)
            clipSpeedUp = Resources.Load("Sounds/auSpeedUp", typeof(AudioClip)) as AudioClip;
    }

    public void PlayerArrived(Transform goalObj)
    {
        int i = SceneManager.currentLevel;
        
        // Dream scenes skip all per-stage goal logic and complete the mission at once.
        if (Singleton<SceneManager>.Instance.IsDream)
        {
            Singleton<LevelManager>.Instance.MissionCompleted();
            return;
        }

        switch (SceneManager.currentStage)
        {
            case 1:
                GoalEventChapter1(i, goalObj);
                break;
            case 2:
                GoalEventChapter2(i, goalObj);
                break;
            case 3:
                GoalEventChapter3(i, goalObj);
                break;
            case 4:
                GoalEventChapter4(i, goalObj);
                break;
            default:
                // A stage outside 1 to 4 only logs an error, and the mission is not completed.
                Common.LogErr("out of index chapter");
                break;
        }
    }

    #region Chapter Event

    void GoalEventChapter1(int level,Transform goalObj)
    {
        Singleton<LevelManager>.Instance.MissionCompleted();
    }

    void GoalEventChapter2(int level,Transform goalObj)
    {
        Singleton<LevelManager>.Instance.MissionCompleted();
    }

    void GoalEventChapter3(int level,Transform goalObj)
    {
        Singleton<LevelManager>.Instance.MissionCompleted();
    }

    void GoalEventChapter4(int level,Transform goalObj)
    {
        // Only level 5 of stage 4 has its own goal sequence.
        switch (level)
        {
            case 5:
                GoalEvent405(goalObj);
                break;
            default:
                Singleton<LevelManager>.Instance.MissionCompleted();
                break;
        }
    }   

    #endregion

    #region leve Event

    void GoalEvent101(Transform goalObj)
    {
        // Goal objects are named "Goal" plus a number, so "Goal2" gives 2; a name with any other
        // extra text makes int.Parse throw.
        int i = int.Parse(goalObj.name.Replace("Goal", string.Empty));

        // Goals 1 and 2 play the completion sound, show a dialog and fade in Road1 and Road3
        // respectively; goal 3 only shows a dialog.
        switch (i)
        {
            case 1:
                Singleton<AudioManager>.Instance.PlaySound(clipCompleted);
                DialogManager.Instance.Dialog(1021);
                goalObj.SendMessage("FadeOut", SendMessageOptions.DontRequireReceiver);
                GameObject road1 = GameObject.Find("Road1");
                road1.SendMessage("FadeIn", SendMessageOptions.DontRequireReceiver);
                break;
            case 2:
                Singleton<AudioManager>.Instance.PlaySound(clipCompleted);
                DialogManager.Instance.Dialog(1026);
                goalObj.SendMessage("FadeOut", SendMessageOptions.DontRequireReceiver);
                GameObject road3 = GameObject.Find("Road3");
                road3.SendMessage("FadeIn", SendMessageOptions.DontRequireReceiver);
                break;
            case 3:
                DialogManager.Instance.Dialog(1031);
                goalObj.SendMessage("FadeOut", SendMessageOptions.DontRequireReceiver);
                break;
            default:
                Common.LogErr("Out of index 101:" + i);
                break;
        }
    }    
    
    void GoalEvent405(Transform goalObj)
    {
        // The goal fades out before its number is parsed, so it fades even when the number is out
        // of range.
        goalObj.SendMessage("FadeOut", SendMessageOptions.DontRequireReceiver);
        int num = int.Parse(goalObj.name.Replace("Goal", string.Empty));

        switch (num)
        {
            case 1:
                StartCoroutine(CRAnimation405());
                break;
            case 2:
                DialogManager.Instance.Dialog(4081);
                break;
            default:
                Common.LogErr("Out of index 405:" + num);
                break;
        }
    }

    IEnumerator CRAnimation405()
    {
        // The floor collider stays off for the whole sequence, including the 5 s wait, and is
        // turned back on only after ShowWizard has been started.
        GameObject floor = GameObject.Find("BoundaryFloor");
        floor.GetComponent<BoxCollider>().enabled = false;

        Singleton<AudioManager>.Instance.PlaySound(clipSpeedUp);

        // The road the player last touched moves down 10 units per second, one step per physics
        // update. Starting at y = 0, it reaches -50 in about 5 seconds.
        Transform roadOnPlayer = RoadManager.Instance.touchedRoad.transform;
        float targetY = -50f;
        float speed = 10f;
        while (roadOnPlayer.position.y > targetY)
        {
            roadOnPlayer.Translate(Vector3.down * Time.deltaTime * speed, Space.World);
            yield return new WaitForFixedUpdate();
        }

        // The loop can overshoot by up to one step, so y is snapped to exactly -50 before the
        // player is put on the current node and turned toward the start's forward direction.
        roadOnPlayer.transform.SetY(targetY);
        PlayerManager.Instance.scPlayer.SetPositionCurrentNode();
        PlayerManager.Instance.scPlayer.transform.rotation = Quaternion.LookRotation(RoadManager.Instance.start.forward);

        yield return new WaitForSeconds(5f);

        // ShowWizard runs as its own coroutine, so the floor collider is re-enabled right away
        // rather than after the wizard's 4 s delay.
        StartCoroutine(ShowWizard());

        floor.GetComponent<BoxCollider>().enabled = true;
    }

    IEnumerator ShowWizard()
    {
        GameObject wizard = GameObject.Find("Wizard");
        if (wizard == null)
            Common.LogErr("wizard is null");

        // Road touches are blocked before the wizard appears, ahead of the dialog that follows 4 s
        // later.
        DialogManager.Instance.isBlockTouchRoadWhileDialog = true;
        wizard.SendMessage("ShowWithFlame", true);
        yield return new WaitForSeconds(4f);
        DialogManager.Instance.Dialog(4061);
    }
    
    /// <summary>
    /// Waits the given seconds and then completes the mission; for example, 2f delays completion by
    /// 2 s.
    /// </summary>
    IEnumerator CRCompletedDelay(float waitSecond)
    {
        yield return new WaitForSeconds(waitSecond);
        Singleton<LevelManager>.Instance.MissionCompleted();
    }
    #endregion
} // class
