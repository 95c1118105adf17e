/*
 * Draws an editor gizmo grid on the XZ plane, with an optional wire sphere of radius 2 at the
 * origin.
 */
using UnityEngine;

public class Grid : MonoBehaviour
{
    public bool showGrid = true;
    public bool showOriginSphere = true;
    public float length = 1.0f;
    public int maxGrid = 50;
    public Color color = Color.white;

    private void OnDrawGizmos()
    {
        if(!showGrid){
            return;
        }

        if(showOriginSphere){
            Gizmos.DrawWireSphere(Vector3.zero, 2F);
        }

        Vector3 start;
        Vector3 end;

        // Lines extend to ±(floor(maxGrid/2) + 0.5) and are offset by 0.5; with maxGrid 50 and
        // length 1, this draws 50 lines each way, placed from -24.5 to 24.5 and each spanning
        // -25.5 to 25.5.
        float l = Mathf.Floor(maxGrid * 0.5f) + 0.5f;
        int size = Mathf.FloorToInt(maxGrid*0.5f);

        for(int z = -size; z < size; z++){
            start = new Vector3(-l, 0, z * length + 0.5f);
            end = new Vector3(l, 0, z * length + 0.5f);
            Gizmos.DrawLine(start, end);

            start = new Vector3(z * length + 0.5f, 0, -l);
            end = new Vector3(z * length + 0.5f, 0, l);
            Gizmos.DrawLine(start, end);
        }
    }
}
