/*
 * Keyboard test that sets the Animator's integer parameter state to a value from 0 to 5 while Q,
 * W, E, R, T or Y is held; state starts at 0.
 */
using UnityEngine;

public class ExAnimatorInput : MonoBehaviour
{
    private Animator ani;

    void Start()
    {
        ani = GetComponent<Animator>();
        ani.SetInteger("state", 0);
    }

    void Update()
    {
        // These checks are independent, so when several keys are held the last match wins; Q and Y
        // together leave state at 5.
        if (Input.GetKey(KeyCode.Q))
        {
            ani.SetInteger("state", 0);
        }
        if (Input.GetKey(KeyCode.W))
        {
            ani.SetInteger("state", 1);
        }
        if (Input.GetKey(KeyCode.E))
        {
            ani.SetInteger("state", 2);
        }
        if (Input.GetKey(KeyCode.R))
        {
            ani.SetInteger("state", 3);
        }
        if (Input.GetKey(KeyCode.T))
        {
            ani.SetInteger("state", 4);
        }
        if (Input.GetKey(KeyCode.Y))
        {
            ani.SetInteger("state", 5);
        }
    }
}
