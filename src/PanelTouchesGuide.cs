/*
 * Shows the rotation or zoom guide object for showSeconds and then hides it again.
 */
using UnityEngine;
using System.Collections;

public class PanelTouchesGuide : MonoBehaviour
{
	public GameObject rotationGuide;
	public GameObject zoomGuide;
	public float showSeconds = 3f;

	public void ShowRotationGuide()
	{
		StartCoroutine(CRShow(rotationGuide));
	}

	public void ShowZoomGuide()
	{
		StartCoroutine(CRShow(zoomGuide));
	}

	IEnumerator CRShow(GameObject guide)
	{
		guide.SetActive(true);
		// Two overlapping shows of one guide each run their own timer, and the first to end hides
		// the guide early.
		yield return new WaitForSeconds(showSeconds);
		guide.SetActive(false);
	}
}
