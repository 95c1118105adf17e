/*
 * Draws a closed square outline with a LineRenderer at boundaryCF's height. The side length is
 * boundaryCF.localScale.x truncated to an int, and the square is centred on x = z = 0. Five points
 * are set so the last one returns to the first and closes the loop. Nothing is drawn if boundaryCF
 * is unset or if the width or the derived height is zero.
 */
using UnityEngine;

public class DrawBoundary : MonoBehaviour {

	int width, height;
	public Color colorStart = Color.green;
	public Color colorEnd = Color.green;
	public float lineWidth = 0.01f;

	LineRenderer lineTop;
	
	public Transform boundaryCF;
	public Material lineMaterial;
	float y;
	
	void Awake()
	{
		lineTop = MethodExtensionForMonoBehaviourTransform.GetOrAddComponent<LineRenderer>(this.transform);
		lineTop.material = Resources.Load("Materials/Boundary", typeof( Material )) as Material;
	}
	void Start () {
		lineTop.SetColors(colorStart, colorEnd);
		lineTop.SetWidth(lineWidth, lineWidth);
		
		if( boundaryCF ) {
			// The cast applies to y before the doubling: y = −3.2 gives −3 × 2 = −6, made 6 below,
			// while any |y| below 1 gives 0 and stops the drawing.
			height = (int)boundaryCF.position.y * 2;
			height = Mathf.Abs( height );
			
			y = boundaryCF.position.y;
			// For example, a scale of 20.6 gives width 20 and corners at ±10.
			width = (int)boundaryCF.localScale.x;
		}
		else {
			Common.LogErr("plz, Set BoundaryCF value in DrawBoundary Script");
			return;
		}
		if( width == 0 || height == 0 ) return;
		
		lineTop.SetVertexCount( 5 );
		lineTop.SetPosition(0, new Vector3( -width * 0.5f, y, -width * 0.5f ));
		lineTop.SetPosition(1, new Vector3( width * 0.5f, y, -width * 0.5f ));
		lineTop.SetPosition(2, new Vector3( width * 0.5f, y, width * 0.5f ));
		lineTop.SetPosition(3, new Vector3( -width * 0.5f, y, width * 0.5f ));
		lineTop.SetPosition(4, new Vector3( -width * 0.5f, y, -width * 0.5f ));
	}
}
