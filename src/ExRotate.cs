/*
 * Orbits the object around a vertical axis two units left of its start position, at 20 degrees per
 * second.
 */
using UnityEngine;
 
public class ExRotate : MonoBehaviour
{
    Vector3 axisV3 = Vector3.zero;

    void Start()
    {
        axisV3 = transform.position + new Vector3(-2, 0, 0);
    }

    void Update()
    {
        transform.RotateAround(axisV3, Vector3.up, 20 * Time.deltaTime);
    }
}
