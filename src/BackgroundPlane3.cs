/*
 * Applies the same vertex-color gradient as the other background plane, placed 40 units ahead in
 * its parent camera's space. It is never rescaled, so its size comes only from the transform's own
 * scale.
 */
using UnityEngine;

public class BackgroundPlane3 : MonoBehaviour
{
	public Color colorTopLeft;
	public Color colorTopRight;
	public Color colorBottomLeft;
	public Color colorBottomRight;
	
	public float z	= 40;
	
	private Camera cam;
	private MeshRenderer render;
	private Mesh mesh;
	
	void Awake()
	{
		// The camera is taken from the direct parent, so this object must sit directly under a
		// Camera.
		this.cam		= transform.parent.GetComponent<Camera>();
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
	
	void setMeshColors()
	{
		// The corner order here must match the mesh's vertex order.
		mesh.colors = new Color[] { colorBottomLeft, colorTopRight, colorBottomRight, colorTopLeft };
	}
}
