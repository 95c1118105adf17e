/*
 * Draws a four-corner color gradient on a mesh that is a child of a camera. Awake builds a
 * material from an inline shader that uses vertex colors and assigns the corner colors. Start
 * places the mesh z units ahead of the camera. LateUpdate then resizes it every frame from the
 * orthographic size and the screen aspect.
 */
using UnityEngine;

public class BackgroundPlane2 : MonoBehaviour
{
	public Color colorTopLeft;
	public Color colorTopRight;
	public Color colorBottomLeft;
	public Color colorBottomRight;
	
	public float z	= 80;
	
	private Camera cam;
	private MeshRenderer render;
	private Mesh mesh;
	
	void Awake()
	{
		this.cam		= transform.parent.GetComponent<Camera>();
		// Reading .mesh gives this renderer its own instance, so the colors don't change the
		// shared mesh asset.
		this.mesh		= GetComponent<MeshFilter>().mesh;
		this.render		= GetComponent<MeshRenderer>();
		
		render.material = new Material("Shader \"BackgroundPlaneShader\" {SubShader {    Pass {\t\t\tColorMaterial AmbientAndDiffuse     }}}");
		
		setMeshColors();
	}
	
	void Start()
	{
		transform.localPosition		= new Vector3(0, 0, z);
		transform.localRotation		= Quaternion.identity;
	}
	
	void LateUpdate()
	{
		// This is three times the orthographic half-height: with size 5 on a 1920×1080 screen,
		// height is 15 and width is about 26.7.
		float height = cam.orthographicSize * 3;
		float width = height * Screen.width / Screen.height;
		
		transform.localScale = new Vector3(width, height, 0.1f);
	}
	
	void setMeshColors()
	{
		// The array must have one color per vertex in the mesh's own vertex order, so this expects
		// a four-vertex quad.
		mesh.colors = new Color[] { colorBottomLeft, colorTopRight, colorBottomRight, colorTopLeft };
	}
}
