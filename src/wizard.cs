/*
 * A Queen variant that appears and disappears behind a flame effect with a sound, and leaves with
 * that effect when it stops talking.
 */
using UnityEngine;
using System.Collections;

public class Wizard : Queen
{
  public GameObject flame;

  AudioClip clipFlame = null;
  Coroutine corStopTalk;

  protected override void UserAwake()
  {
    base.UserAwake();

    clipFlame = Resources.Load("Sounds/auButton", typeof(AudioClip)) as AudioClip;
  }

  #region public methods
  public override void ResetCC()
  {
    base.ResetCC();

    type = PeopleType.Wizard;
    ShowFlame(false);
    ShowOrHide(false);
  }

  public void ShowFlame(bool isShow)
  {
    flame.SetActive(isShow);
  }

  /// <summary>
  /// Lasts two seconds: the flame comes on at once, visibility switches after 0.5 s so the change
  /// is hidden by the flame, and the flame goes off 1.5 s later.
  /// </summary>
  public IEnumerator ShowWithFlame(bool isShow)
  {
    Singleton<AudioManager>.Instance.PlaySound(clipFlame);
    ShowFlame(true);
    yield return new WaitForSeconds(0.5f);
    ShowOrHide(isShow);
    yield return new WaitForSeconds(1.5f);
    ShowFlame(false);
  }

  public override void StopTalking()
  {
    // The running coroutine handle is stored so the next call passes it back in.
    corStopTalk = StopStartCoroutine(corStopTalk, ShowWithFlame(false));
  }

  #endregion
}
