/*
 * While the mouse is held on this object, its material uses an outline shader with a thin green
 * outline; on release it switches back to a mobile diffuse shader.
 */
using UnityEngine;

public class ExTouchOutline : HJ
{
    void OnMouseDown()
    {
        Common.Log("Touched color");
        self.GetComponent<Renderer>().material.shader = Shader.Find("Toon/Basic Outline");
        self.GetComponent<Renderer>().material.SetColor("_OutlineColor", Color.green);
        self.GetComponent<Renderer>().material.SetFloat("_Outline", 0.01f);
    }

    void OnMouseUp()
    {
        Common.Log("no Touched color");
        self.GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Diffuse");
    }
}
