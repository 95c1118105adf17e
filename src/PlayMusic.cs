/*
 * Waits one second after start, then fades in clipMain through the AudioManager singleton.
 */
using UnityEngine;
using System.Collections;

public class PlayMusic : MonoBehaviour 
{
	public AudioClip clipMain;
	
	void Start ()
	{
		StartCoroutine(CRPlayMusic());		
	}
	
	IEnumerator CRPlayMusic()
	{
		yield return new WaitForSeconds(1f);

		Singleton<AudioManager>.Instance.FadeInMusic(clipMain);				
	}
}
