/*
 * Combines like CombineMeshes but only uses renderers that are enabled, so calling it again after
 * a combine skips the sources it already hid. RemoveCombinedMesh deletes the generated children by
 * their fixed name; the hidden source renderers stay hidden.
 */
using UnityEngine;
using System.Collections.Generic;

public class CombineMeshes2 : CombineMeshes
{
	public override void Combine()
	{
		Matrix4x4 myTransform = transform.worldToLocalMatrix;
		Dictionary<Material, List<CombineInstance>> combines = new Dictionary<Material, List<CombineInstance>>();
		
		MeshRenderer[] renderers = GetComponentsInChildren<MeshRenderer>();

		foreach (MeshRenderer renderer in renderers)
		{
			// Disabled renderers add no material, so no empty combined object is made for them.
			if (renderer.enabled)
			{
				foreach (Material material in renderer.sharedMaterials)
				{
					if (material != null && combines.ContainsKey(material) == false)
						combines.Add(material, new List<CombineInstance>());
				}
			}
		}

		MeshFilter[] filters = GetComponentsInChildren<MeshFilter>();
		foreach (MeshFilter filter in filters)
		{
			if (filter.sharedMesh == null)
				continue;
			// Mirrors the check above, so only meshes from visible renderers enter the lists.
			if (filter.GetComponent<Renderer>().enabled == false)
				continue;

			CombineInstance ci = new CombineInstance();
			ci.mesh = filter.sharedMesh;
			ci.transform = myTransform * filter.transform.localToWorldMatrix;
			
			combines[filter.GetComponent<Renderer>().sharedMaterial].Add(ci);
			// Hiding the source means a later Combine call will skip this mesh.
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
			filter.mesh.CombineMeshes(combines[curMat].ToArray(), true, true);

			MeshRenderer curRenderer = go.AddComponent<MeshRenderer>();
			curRenderer.material = curMat;
		}
	}
	
	/// <summary>
	/// Matches children by the combinedMesh name, so any child given that name by other code is
	/// also destroyed.
	/// </summary>
	public void RemoveCombinedMesh()
	{
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform child = transform.GetChild(i);
			if (child.name == combinedMesh)
			{
				// Destroy takes effect at the end of the frame, so childCount and the indices stay
				// stable during the loop.
				Destroy(child.gameObject);
			}
		}
	}
}
