/*
 * Animates a trail-rendered shooting star in a loop. Birth picks random start and end points and a
 * speed. Update moves the star while the trail is visible. On arrival CRDie hides it for four
 * seconds, then calls Birth again. The renderer's enabled flag serves as the moving-or-resting
 * state.
 */
using UnityEngine;
using System.Collections;

public class FallingStar : HJ
{
    // Local
    TrailRenderer render;
    Coroutine corDie;
    float speed = 1;
    Vector3 startPos = Vector3.zero;
    Vector3 endPos = Vector3.zero;

    // HJ
    protected override void UserAwake()
    {
        base.UserAwake();

        render = GetComponent<TrailRenderer>();
    }

    // UnityEngine
    void Start()
    {
        Birth();
    }

    // UnityEngine
    void Update()
    {
        if (render.enabled)
        {
            self.localPosition = Vector3.MoveTowards(self.localPosition, endPos, speed * Time.deltaTime);
            // Being within one unit of the end counts as arrival; CRDie disables the renderer as
            // its first step, which stops movement until the next Birth.
            if (Common.AlmostEqualV3(self.localPosition, endPos, 1f))
            {
                corDie = StopStartCoroutine(corDie, CRDie());
            }
        }
    }

    private void Birth()
    {
        // The integer Range overloads make every coordinate a whole number with an exclusive
        // maximum, so x runs from -15 to 14 and z from 0 to 9.
        float x1 = Random.Range(-15, 15);
        float y1 = Random.Range(-20, -6);
        float z1 = Random.Range(0, 10);
        float x2 = Random.Range(-15, 15);
        float y2 = Random.Range(-20, -6);
        float z2 = Random.Range(0, 10);

        startPos = new Vector3(x1, y1, z1);
        endPos = new Vector3(x2, y2, z2);
        self.localPosition = startPos;

        speed = Random.Range(.5f, 3);
        render.enabled = true;
    }

    // Custom
    private IEnumerator CRDie()
    {
        render.enabled = false;
        yield return new WaitForSeconds(4);
        Birth();
    }
}
