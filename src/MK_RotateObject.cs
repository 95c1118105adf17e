/*
 * Spins the object about its Y axis by speed every frame.
 */
using UnityEngine;

public class MK_RotateObject : MonoBehaviour
{

  public float speed;

	// Update is called once per frame
	void Update ()
  {
    transform.Rotate(new Vector3(0, speed, 0));
	}
}
