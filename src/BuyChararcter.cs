/*
 * Buys or equips the character that the LoadCharacters component on the same object has in focus.
 * An owned character is saved as the current player at once and the caller's callback runs.
 * Otherwise IAPManager starts a purchase, and the store's purchase event later swaps in the
 * character's material and notifies LoadCharacters. objBuying and infoObj carry the selection from
 * the buy call to that event.
 */
using UnityEngine;
using Soomla.Store;

public class BuyChararcter : HJ
{
	public delegate void MyFunc();
	public GameObject player;
	private LoadCharacters scrLoadCharacter;
	private GameObject objBuying;
	private CharacterInfo infoObj;
	
	void Start() 
	{
		scrLoadCharacter = GetComponent<LoadCharacters>();
		StoreEvents.OnItemPurchased += onCharacterItemPurchased;
	}

    void OnDestroy() 
	{
        StoreEvents.OnItemPurchased -= onCharacterItemPurchased;
    }
	
	public void BuyThisCharacter(MyFunc f)
	{
		// With no focused character, the player gets a message and nothing else happens.
		objBuying = scrLoadCharacter.objFocus;
		
		if(objBuying == null)
		{
			Singleton<MsgBox>.Instance.Show("!", Singleton<MultiLangManager>.Instance.GetTextWithTag("chooseAgain"));
			return;
		}
		
		infoObj = PlayerManager.Instance.GetCharacterInfo(objBuying.name);
				
		if(Singleton<IAPManager>.Instance.IsCharacterInInventory(infoObj.key))
		{
			ChangePlayer();
			f();
		}
		else
		{			
			// The purchase finishes later in onCharacterItemPurchased, so the callback f is not
			// run on this path.
			Singleton<IAPManager>.Instance.BuyCharacter(infoObj.key);
		}
	}
	
	void ChangePlayer()
	{
		PlayerPrefs.SetString("CurrentPlayerName", infoObj.key);		
		PlayerManager.Instance.isPlayerChanged = true;
	}
	
	void Purchased()
	{
		Common.Log("BuyCharacter Purchased {0},{1}", infoObj.key, objBuying.name);
		
		// The material is loaded from Resources under Materials/Characters, named by the character
		// key.
		string strPath = string.Format("Materials/Characters/{0}", infoObj.key);
		objBuying.GetComponentInChildren<Renderer>().material = Resources.Load(strPath, typeof(Material)) as Material;
		infoObj = null;
		objBuying = null;
		scrLoadCharacter.Purchased();
	}
	
	public void onCharacterItemPurchased(PurchasableVirtualItem pvi, string payload)  
	{
	    // Matches both coin-priced IDs such as "boy2" and market IDs such as "wm_girlarmy", but
	    // not coin packs or "wmfree_noads".
	    if(pvi.ItemId.Contains("boy") || pvi.ItemId.Contains("girl"))
	    {
			Purchased();
	    }
	}	
}
