/*
 * When clicked, hands the buy request to the BuyChararcter component on the child of
 * StoreCharacters named "Characters", which Start finds once. It passes CloseThisPanel as the
 * callback, which hides this button's parent and the store and turns the main camera back on.
 */
using UnityEngine;

public class ButtonBuyCharacter : HJButton 
{
	private GameObject Characters;
	public GameObject StoreCharacters;
	public Camera mainCam;
	
	void Start()
	{
		for (int i = 0; i < StoreCharacters.transform.childCount; i++) 
		{
			var child = StoreCharacters.transform.GetChild(i);
			if (child.name == "Characters") 
			{
				Characters = child.gameObject;
				break;
			}
		}
	}
	
	public override void OnClicked()
	{
		
		Characters.GetComponent<BuyChararcter>().BuyThisCharacter(CloseThisPanel);
	}
	
	public void CloseThisPanel()
	{
		gameObject.transform.parent.gameObject.SetActive(false);
		StoreCharacters.SetActive(false);
		mainCam.gameObject.SetActive(true);
	}
}
