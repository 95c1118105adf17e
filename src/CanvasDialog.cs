/*
 * Shows a dialog box by closing and reopening its Animator's Open state, then filling in the text
 * once the opening has had time to play. A new Dialog call replaces any sequence still running
 * through the stored coroutine handle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class CanvasDialog : HJ 
{
	Animator ani;
	Text text;
	Coroutine corStart;
	
	protected override void UserAwake()
	{
		base.UserAwake();
		
		ani = gameObject.GetComponent<Animator>();
		text = gameObject.GetComponentInChildren<Text>();
	}

	/// <summary>
	/// Clearing the text and holding Open false for a frame ensures the box reopens empty, even if
	/// it was already open.
	/// </summary>
	IEnumerator CRStartDialog(string text)
	{
		SetText(string.Empty);
		
		ani.SetBool("Open", false);
		yield return new WaitForEndOfFrame();
		
		ani.SetBool("Open", true);
		yield return new WaitForSeconds(0.5f);
		
		SetText(text);
	}
	
	public void Dialog(string text)
	{
		corStart = StopStartCoroutine(corStart, CRStartDialog(text));
	}
		
	public void SetText(string txt)
	{
		text.text = txt;
	}
	
	public void Close()
	{
		// The Animator is not driven while the object is inactive in the hierarchy.
		if (gameObject.activeInHierarchy)
			ani.SetBool("Open", false);
	}
}
