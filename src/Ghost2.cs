/*
 * Same hide-instead-of-destroy behaviour as Ghost1, built on Enemy2. Crushing hides the ghost at
 * once. Falling enables gravity, stores a knock-back direction and hides it after two seconds.
 * ResetCC shows it again. Unlike Ghost1, ShowCC here is not virtual, and player contact is left to
 * the base class.
 */
using UnityEngine;
using System.Collections;

public class Ghost2 : Enemy2 
{
    Renderer render;

    protected override void UserAwake()
    {
        base.UserAwake();
        render = GetComponentInChildren<Renderer>();
    }

    public override void ResetCC()
    {
        base.ResetCC();
        ShowCC(true);
    }

    public override void DieFromPressure()
    {
        EnableBoxColliders(false);
        Singleton<AudioManager>.Instance.PlaySound(clipCollide);
        state = CCLife.StatePlayer.Dying;

        StopAllCoroutines();

        TurnOnPressureEffect();
        ShowCC(false);
    }

    public override void Falling(Vector3 pContactPos)
    {
        EnableBoxColliders(false);
        Singleton<AudioManager>.Instance.PlaySound(clipFalling);
        state = CCLife.StatePlayer.Falling;
        contactPos = pContactPos;
        // dirSmashed runs from the contact toward the ghost with 4 added on y; a position of
        // (2,0,0) and a contact of (0,0,0) give (2,4,0).
        dirSmashed = self.position - contactPos;
        dirSmashed += new Vector3(0, 2 * 2, 0);

        rigidBody.useGravity = true;
        rigidBody.isKinematic = false;

        StartCoroutine(CRDelay(2.0f));
    }

    // Custom
    public void ShowCC(bool isShow)
    {
        render.enabled = isShow;
        state = CCLife.StatePlayer.Idle;
    }

    // Custom
    private IEnumerator CRDelay(float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        ShowCC(false);
    }
}
