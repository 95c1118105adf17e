/*
 * Road piece built from child nodes. On its first reset it gathers its Node children, decides
 * whether to merge meshes, loads normal and pressed materials and paints the nodes. Each ResetCC
 * also resets eligible children and the MoveRoad component, clears external links and puts the
 * road on the Ignore Raycast layer until FadeIn. Pressed, Hide, FadeIn and FadeOut then work
 * either on the combined meshes or on the separate node renderers, as isCombined chooses. The road
 * registers with RoadManager while enabled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Road : HJCC 
{
	public int id = 0;

	public GameObject endNode1;
	public GameObject endNode2;
	public GameObject endNode3;

	public bool IsStatic = false;
	public List<GameObject> externalLinkedRoads = new List<GameObject>();

	public List<GameObject> nodes = new List<GameObject>();

	CombineMeshes2 scCombMeshes;

	List<GameObject> listMeshes = new List<GameObject>();

	Material matSel;
	Material matNor;

	/// <summary>
	/// Guards InitOnce so node collection and mesh combining happen once per instance.
	/// </summary>
	bool initOnce = false;

	public bool isCombined = true; //flag when create own road combining scripts

	protected void InitOnce() 
	{
		if(initOnce) return;

		initOnce = true;

		//get standing nodes and entering points
		int childCount = self.childCount;
		for(int i=0; i<childCount; i++)
		{
			Transform trans = self.GetChild(i);
			
			if(trans.CompareTag("Node"))
			{
				nodes.Add(trans.gameObject);
			}
			else if(trans.CompareTag("Goal"))
			{
				// A goal, pad, item or respawn child keeps the road uncombined, so node renderers
				// stay separate.
				isCombined = false;
			}
			else if(trans.name == "pad")
			{
				isCombined = false;
			}
			else if(trans.CompareTag("Item"))
			{
				isCombined = false;
			}
			else if(trans.CompareTag("Respawn"))
			{
				isCombined = false;
			}
		}

		// Combine has to run before the scan below, which collects children named Combined mesh
		// into listMeshes.
		if(isCombined == true)
		{
			scCombMeshes = GetComponent<CombineMeshes2>();

			if(scCombMeshes)
				scCombMeshes.Combine();
		}

		// Static roads get their own normal material; the pressed material is shared by both
		// kinds.
		matSel = Resources.Load("Materials/NodePressed", typeof(Material)) as Material;
		
		if(IsStatic)
			matNor = Resources.Load("Materials/NodeStatic", typeof(Material)) as Material;
		else
			matNor = Resources.Load("Materials/Node", typeof(Material)) as Material;

		for(int i=0; i<self.childCount; i++)
		{
			Transform eachRoad = self.GetChild(i);

			if(eachRoad.name.CompareTo("Combined mesh") == 0)
			{
				listMeshes.Add(self.GetChild(i).gameObject);
			}
		}

		SetNormalMaterials();
	}

	public override void ResetCC()
	{
		base.ResetCC();

		InitOnce();

		externalLinkedRoads.Clear();

		// Roads start out ignored by raycasts; FadeIn moves them back to Default.
		IgnoreRaycast(true);

		for(int i=0; i<self.childCount; i++)
		{
			Transform child = self.GetChild(i);

			// Player and People children are skipped; every other child with an HJCC is reset
			// along with the road.
			if(child.CompareTag("Player") || child.CompareTag("People")) continue;

			HJCC ccChild = child.GetComponent<HJCC>();

			if(ccChild != null)
			{
				ccChild.ResetCC();
			}
		}

		// Expects a MoveRoad component on the same object.
		GetComponent<MoveRoad>().Reset();
	}
	
	void ApplyRoadsColor()
	{
		// Grey for static roads, a fixed hex colour otherwise, written into matNor.
		Color colorNode = Color.clear;
		if(IsStatic)
			colorNode = Color.gray;
		else
			colorNode = Common.HexToColor("CCCC99");
		
		matNor.SetColor("_Color", colorNode);
	}
	
	void SetNormalMaterials()
	{
		if(isCombined == true)
		{
			for(int i=0; i<listMeshes.Count; i++)
			{
				GameObject mesh = listMeshes[i];

				mesh.GetComponent<Renderer>().material = matNor;
			}
		}
		else
		{
			for(int i=0; i<nodes.Count; i++)
			{
				GameObject node = nodes[i];
				node.GetComponent<Renderer>().material = matNor;
			}
		}
	}

	public void IgnoreRaycast(bool isIgnore)
	{
		// NameToLayer gives a layer index that is stored in the LayerMask and converted back on
		// assignment; only the road and its Node and Goal children move, other children keep their
		// layer.
		LayerMask layerMask;

		if(isIgnore)
		{
			layerMask = LayerMask.NameToLayer("Ignore Raycast");
		}
		else
		{
			layerMask = LayerMask.NameToLayer("Default");
		}

		//make road
		gameObject.layer = layerMask;

		int childCount = self.childCount;
		for(int i=0; i<childCount; i++)
		{
			Transform trans = self.GetChild(i);
			
			if(trans.CompareTag("Node"))
			{
				trans.gameObject.layer = layerMask;
			}
			else if(trans.CompareTag("Goal"))
			{
				trans.gameObject.layer = layerMask;
			}
		}
	}
	
	void OnEnable()
	{
		// Registers with RoadManager under 0 when enabled; OnDisable unregisters only if the
		// manager still exists.
		RoadManager.Instance.AddInitObject(0, gameObject);
	}

	void OnDisable()
	{
		if(RoadManager.Instance)
			RoadManager.Instance.RemoveInitObject(gameObject);
	}

	public void Pressed(bool isPressed)
	{
		// Static roads never show the pressed material.
		if(IsStatic)
			return;

		if(isCombined == true)
		{
			foreach(GameObject mesh in listMeshes)
			{
				if(isPressed)
				{
					mesh.GetComponent<Renderer>().material = matSel;
				}
				else
				{
					mesh.GetComponent<Renderer>().material = matNor;
				}
			}
		}
		else
		{
			foreach(GameObject node in nodes)
			{
				if(isPressed)
				{
					node.GetComponent<Renderer>().material = matSel;
				}
				else
				{
					node.GetComponent<Renderer>().material = matNor;
				}
			}
		}
	}

	public void Hide()
	{
		IgnoreRaycast(true);

		// Combined meshes get alpha 0 as well as a disabled renderer, so a later FadeIn ramps up
		// from fully transparent.
		if(isCombined == true)
		{
			foreach(GameObject mesh in listMeshes)
			{
				Color color = mesh.GetComponent<Renderer>().material.color;
				color.a = 0;
				mesh.GetComponent<Renderer>().material.color = color;
				
				mesh.GetComponent<Renderer>().enabled = false;
			}
		}
		else
		{
			for(int i=0; i<self.childCount; i++)
			{
				GameObject child = self.GetChild(i).gameObject;
				// a player or walker standing on the road has its renderers further down
				Renderer rend = child.GetComponent<Renderer>();
				if(rend != null)
				{
					rend.enabled = false;
				}
			}
		}
	}

	public void FadeIn()
	{
		StartCoroutine(CRFadeIn());        
	}

	IEnumerator CRFadeIn()
	{
		// Alpha moves 0.05 per fixed step, so from 0 a mesh needs 20 steps to reach 1; meshes fade
		// one after another, not together.
		float speed = 0.05f;

		IgnoreRaycast(false);
		
		if(isCombined == true)
		{
			foreach(GameObject mesh in listMeshes)
			{
				mesh.GetComponent<Renderer>().enabled = true;
				
				// The colour is copied once and the copy's alpha increments, while the loop tests
				// the material's own alpha.
				Color color = mesh.GetComponent<Renderer>().material.color;
				
				while(mesh.GetComponent<Renderer>().material.color.a < 1)
				{
					color.a += speed;
					mesh.GetComponent<Renderer>().material.color = color;
					
					yield return new WaitForFixedUpdate();
				}
			}
		}
		else
		{
			// Uncombined roads just switch on each direct child's renderer, with no gradual fade.
			for(int i=0; i<self.childCount; i++)
			{
				GameObject child = self.GetChild(i).gameObject;
				child.GetComponent<Renderer>().enabled = true;
			}
			
			yield return new WaitForFixedUpdate();
		}
	}

	public void FadeOut()
	{
		StartCoroutine(CRFadeOut());        
	}
	
	IEnumerator CRFadeOut()
	{
		float speed = 0.05f;

		IgnoreRaycast(true);
		
		if(isCombined == true)
		{
			foreach(GameObject mesh in listMeshes)
			{
				Color color = mesh.GetComponent<Renderer>().material.color;
				
				// Mirror of the fade in: from alpha 1 each mesh takes 20 fixed steps down before
				// its renderer is switched off.
				while(mesh.GetComponent<Renderer>().material.color.a > 0)
				{
					color.a -= speed;
					mesh.GetComponent<Renderer>().material.color = color;
					
					yield return new WaitForFixedUpdate();
				}
				
				mesh.GetComponent<Renderer>().enabled = false;
			}
		}
		else
		{
			for(int i=0; i<self.childCount; i++)
			{
				GameObject child = self.GetChild(i).gameObject;
				child.GetComponent<Renderer>().enabled = false;
			}
			
			yield return new WaitForFixedUpdate();
		}
	}
	
}
