/*
 * When the mouse is released over its collider, sends methodName to target with this object's
 * name.
 */
using UnityEngine;

public class TouchButton : HJ
{
    public Transform target;
    public string methodName;

    void OnMouseUp()
    {
        target.SendMessage(methodName, self.name, SendMessageOptions.DontRequireReceiver);
    }
}
