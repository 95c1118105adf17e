/*
 * Shows a recording button that, while a recording is running, alternates between white and red
 * every half second of real time. It is hidden on enable and shown at once when isAlwaysShown is
 * true and recording is supported. Otherwise Show(secs) displays it for secs seconds. The button's
 * enabled flag doubles as the visible state that LateUpdate checks.
 */
using UnityEngine;
using UnityEngine.UI;

//when Everyplay recording, blink recording button among Red, White
public class ButtonRecordBlinking : MonoBehaviour
{
	public bool isAlwaysShown = true;
	
	private int i;
	private const float updateInterval = 0.5f;	
	private Button btn;
	private Image image;
	
	private double lastInterval;
    private double showTime;
	private int duration;

	void Awake()
	{
		btn = GetComponent<Button>();
		image = GetComponent<Image>();
	}
	
	void OnEnable()
	{
		Hide();
		if (isAlwaysShown && Everyplay.IsRecordingSupported())
		{
			Show(0);
		}
	}
	
	void LateUpdate()
	{
		if(btn.enabled)
		{			
			double timeNow = Time.realtimeSinceStartup;
			double timeDiff = timeNow - lastInterval;
			// realtimeSinceStartup keeps the blink timing unaffected by Time.timeScale.
			if(timeDiff > updateInterval)
			{
				lastInterval = Time.realtimeSinceStartup;
				if(Everyplay.IsRecording())
				{
					Blink();
				}
				else
				{
					image.color = Color.white;
				}
			}
			
			// For example, Show(5) with isAlwaysShown false hides the button once more than 5
			// seconds have passed since Show.
			if(!isAlwaysShown && duration < (Time.realtimeSinceStartup - showTime))
			{
				Hide();
			}
		}		
	}
	
	public void Show(int secs)
	{
		if (!Everyplay.IsRecordingSupported())
		{
			Common.Log("Everyplay is not supported");
			return;
		}
		
		i = 0;
		lastInterval = Time.realtimeSinceStartup;
        showTime = lastInterval;
		btn.enabled = true;
		duration = secs;
	}
	
	private void Hide()
	{ 
		btn.enabled = false;
		image.color = Color.clear;
	}

	private void Blink()
	{
		// After Show resets i to 0, the first blink is white, then red, white and so on.
		if((++i) % 2 == 0)
		{
			image.color = Color.red;
		}
		else
		{
			image.color = Color.white;
		}
	}
}
