/*
 * Drives a recording panel built on the Everyplay video-recording plugin. Public button handlers
 * forward to Everyplay calls, and the plugin's events, attached in Start and detached in
 * OnDestroy, swap the panel's sprites and show or hide its buttons. SetPanelEveryplay sets the
 * starting layout from what the device supports. The recording-started and recording-stopped
 * events then keep the record, share and face-cam buttons in step. The face-cam permission state
 * sits in static fields, so every instance shares it.
 */
using UnityEngine;
using UnityEngine.UI;

public class EveryplayManager : Singleton<EveryplayManager>
{
	/// <summary>
	/// Set when a tap asks for face-cam permission, so the permission callback knows to start a
	/// session once the answer is yes; cleared once a session is seen running.
	/// </summary>
	static bool startFaceCamWhenPermissionGranted;
	static bool faceCamPermissionGranted = false;

	public RectTransform shareVideoButton;
	public RectTransform openEveryplayButton;
	public RectTransform startRecordingButton;
	public RectTransform faceCamToggleButton;

	Sprite spriteFace;
	Sprite spriteFaceNot;
	Sprite spriteRecord;
	Sprite spriteStopRecord;

	protected EveryplayManager() {} // guarantee this will be always a singleton only - can't use the constructor!

	void Start()
	{
		// Resources.Load returns null for a missing path, which would leave the button image with
		// no sprite.
		spriteFace = Resources.Load("Images/icFaceCamera", typeof(Sprite)) as Sprite;
		spriteFaceNot = Resources.Load("Images/icFaceCameraNot", typeof(Sprite)) as Sprite;
		spriteRecord = Resources.Load("Images/icRecord", typeof(Sprite)) as Sprite;
		spriteStopRecord = Resources.Load("Images/icStopRecording", typeof(Sprite)) as Sprite;

		// Handlers are attached only after the sprites are loaded, because each state handler
		// assigns one of them.
		AddEvents();
	}

	void OnDestroy()
	{
		RemoveEvents();
	}

	public void RecordToggle()
	{
		if( Everyplay.IsRecording() )
		{
			StopRecording();
		}
		else
		{
			StartRecording();
		}
	}

	public void StartRecording()
	{
		Everyplay.StartRecording();
	}

	public void StopRecording()
	{
		Everyplay.StopRecording();
	}

	public void FaceCamToggle()
	{
		// Without permission a tap only requests it, and the flag below asks
		// OnFaceCamRecordingPermission to start the session when the answer arrives.
		if( faceCamPermissionGranted )
		{
			if( Everyplay.FaceCamIsSessionRunning() )
			{
				Everyplay.FaceCamStopSession();
				// The icon tracks the session: spriteFaceNot while a session runs, spriteFace
				// otherwise.
				faceCamToggleButton.GetComponentInChildren<Image>().sprite = spriteFace;
			}
			else
			{
				Everyplay.FaceCamStartSession();
				faceCamToggleButton.GetComponentInChildren<Image>().sprite = spriteFaceNot;
			}
		}
		else
		{
			Everyplay.FaceCamRequestRecordingPermission();
			faceCamToggleButton.GetComponentInChildren<Image>().sprite = spriteFace;
			startFaceCamWhenPermissionGranted = true;
		}
	}
	
	public void OpenEveryplay()
	{
		Everyplay.Show();
	}

	public void EditVideo()
	{
		Everyplay.PlayLastRecording();
	}

	void SetMetadata ()
	{
		// Called when recording stops, so the video carries the stage, level, coin count and move
		// total at that moment.
		Everyplay.SetMetadata("stage", SceneManager.currentStage);
		Everyplay.SetMetadata("level", SceneManager.currentLevel);
		Everyplay.SetMetadata("coin", Singleton<IAPManager>.Instance.GetUserCoins());
		Everyplay.SetMetadata("move", RoadManager.Instance.totalMovements);
	}
	
	public void ShareVideo()
	{
		Everyplay.ShowSharingModal();
	}

	#region Events

	void AddEvents()
	{
		Everyplay.RecordingStarted += OnRecordingStarted;
		Everyplay.RecordingStopped += OnRecordingStopped;
		Everyplay.ReadyForRecording += OnReadyForRecording;
		Everyplay.FaceCamRecordingPermission += OnFaceCamRecordingPermission;		
	}
  
	void RemoveEvents()
	{	
		// Mirrors AddEvents so the static Everyplay events stop holding handlers that point at
		// this object.
		Everyplay.RecordingStarted -= OnRecordingStarted;
		Everyplay.RecordingStopped -= OnRecordingStopped;
		Everyplay.ReadyForRecording -= OnReadyForRecording;
		Everyplay.FaceCamRecordingPermission -= OnFaceCamRecordingPermission;
	}

	#endregion
	
	void SetStateRecording()
	{
		startRecordingButton.GetComponentInChildren<Image>().sprite = spriteStopRecord;
		startRecordingButton.GetComponentInChildren<Image>().color = Color.red;
		// Sharing and face-cam toggling are hidden for as long as a recording runs.
		shareVideoButton.gameObject.SetActive(false);
		faceCamToggleButton.gameObject.SetActive (false);
	}

	void SetStateNotRecording()
	{
		startRecordingButton.GetComponentInChildren<Image>().sprite = spriteRecord;
		startRecordingButton.GetComponentInChildren<Image>().color = Color.white;
		shareVideoButton.gameObject.SetActive(true);
		// The face-cam button comes back only if permission was granted earlier, so after a
		// refusal it stays hidden.
		if( faceCamPermissionGranted )
		{
			faceCamToggleButton.gameObject.SetActive (true);
		}
	}

	public void SetPanelEveryplay()
	{
		if( Everyplay.IsRecordingSupported() )
		{
			startRecordingButton.gameObject.SetActive(true);
			shareVideoButton.gameObject.SetActive(true);
			if( Everyplay.IsRecording () )
			{
				SetStateRecording();
			}
			else
			{
				SetStateNotRecording();
			}
		}
		else {

			startRecordingButton.gameObject.SetActive(false);
			shareVideoButton.gameObject.SetActive(false);
		}
		
		// This check runs last and is separate from recording support, so it overrides whatever
		// face-cam visibility SetStateRecording or SetStateNotRecording chose.
		if (Everyplay.FaceCamIsVideoRecordingSupported())
		{
			faceCamToggleButton.gameObject.SetActive(true);
		}
		else
		{
			faceCamToggleButton.gameObject.SetActive(false);
		}
	}
	
	#region EveryplayDelegates

	public void OnRecordingStarted()
	{
		SetStateRecording();
	}
			
	public void OnRecordingStopped()
	{
		SetMetadata();
		SetStateNotRecording();
	}
		
	public void OnReadyForRecording(bool enabled)
	{
		// The plugin reports whether recording can start, and the record button is shown only
		// while it can.
		startRecordingButton.gameObject.SetActive(enabled);
	}
	
	public void OnFaceCamRecordingPermission(bool granted)
	{
		faceCamPermissionGranted = granted;
		// A refusal clears the pending start. For example, a pending flag of true with granted
		// false gives false, so a later grant does not start a session unasked.
		startFaceCamWhenPermissionGranted &= granted;
		
		if (startFaceCamWhenPermissionGranted)
		{
			Everyplay.FaceCamStartSession();
			faceCamToggleButton.GetComponentInChildren<Image>().sprite = spriteFaceNot;
			
			// If the session did not start, the flag stays set and a later permission callback
			// tries again.
			if (Everyplay.FaceCamIsSessionRunning())
			{
				startFaceCamWhenPermissionGranted = false;
			}
		}
	}
	#endregion
} // class
