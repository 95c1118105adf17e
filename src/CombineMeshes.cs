/*
 * Merges the meshes of all child renderers into one new child object per material, so each
 * material is drawn from a single mesh. Materials are collected first, then every mesh is placed
 * under its renderer's first material with a matrix into this object's local space, and its
 * renderer is hidden.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Mesh/Combine Meshes")]
public class CombineMeshes : MonoBehaviour 
{
	public const string combinedMesh = "Combined mesh";
	
	public virtual void Combine()
	{
		Matrix4x4 myTransform = transform.worldToLocalMatrix;
		Dictionary<Material, List<CombineInstance>> combines = new Dictionary<Material, List<CombineInstance>>();
		
		MeshRenderer[] renderers = GetComponentsInChildren<MeshRenderer>();

		foreach (MeshRenderer renderer in renderers)
		{
			foreach (Material material in renderer.sharedMaterials)
			{
				// Null materials are skipped and repeats are added once, so each material gets
				// exactly one list.
				if (material != null && combines.ContainsKey(material) == false)
					combines.Add(material, new List<CombineInstance>());
			}
		}

		MeshFilter[] filters = GetComponentsInChildren<MeshFilter>();
		foreach (MeshFilter filter in filters)
		{
			if (filter.sharedMesh == null)
				continue;

			CombineInstance ci = new CombineInstance();
			ci.mesh = filter.sharedMesh;
			// World-to-local times the child's local-to-world gives child-to-this space: a child 2
			// units right of this object maps its origin to local x = 2.
			ci.transform = myTransform * filter.transform.localToWorldMatrix;
			
			combines[filter.GetComponent<Renderer>().sharedMaterial].Add(ci);
			// The source renderer is hidden so the geometry is not drawn twice alongside the
			// combined copy.
			filter.GetComponent<Renderer>().enabled = false;
		}

		foreach (Material curMat in combines.Keys)
		{
			GameObject go = new GameObject(combinedMesh);
			go.transform.parent = transform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localRotation = Quaternion.identity;
			go.transform.localScale = Vector3.one;
			
			MeshFilter filter = go.AddComponent<MeshFilter>();
			// With both flags true, all instances go into a single submesh and each instance's
			// matrix is applied.
			filter.mesh.CombineMeshes(combines[curMat].ToArray(), true, true);

			MeshRenderer curRenderer = go.AddComponent<MeshRenderer>();
			curRenderer.material = curMat;
		}
	}
}
