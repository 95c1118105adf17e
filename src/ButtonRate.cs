/*
 * Offers a store-rating button that opens the store page and, the first time, grants 10 coins and
 * shows a reward message.
 */
using UnityEngine;

public class ButtonRate : HJButton
{
	void OnEnable()
	{
		if(PlayerPrefs.GetInt("RateDone") == 1)
		{
			gameObject.SetActive(false);
		}
		else 
		{
			gameObject.SetActive(true);
		}
	}
	
	public override void OnClicked()
	{
		Rate();
	}
	
	private void Rate()
	{
		string url = string.Empty;
		url = "market://details?id=com.zalmenix.wm";
		Application.OpenURL(url);
		
		// Setting RateDone to 1 limits the reward to once, and OnEnable hides the button from then
		// on.
		if(PlayerPrefs.GetInt("RateDone") == 0)
		{
			PlayerPrefs.SetInt("RateDone", 1);
			Singleton<IAPManager>.Instance.GetCurrency(10);
						
			Singleton<MsgBox>.Instance.Show(Singleton<MultiLangManager>.Instance.GetTextWithTag("rewardedTitle"), 
				Singleton<MultiLangManager>.Instance.GetTextWithTag("getCoinsWhenRate"));
		}
	}
}
