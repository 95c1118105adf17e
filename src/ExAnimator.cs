/*
 * Keyboard test harness for Animator triggers: it fires idle at start, then idle, walk, surprised
 * or turn when I, W, S or T is released, and logs each key.
 */
using UnityEngine;

public class ExAnimator : HJ
{
    private Animator ani;

    //UnityEngine
    void Start()
    {
        ani = self.GetComponent<Animator>();
        ani.SetTrigger("idle");
    }

    //UnityEngine
    void Update()
    {
        // The else-if chain handles at most one key per frame, with the keys checked in this
        // order.
        if (Input.GetKeyUp("i"))
        {
            ani.SetTrigger("idle");
            Common.Log("pressed i ");
        }
        else if (Input.GetKeyUp("w"))
        {
            ani.SetTrigger("walk");
            Common.Log("pressed w ");
        }
        else if (Input.GetKeyUp("s"))
        {
            ani.SetTrigger("surprised");
            Common.Log("pressed s ");
        }
        else if (Input.GetKeyUp("t"))
        {
            ani.SetTrigger("turn");
            Common.Log("pressed t ");
        }
    }
}
