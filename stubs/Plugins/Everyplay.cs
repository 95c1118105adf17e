// Stand-in for the Everyplay SDK (game video recording and sharing): recording and the face camera are
// supported and the camera permission is granted at once; showing, sharing and playback only log.
using UnityEngine;

public static class Everyplay
{
	public delegate void RecordingStartedDelegate();
	public delegate void RecordingStoppedDelegate();
	public delegate void ReadyForRecordingDelegate(bool enabled);
	public delegate void FaceCamRecordingPermissionDelegate(bool granted);

	public static event RecordingStartedDelegate RecordingStarted;
	public static event RecordingStoppedDelegate RecordingStopped;
	/// <summary>
	/// Nothing in this stub raises ReadyForRecording, while the Everyplay SDK raises it once
	/// recording becomes available on the device.
	/// </summary>
	public static event ReadyForRecordingDelegate ReadyForRecording;
	public static event FaceCamRecordingPermissionDelegate FaceCamRecordingPermission;

	static bool recording, faceCamSession;

	public static bool IsRecordingSupported() => true;
	public static bool IsRecording() => recording;
	public static void StartRecording() { recording = true; Debug.Log("Everyplay: recording started"); RecordingStarted?.Invoke(); }
	public static void StopRecording() { recording = false; Debug.Log("Everyplay: recording stopped"); RecordingStopped?.Invoke(); }

	public static bool FaceCamIsVideoRecordingSupported() => true;
	public static void FaceCamRequestRecordingPermission() { Debug.Log("Everyplay: face camera permission granted"); FaceCamRecordingPermission?.Invoke(true); }
	public static bool FaceCamIsSessionRunning() => faceCamSession;
	public static void FaceCamStartSession() { faceCamSession = true; Debug.Log("Everyplay: face camera session started"); }
	public static void FaceCamStopSession() { faceCamSession = false; Debug.Log("Everyplay: face camera session stopped"); }

	public static void Show() => Debug.Log("Everyplay: show");
	public static void PlayLastRecording() => Debug.Log("Everyplay: play last recording");
	public static void ShowSharingModal() => Debug.Log("Everyplay: sharing modal");
	public static void SetMetadata(string key, object val) => Debug.Log("Everyplay: metadata " + key + "=" + val);
}
