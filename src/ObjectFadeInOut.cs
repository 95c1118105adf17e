/*
 * Fades a renderer's material alpha in or out with coroutines. It only changes alpha on a colour
 * cached from the material at Awake, so the RGB values stay as they were. The renderer is enabled
 * before a fade starts and disabled when a fade-out ends. The isFading flag, set by FadeIn and
 * FadeOut and cleared at the end of each fade, is what FadeInOut polls to chain the two fades.
 */
using UnityEngine;
using System.Collections;

public class ObjectFadeInOut : HJ {
	bool isFading = false;
	/// <summary>
	/// Alpha changes by Time.deltaTime × speed per step, so with 2 a full fade takes about half a
	/// second of accumulated time.
	/// </summary>
	float speed = 2;
	
	Coroutine corFadeIn = null;
	Coroutine corFadeOut = null;
	Coroutine corFadeInOut = null;
	Color myColor;
	protected override void UserAwake()
	{
		base.UserAwake();
		myColor = self.GetComponent<Renderer>().material.color;
	}
	
	public void FadeOutWithoutAnimation() {
		self.GetComponent<Renderer>().enabled = true;
		myColor.a = 0;
		self.GetComponent<Renderer>().material.color = myColor;
		isFading = false;
		
		self.GetComponent<Renderer>().enabled = false;
	}
	
	public void FadeInOut() {
		if( isFading ) return;
		
		// FadeInOut ignores requests while any fade is running.
		corFadeInOut = StopStartCoroutine(corFadeInOut, CRFadeInOut() );
	}
	
	IEnumerator CRFadeInOut() {
		FadeIn();
		// FadeIn has just set isFading, and CRFadeIn clears it when done, so this loop waits for
		// the fade-in to finish before fading out.
		while( isFading ) { yield return null; }  
		FadeOut();
	}
	
	public void FadeIn()  {
		isFading = true;
		self.GetComponent<Renderer>().enabled = true;
		StopCoroutine2(corFadeOut);
		corFadeIn = StopStartCoroutine(corFadeIn, CRFadeIn());
	}
	
	IEnumerator CRFadeIn() {
		float progress = 0;
		
		myColor.a = progress;
		while (progress < 1)
		{
			progress += Time.deltaTime * speed;
			myColor.a = progress;
			self.GetComponent<Renderer>().material.color = myColor;
			yield return new WaitForFixedUpdate();
		}
		// The loop overshoots (for example 0.96 + 0.06 = 1.02), so alpha is set to exactly 1 at
		// the end.
		myColor.a = 1;
		self.GetComponent<Renderer>().material.color = myColor;
		isFading = false;
	}
	
	public void FadeOut()  {
		isFading = true;
		self.GetComponent<Renderer>().enabled = true;
		StopCoroutine2(corFadeIn);
		corFadeOut = StopStartCoroutine(corFadeOut, CRFadeOut());
	}
	
	IEnumerator CRFadeOut() {
		float progress = 1;
		
		myColor.a = progress;
		
		while (progress > 0)
		{
			progress -= Time.deltaTime * speed;
			myColor.a = progress;
			self.GetComponent<Renderer>().material.color = myColor;
			yield return new WaitForFixedUpdate();
		}
		
		myColor.a = 0;
		self.GetComponent<Renderer>().material.color = myColor;
		isFading = false;
		self.GetComponent<Renderer>().enabled = false;
	}
}
