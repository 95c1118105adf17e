/*
 * Shows the splash panel once per run, guarded by the static SceneManager.SplashShown; later loads
 * deactivate it at once. The child image, panel and text fade in over fadeInDuration. The child
 * image and text then fade out in a quarter of fadeOutDuration (1 → 0.25 s) while the panel takes
 * the full time. The logo stays hidden until the panel is turned off.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SplashScreen : HJ
{
	RectTransform panelSplash;
	Image panelImage;
	public Image childImage;
	public Text txt;
	public Transform logo;

	public float fadeInDuration = 3;
	public float fadeOutDuration = 1;

	void Start()
	{
		// The cast needs this object to be a UI RectTransform; any other transform throws here.
		panelSplash = (RectTransform)self;
		if(  !SceneManager.SplashShown ) {
			panelImage = panelSplash.GetComponent<Image>();
			if( !PlayerPrefs.HasKey("AppExecutionFirstTime") ) {
				PlayerPrefs.SetString("AppExecutionFirstTime", System.DateTime.Now.ToString());
			}
			StartCoroutine( CRSplash() );
			SceneManager.SplashShown = true;
		}
		else {
			panelSplash.gameObject.SetActive(false);
		}
	}
	
	IEnumerator CRSplash()
	{


		logo.gameObject.SetActive(false);

		childImage.CrossFadeAlpha(1, fadeInDuration, true);
		panelImage.CrossFadeAlpha(1, fadeInDuration, true);
		txt.CrossFadeAlpha(1, fadeInDuration, true);

		yield return new WaitForSeconds( fadeInDuration );

		childImage.CrossFadeAlpha(0, fadeOutDuration/4, true);
		panelImage.CrossFadeAlpha(0, fadeOutDuration, true);
		txt.CrossFadeAlpha(0, fadeOutDuration/4, true);
		yield return new WaitForSeconds( fadeOutDuration );
		
		panelSplash.gameObject.SetActive(false);
		logo.gameObject.SetActive(true);
	}
}
