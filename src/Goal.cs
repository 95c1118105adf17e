/*
 * Goal marker that reports the player's first arrival to GoalManager and can later fade itself
 * out. ResetCC re-enables the collider and renderer and restores full opacity. OnTriggerEnter
 * reports only once per reset. FadeOut disables the collider and lowers alpha every physics step,
 * fading a sibling combined mesh that uses the same shader as well.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Goal : HJCC
{
    /// <summary>
    /// Set on the first arrival, so later trigger entries are ignored until ResetCC.
    /// </summary>
    private bool isArrival;

    public override void ResetCC()
    {
        base.ResetCC();

        isArrival = false;
        self.GetComponent<Collider>().enabled = true;
        self.GetComponent<Renderer>().enabled = true;

        Color c = self.GetComponent<Renderer>().material.color;
        c.a = 1;
        self.GetComponent<Renderer>().material.color = c;
    }

    void OnTriggerEnter(Collider col)
    {
        if (isArrival)
        {
            return;
        }
        if (col.CompareTag("PlayerBody"))
        {
            Singleton<GoalManager>.Instance.PlayerArrived(self);
            isArrival = true;
        }
    }

    public void FadeOut()
    {
        StartCoroutine(CRFadeOut());
        self.GetComponent<Collider>().enabled = false;
    }

    private IEnumerator CRFadeOut()
    {
        GameObject combinedMesh = null;
        // Searches the siblings for a batched mesh named Combined mesh that shares this goal's
        // shader; only the first match is faded.
        for (int i = 0; i < self.parent.childCount; ++i)
        {
            GameObject child = self.parent.GetChild(i).gameObject;
            if ((child.name == "Combined mesh") && (child.GetComponent<Renderer>().material.shader == self.GetComponent<Renderer>().material.shader))
            {
                combinedMesh = child;
                break;
            }
        }

        float speed = 0.05f;
        Color c = self.GetComponent<Renderer>().material.color;

        // Alpha drops by 0.05 per fixed update and is read back from the material on every pass,
        // so fading from 1 takes about 20 steps.
        while (self.GetComponent<Renderer>().material.color.a > 0)
        {
            c.a = c.a - speed;
            self.GetComponent<Renderer>().material.color = c;
            if (combinedMesh)
            {
                combinedMesh.GetComponent<Renderer>().material.color = c;
            }
            yield return new WaitForFixedUpdate();
        }

        // Once transparent, both renderers are switched off; ResetCC re-enables only this goal's
        // own renderer.
        if (combinedMesh)
        {
            combinedMesh.GetComponent<Renderer>().enabled = false;
        }
        self.GetComponent<Renderer>().enabled = false;
    }
}
