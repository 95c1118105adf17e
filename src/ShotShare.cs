/*
 * On a button click, briefly brightens the scene's directional light and plays a shutter sound. It
 * then captures the screen at the end of a frame, writes it as a PNG under the persistent data
 * path and hands the file to the Android share chooser. Gameplay is paused through
 * LevelManager.isGamePlaying and the button image is made clear while this runs. CloseSharing
 * restores both and clears isProcessing.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.IO;
using UnityEngine.UI;

public class ShotShare : MonoBehaviour
{
    [DllImport("__Internal")]
    private static extern void share(string iosPath, string message);

    [DllImport("__Internal")]
    private static extern void shareOnlyText(string message);

    /// <summary>
    /// This default is replaced by the light's real intensity the first time the light is found.
    /// </summary>
    float intensityDefault = 0.8f;
	/// <summary>
	/// Set when the button is tapped and cleared in CloseSharing; ShotAndShare does nothing while it
	/// is true.
	/// </summary>
	bool isProcessing = false;
    Image image;

    void Awake()
    {
        btn = GetComponent<Button>();
        btn.onClick.AddListener(() => {
            ShotAndShare();
        });
        image = GetComponent<Image>();
        // The file name is fixed, so each new screenshot overwrites the previous one.
        destination = Path.Combine(Application.persistentDataPath, "WITM_ScreenShot.png");
    }

    Button btn;
    string destination = null;
    Light light2 = null;
    void ShotAndShare()
    {
		if( !isProcessing ) {
			isProcessing = true;
			LevelManager.isGamePlaying = false;
			// The button image is made fully transparent so it does not appear in the captured
			// frame.
			image.color = Color.clear;
       		StartCoroutine(CRFlash(0.1f));
		}
    }

	void CloseSharing() {
		isProcessing = false;
		image.color = Color.white;
		LevelManager.isGamePlaying = true;
	}

    IEnumerator CRFlash(float secs)
    {
        // The light is looked up by name only once and cached, and its current intensity is
        // remembered before it is raised to 8.
        if (light2 == null) {
            light2 = GameObject.Find("Directional light").GetComponent<Light>();
            intensityDefault = light2.intensity;
        }
        light2.intensity = 8;

        if( clipShutter == null ) {
			clipShutter = Resources.Load("Sounds/auCameraShutter", typeof( AudioClip )) as AudioClip;
		}
        AudioManager.Instance.PlaySound(clipShutter);
        yield return new WaitForSeconds(secs);
        // Intensity is restored before the capture coroutine starts, so the saved image shows
        // normal lighting and not the flash.
        light2.intensity = intensityDefault;
        StartCoroutine(ShareScreenshot());
    }

	AudioClip clipShutter;
    public IEnumerator ShareScreenshot()
    {
		isProcessing = true;
        // ReadPixels has to run after the frame has finished rendering, so the capture waits for
        // the end of the frame.
        yield return new WaitForEndOfFrame();
        Texture2D screenTexture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, true);
        screenTexture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        screenTexture.Apply();

        byte[] dataToSave = screenTexture.EncodeToPNG();
        Destroy(screenTexture);

        File.WriteAllBytes(destination, dataToSave);

        ShareImage();
    }

    void ShareImage()
    {
        string subjectText = string.Empty;
        // Stage 0 gets the fixed text "Ending Scene"; otherwise stage 2, level 3 gives "WITM: play
        // in Stage2-3".
        if( SceneManager.currentStage != 0 ) {
        	subjectText = string.Format("WITM: play in Stage{0}-{1}", SceneManager.currentStage, SceneManager.currentLevel);
        }else{
        	subjectText = "Ending Scene";
        }

        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
        AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + destination);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);

        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TITLE"), subjectText);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), subjectText);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
        intentObject.Call<AndroidJavaObject>("setType", "image/png");

        // UnityPlayer.currentActivity supplies the running Android activity that launches the
        // chooser for the intent.
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

        AndroidJavaObject chooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "WITM.Share my play");
        currentActivity.Call("startActivity", chooser);

		// CloseSharing runs as soon as startActivity returns; it does not wait for the user to
		// finish sharing.
		CloseSharing();
    }

    /// <summary>
    /// Builds a plain-text ACTION_SEND intent from subject, title and text, starts it, then
    /// restores the game state through CloseSharing.
    /// </summary>
    void ShareOnlyText(string subject, string title, string text)
    {
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");

        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");

        intentObject.Call("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        intentObject.Call<AndroidJavaObject>("setType", "text/plain");
        intentObject.Call("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);
        intentObject.Call("putExtra", intentClass.GetStatic<string>("EXTRA_TITLE"), title);
        intentObject.Call("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), text);

        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

        currentActivity.Call("startActivity", intentObject);

		CloseSharing();
    }
}
