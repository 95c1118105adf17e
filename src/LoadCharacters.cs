/*
 * Builds a store preview row of characters. On Start it takes three prefab arrays from
 * PlayerManager, finds the name and buy Text objects under panelCharacters, and makes sure
 * character info is loaded. It then instantiates every prefab in one line under self. SetFocus
 * restores the previously focused model and enlarges and animates the named one, filling in its
 * name and price, and Update spins whichever model is focused.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
 
public class LoadCharacters : HJ
{
    /// <summary>
    /// X spacing: with two gold and one low-price prefab, the models sit at x = 0, 5 and 10.
    /// </summary>
    private const float WITDH_X = 5;
	public RectTransform panelCharacters;
	private Text txtName;
	private Text txtBuy;

	private GameObject[] charactersGold;
	private GameObject[] charactersLowPrice;
	private GameObject[] charactersHighPrice;

	public GameObject objFocus;
	public CharacterInfo infoFocus;
	
	/// <summary>
	/// Zero means nothing has been maximized yet, and Minimize uses that as its guard.
	/// </summary>
	private Vector3 oldScale = Vector3.zero;
	private Quaternion oldRotation = Quaternion.identity;
	/// <summary>
	/// Holds every instance in gold, low-price, high-price order, and SetFocus searches it by name.
	/// </summary>
	private List<GameObject> chTotal = new List<GameObject> ();
 
	void Start ()
	{
		charactersGold = PlayerManager.Instance.charactersGold;
		charactersHighPrice = PlayerManager.Instance.charactersHighPrice;
		charactersLowPrice = PlayerManager.Instance.charactersLowPrice;

		for (int i = 0; i < panelCharacters.childCount; i++) 
		{
			GameObject ch = panelCharacters.GetChild (i).gameObject;

			// Only direct children of the panel are matched, by their exact names.
			if (ch.name == "characterName") 
			{
				txtName = ch.GetComponent<Text> ();
			}
			else if (ch.name == "BtnBuy") 
			{
				txtBuy = ch.GetComponentInChildren<Text> ();
			}
		}

		// Info must be loaded before LoadMeshes, because SetProperties looks up each character's
		// info.
		if (PlayerManager.Instance.chContainer == null)
		{
			PlayerManager.Instance.LoadCharacterInfo ();
		}
		
		LoadMeshes ();
	}

	void Update () 
	{
		if (objFocus != null) 
		{
			// Turns 100 degrees per second about the vertical axis through the model's own
			// position.
			objFocus.transform.RotateAround(objFocus.transform.position, Vector3.up, Time.deltaTime * 100);
		}
	}
	
	/// <summary>
	/// Sets the layer on the object and its direct children only, not on deeper descendants.
	/// </summary>
	void SetLayerStoreCharacters(LayerMask mask, GameObject obj)
	{
		obj.layer = mask;
		for (int i = 0; i < obj.transform.childCount; i++) 
		{
			Transform childT = obj.transform.GetChild(i);
			childT.gameObject.layer = mask;
		}
	}

	void SetProperties(GameObject obj)
	{
		// Parenting under self is what lets RemoveMeshes find these models later.
		obj.transform.parent = self;

		// A kinematic body with no gravity plus a trigger box gives the model a collider without
		// any physical response.
		Rigidbody rb = obj.AddComponent<Rigidbody> ();
		rb.useGravity = false;
		rb.isKinematic = true;

		BoxCollider bc = obj.AddComponent<BoxCollider> ();
		bc.isTrigger = true;

		// The animator stays frozen until Maximize sets its speed to 1.
		obj.GetComponent<Animator> ().speed = 0;
		CharacterInfo info = PlayerManager.Instance.GetCharacterInfo (obj.name);

		// Owned characters get their material from Materials/Characters/<key>.
		if (Singleton<IAPManager>.Instance.IsCharacterInInventory(info.key))
		{
			string sChMatPath = string.Format("Materials/Characters/{0}", info.key);
			obj.GetComponentInChildren<Renderer>().material = Resources.Load (sChMatPath, typeof(Material)) as Material;
		}
	}

	void RemoveMeshes()
	{
		for (int i = 0; i < self.childCount; i++) 
		{
			Transform childT = self.GetChild (i) ;
			// Destroy is deferred to the end of the frame, so childCount stays stable while this
			// loop runs.
			Destroy (childT.gameObject);
		}
	}

	void LoadMeshes()
	{
		// Clearing first keeps SetFocus from matching instances that are about to be destroyed.
		chTotal.Clear ();
		RemoveMeshes ();

		LayerMask mask = LayerMask.NameToLayer ("StoreCharacters");
		Quaternion rotQuat = Quaternion.AngleAxis (-180f, Vector3.up);

		float xPosition = 0;
		GameObject objCharacter = null;

		for (int i = 0; i < charactersGold.Length; i++) 
		{
			Vector3 position = new Vector3(xPosition, -40f, 0);
			objCharacter = Instantiate (charactersGold [i], 
			                            position, 
			                            rotQuat) as GameObject;
			SetLayerStoreCharacters(mask, objCharacter);
			xPosition += WITDH_X;
			// Replaces the "(Clone)" name with the prefab name, so GetCharacterInfo and SetFocus
			// can match it.
			objCharacter.name = charactersGold[i].name;
			SetProperties(objCharacter);
			chTotal.Add(objCharacter);
		}

		for (int i = 0; i < charactersLowPrice.Length; i++) 
		{
			Vector3 position = new Vector3(xPosition, -40f, 0);

			objCharacter = Instantiate (charactersLowPrice [i], 
			                            position, 
			                            rotQuat) as GameObject;
			SetLayerStoreCharacters(mask, objCharacter);
			xPosition += WITDH_X;
			objCharacter.name = charactersLowPrice[i].name;
			SetProperties(objCharacter);
			chTotal.Add(objCharacter);
		}

		for (int i = 0; i < charactersHighPrice.Length; i++) 
		{
			Vector3 position = new Vector3(xPosition, -40f, 0);

			objCharacter = Instantiate (charactersHighPrice [i], 
			                            position, 
			                            rotQuat) as GameObject;
			SetLayerStoreCharacters(mask, objCharacter);
			xPosition += WITDH_X;
			objCharacter.name = charactersHighPrice [i].name;
			SetProperties(objCharacter);
			chTotal.Add(objCharacter);
		}
	}

	public void SetFocus(string name)
	{
		GameObject objTemp = null;

		foreach (GameObject gameObject in chTotal) 
		{
			if (gameObject.name == name)
			{
				objTemp = gameObject;
				break;
			}
		}

		// Runs before the lookup, so even an unknown name unfocuses the current model once any
		// model has been maximized.
		Minimize (objFocus);
		if (objTemp == null) 
		{
			Common.Log("isDone is false {0}", name);
			return;
		} 

		Maximize (objTemp);
	}

	void Minimize(GameObject pObj)
	{
		if (oldScale != Vector3.zero && pObj != null) 
		{
			objFocus = null;
			pObj.transform.localScale = oldScale;
			pObj.transform.rotation = oldRotation;
			
			Animator ani = pObj.GetComponent<Animator>();
			ani.SetInteger ("state", 0);
			ani.speed = 0;
		}
	}

	void Maximize(GameObject pObj)
	{
		// Records the transform to restore on the next Minimize; focusing the same name again
		// restores it first, so the saved scale stays the original.
		oldScale = pObj.transform.localScale;
		oldRotation = pObj.transform.rotation;

		CharacterInfo info = PlayerManager.Instance.GetCharacterInfo (pObj.name);

		txtName.text = info.desc;

		string sCharPrice = string.Empty;

		// The price is fetched every time but shown only when the character is not owned.
		sCharPrice = Singleton<IAPManager>.Instance.CharackterMarketPrice(info.key);
		
		if (Singleton<IAPManager>.Instance.IsCharacterInInventory(info.key))
		{
			Purchased ();
		}		
		else 		
		{
			txtBuy.text = sCharPrice;
		}

		objFocus = pObj;
		// Sets an absolute scale of 2, not a multiple of the old scale.
		objFocus.transform.localScale = new Vector3 (2f, 2f, 2f);

		Animator ani = objFocus.GetComponent<Animator>();
		ani.SetInteger ("state", 0);
		ani.speed = 1;
	}

	public void Purchased()
	{
		txtBuy.text = "Play";
	}
}
