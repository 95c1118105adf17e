/*
 * Lets the player pick one star object, stored in PlayerPrefs as SelectedStarNo, where 0 means
 * none chosen yet. Once a choice is saved, every other star hides itself on Start. Pressing the
 * chosen star, or any star before a choice, plays a sound and starts the spark effect. Releasing
 * it saves the choice if none exists, opens the ending panel and spins the star up before
 * resetting it.
 */
using UnityEngine;
using System.Collections;

public class ButtonStar : HJ
{
	public AudioClip auButton;
	public RectTransform panelEnding;
	public int star = 1;
	private int savedStarNo;
	private SelfRotate scSelf;
	private Coroutine corRot;
	
	void Start()
	{
		scSelf = GetComponent<SelfRotate>();
		scSelf.enabled = false;
		savedStarNo = PlayerPrefs.GetInt("SelectedStarNo");
		// Stars stay visible when nothing is chosen, and afterwards only the chosen one stays.
		if(savedStarNo != 0 && savedStarNo != star)
		{
			gameObject.SetActive(false);
		}
	}
	
	void OnBecameVisible()
	{
		if(scSelf != null)
		{
			scSelf.enabled = true;
		}
	}
	
	void OnBecameInvisible()
	{
		if(scSelf != null)
		{
			scSelf.enabled = false;
		}
	}

    void OnMouseDown()
	{
		savedStarNo = PlayerPrefs.GetInt("SelectedStarNo");
		Singleton<AudioManager>.Instance.PlaySound(auButton);
			
		if(savedStarNo == 0 || savedStarNo == star)
		{
			Singleton<FxManager>.Instance.fxSparkRising.transform.position = self.position;
			Singleton<FxManager>.Instance.fxSparkRising.SetActive(true);
		}
    }

	void OnMouseUp()
	{
		Singleton<AudioManager>.Instance.PlaySound(auButton);
		// OnMouseUp uses the savedStarNo that OnMouseDown just reread from PlayerPrefs.
		if(savedStarNo == 0) //if not chosen yet,
		{
			PlayerPrefs.SetInt("SelectedStarNo", star);
		}
		else 
		{
			if(savedStarNo != star) return;
		}
		
		panelEnding.gameObject.SetActive(true);
		corRot = StopStartCoroutine(corRot, CRSelfRotate());
	}
	
	IEnumerator CRSelfRotate()
	{
		while(true)
		{
			yield return new WaitForSeconds(0.2f);
			// Adds 30 to the speed every 0.2 s. Starting from 100, fourteen steps reach 520, and
			// the loop ends after the next wait, about 3 seconds in.
			if(scSelf.speed < 500)
			{
				scSelf.speed += 30;
			}
			else break;
		}
		
		StopSparkling();
	}
	
	private void StopSparkling()
	{
		Singleton<FxManager>.Instance.fxSparkRising.SetActive(false);
		scSelf.speed = 100;
	}
}
