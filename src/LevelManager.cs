/*
 * Runs the life cycle of one level: Start gathers every object tagged "Level" and Play activates
 * the one for SceneManager.currentLevel, resets dialogs, camera, audio and coins, and unpauses
 * time. MissionCompleted stores a completion timestamp under a stage key, banks the coins, saves
 * replay counts, updates social data and shows the completed panel. MissionFailed may show an ad,
 * then either pauses on the failed-move panel or fades in the failed panel. Replay and GoNext lead
 * back into Play, with Replay possibly charging coins. Audio clips, failedCount, levelObjs and
 * isGamePlaying are static, so they are shared across instances.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Linq;
using System.Collections;
using Random = UnityEngine.Random;

public class LevelManager : Singleton<LevelManager> {

	/// <summary>
	/// Seconds in one day (24 × 60 × 60); IsStageExpired treats a completion older than this as
	/// expired.
	/// </summary>
	private const int EXPIRRED_TOTAL_SECS = 86400;

	public int replayCounts = 0;
	/// <summary>
	/// Static, so the ad interval keeps counting across replays and across instances; only ShowAds
	/// without mustShow increments it.
	/// </summary>
	static int failedCount = 0;
	static AudioClip clipCompleted;
	static AudioClip clipFailed;
	static AudioClip clipButton;

	/// <summary>
	/// Play sets this true, and CRFailedFade sets it false once the failed panel is mostly opaque.
	/// </summary>
	public static bool isGamePlaying = true;

	/// <summary>
	/// Sorted by name as strings, and Play indexes it with level − 1, so level N must be the Nth
	/// name in that order.
	/// </summary>
	static GameObject[] levelObjs;
	public Transform panelMissionCompleted;
	public Transform panelMissionFailed;
	public Transform panelGameFine;
	public Transform panelFailedMove;
	public Transform panelTouchesGuide;
	public Transform panelNotEnoughCoins;
	Camera2TouchMovement scCamMove;
	public GameObject rocketLauncher;
	/// <summary>
	/// Kept so Play can stop a fade still running from a failed attempt, and so MissionFailed can
	/// restart it.
	/// </summary>
	Coroutine corFailedFade = null;
	Environment scEnvironment;

	protected LevelManager() { }

	protected override void UserAwake ()
	{
		base.UserAwake ();

		if (clipButton == null) {
			clipButton = Resources.Load("Sounds/auButton", typeof(AudioClip)) as AudioClip;
		}
		if (clipCompleted == null) {
			clipCompleted = Resources.Load("Sounds/auCompleted", typeof(AudioClip)) as AudioClip;
		}
		if (clipFailed == null) {
			clipFailed = Resources.Load("Sounds/auFailed", typeof(AudioClip)) as AudioClip;
		}

		var goTemp = GameObject.Find ("Environment");
		if (goTemp != null) {
			scEnvironment = goTemp.GetComponent<Environment> ();
		}

		// Camera.main must carry Camera2TouchMovement, because Play calls ResetCamera on it.
		scCamMove = Camera.main.gameObject.GetComponent<Camera2TouchMovement> ();
	}

	void Start () {
		// Must be filled before Play, which indexes this array.
		levelObjs = GameObject.FindGameObjectsWithTag("Level").OrderBy(go => go.name).ToArray();
		Play (SceneManager.currentLevel);
	}

	IEnumerator CRInit () {
		yield return new WaitForSeconds (0.5f);
		Play (SceneManager.currentLevel);
	}

	public void Pause (bool enable) {
		// A timeScale of 0 also stalls every WaitForSeconds coroutine here until Pause(false)
		// runs.
		Time.timeScale = (enable) ? 0f : 1f;
	}

	/// <summary>
	/// Dialog reset and level activation come before ResetLevel, so the dialogs it starts run on a
	/// clean state.
	/// </summary>
	void Play (int pLevel) {
		RoadManager.Instance.ResetTotalMovements ();
		DialogManager.Instance.ResetDialog ();
		DisableAllLevels ();
		// Level 3 activates levelObjs[2]; currentLevel must be between 1 and levelObjs.Length.
		levelObjs[pLevel-1].SetActive (true);
		ResetLevel (pLevel);
		// Unpauses before CRPlayDelayed starts, so its 0.5 s wait is not frozen.
		Pause (false);
		isGamePlaying = true;

		// Without this, a fade from the previous failure could finish after the restart and set
		// isGamePlaying to false.
		StopCoroutine2 (corFailedFade);
		scCamMove.ResetCamera ();
		Singleton<AudioManager>.Instance.PlayBG ();
		StartCoroutine (CRPlayDelayed ());

		rocketLauncher.GetComponent<RocketLauncher> ().Restart (0);
	}

	IEnumerator CRPlayDelayed () {
		yield return new WaitForSeconds (0.5f);
		Singleton<IAPManager>.Instance.ResetCoin();

		// Change Environment from Sunny to Rain or Snow
		if (scEnvironment != null) {
			scEnvironment.Change ();
		}
	}

	/// <summary>
	/// A takeCoins of 0 replays for free. With takeCoins 10 and a balance of 7, a forced ad plays
	/// and the not-enough-coins panel opens. With a balance of 12, 10 coins are taken, replayCounts
	/// rises by one and the level restarts.
	/// </summary>
	public void Replay (int takeCoins=0) {
		Singleton<AudioManager>.Instance.StopWalkingSound ();
		Singleton<AudioManager>.Instance.StopSound ();
		Singleton<AudioManager>.Instance.PlaySound(clipButton);

		// Both panels close first; the short-of-coins branch reopens the failed panel.
		panelMissionCompleted.gameObject.SetActive(false);
		panelMissionFailed.gameObject.SetActive(false);

		if (takeCoins == 0) {
			Play (SceneManager.currentLevel);
		} else {
			if (Singleton<IAPManager>.Instance.GetUserCoins () < takeCoins) {
				// Not enough coins display purchase pannel
				ShowAds (true);
				panelMissionFailed.gameObject.SetActive (true);
				if (!panelNotEnoughCoins.gameObject.activeSelf) {
					panelNotEnoughCoins.gameObject.SetActive (true);
				}
			} else {
				Singleton<IAPManager>.Instance.TakeCurrency (takeCoins);
				++replayCounts;
				Play (SceneManager.currentLevel);
			}
		}
	}

	void DisableAllLevels () {
		if (levelObjs != null) {
			for (int i = 0; i < levelObjs.Length; i++) {
				if (levelObjs[i]) {
					levelObjs[i].SetActive (false);
				}
			}
		}
	}

	public void GotoMain () {
		Singleton<AudioManager>.Instance.PlaySound(clipButton);
		Singleton<SceneManager>.Instance.GotoMain ();
		Pause (false);
	}

	public void GoNext () {
		Singleton<AudioManager>.Instance.PlaySound (clipButton);
		panelMissionCompleted.gameObject.SetActive(false);
		panelMissionFailed.gameObject.SetActive(false);
		if (Singleton<SceneManager>.Instance.AllLevelsClear ()) {
			Common.Log ("All clear!!");
		} else {
			ShowAds(true);

			// Moves currentLevel on by one before Play, so the next level must exist in levelObjs.
			SceneManager.currentLevel = ++SceneManager.currentLevel;
			Play (SceneManager.currentLevel);
		}
	}

	/// <summary>
	/// Adds the replays not yet saved to the stored total and writes PlayerPrefs to disk.
	/// </summary>
	void OnDestroy () {
		SaveReplayCounts ();
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// Nothing is shown once ads are removed. mustShow always shows a video. Otherwise a video
	/// plays on every INTERVAL-th call, so with an INTERVAL of 3 that is calls 3, 6 and 9.
	/// </summary>
	void ShowAds (bool mustShow=false) {
		if (Singleton<IAPManager>.Instance.isAdsRemoved) {
			return;
		}

		if (mustShow) {
			Singleton<ADManager>.Instance.ShowVideo();
		} else if (++failedCount % ADManager.INTERVAL == 0) {
			Singleton<ADManager>.Instance.ShowVideo();
		}
	}

	/// <summary>
	/// Dream stage 2, level 5 gives "D2-5"; the same level outside dream mode gives "R2-5".
	/// </summary>
	public string GetKeyStage () {
		var key = string.Format("{0}{1}-{2}",
			Singleton<SceneManager>.Instance.IsDream ? "D" : "R",
			SceneManager.currentStage,
			SceneManager.currentLevel);

		return key;
	}

	/// <summary>
	/// No stored value counts as expired. Otherwise the timestamp that MissionCompleted wrote is
	/// parsed, and it has expired once more than 86400 seconds have passed.
	/// </summary>
	public bool IsStageExpired (string keyStage) {
		var elem = PlayerPrefs.GetString (keyStage);
		if (elem == string.Empty) {
			return true;
		} else {
			var dateOfSeconds = Convert.ToDateTime (elem);
			if ((DateTime.Now - dateOfSeconds).TotalSeconds > EXPIRRED_TOTAL_SECS) {
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Zeroing after adding keeps MissionCompleted followed by OnDestroy from counting the same
	/// replays twice.
	/// </summary>
	public void SaveReplayCounts () {
		var tmp = replayCounts;
		tmp += PlayerPrefs.GetInt ("TotalReplayCounts");
		PlayerPrefs.SetInt ("TotalReplayCounts", tmp);
		replayCounts = 0;
	}

	/// <summary>
	/// The timestamp is stored under the current stage key before the coins are banked; time is
	/// paused only after the sounds are switched.
	/// </summary>
	public void MissionCompleted () {
		DialogManager.Instance.isPaused = true;

		var keyStage = GetKeyStage ();
		var now = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
		PlayerPrefs.SetString (keyStage, now);

		// Update Coin
		Soomla.Store.StoreInventory.GiveItem ("currency_cc", Singleton<IAPManager>.Instance.GetCoin ());
		// Reset right after banking, so coins gathered in this level are granted only once.
		Singleton<IAPManager>.Instance.ResetCoin ();
		// End Update Coin

		/* Save Replay Counts */
		SaveReplayCounts ();
		/* End Save Replay Counts */

		/* Social */
		Singleton<SocialManager>.Instance.StageAchievementDone ();
		Singleton<SocialManager>.Instance.UpdateTopLevelLeaderboard ();
		Singleton<SocialManager>.Instance.UpdateARCPMLeaderboardInStages ();
		/*End Social */

		/* Lock */
		LevelLockManager.Completed (SceneManager.currentStage, SceneManager.currentLevel);
		/* End Lock */

		Singleton<AudioManager>.Instance.StopAllSounds ();
		Singleton<AudioManager>.Instance.PlaySound (clipCompleted);
		Pause (true);
		panelMissionCompleted.gameObject.SetActive (true);

		// When every level is clear, the label changes and the next button is hidden. Otherwise
		// level 4 reads "Stage 4 Clear!" and the button is shown again.
		if (Singleton<SceneManager>.Instance.AllLevelsClear ()) {
			// Name & Button setting
			Transform trTemp;
			for (int i = 0; i < panelMissionCompleted.childCount; i++) {
				trTemp = panelMissionCompleted.GetChild (i);
				if (trTemp.name == "Text") {
					trTemp.GetComponent<Text> ().text = "All Stages Clear!";
				} else if (trTemp.name == "BtnGoNext") {
					trTemp.gameObject.SetActive (false);
				}
			}
		} else {
			// Name & Button setting
			Transform trTemp;
			for (int i = 0; i < panelMissionCompleted.childCount; i++) {
				trTemp = panelMissionCompleted.GetChild (i);
				if (trTemp.name == "Text") {
					trTemp.GetComponent<Text> ().text = string.Format("Stage {0} Clear!", SceneManager.currentLevel);
				} else if (trTemp.name == "BtnGoNext") {
					trTemp.gameObject.SetActive (true);
				}
			}
		}
	}

	/// <summary>
	/// Returns early while the failed panel is up, so repeated calls show no more ads and play no
	/// more sounds. isCountFailed chooses the failed-move panel with a pause, instead of the fading
	/// failed panel.
	/// </summary>
	public void MissionFailed (bool isCountFailed=false) {
		if (panelMissionFailed.gameObject.activeSelf) {
			return;
		}

		ShowAds ();

		DialogManager.Instance.isPaused = true;
		Singleton<AudioManager>.Instance.StopMusic ();
		Singleton<AudioManager>.Instance.StopWalkingSound ();
		PlayerManager.Instance.scPlayer.SetPlayerState (CCLife.StatePlayer.Idle);
		if (isCountFailed) {
			panelFailedMove.gameObject.SetActive (true);
			Pause (true);
		} else {
			Singleton<AudioManager>.Instance.PlaySound (clipFailed);

			// The failure sound still plays, but no fade starts over a completed panel.
			if (panelMissionCompleted.gameObject.activeSelf) {
				return;
			}
			corFailedFade = StopStartCoroutine (corFailedFade, CRFailedFade (panelMissionFailed));
		}
	}

	/// <summary>
	/// Alpha rises 0.01 per frame from 0 until it reaches 0.8, which takes about 80 frames. It
	/// counts frames, not scaled time.
	/// </summary>
	IEnumerator CRFailedFade (Transform panel) {
		var img = panel.GetComponent<Image> ();
		img.color = img.color.SetAlpha (0f);
		panel.gameObject.SetActive (true);

		float temp = 0f;
		while (img.color.a < 0.8f) {
			temp += 0.01f;
			img.color = img.color.SetAlpha (temp);
			yield return null;
		}

		isGamePlaying = false;

		yield return new WaitForSeconds (1f);
	}

	public void GameEnd () {
		StartCoroutine (CRGameEnd ());
	}

	/// <summary>
	/// Shows the panel at once; after 3 scaled seconds it plays the failure clip and pauses time.
	/// </summary>
	IEnumerator CRGameEnd () {
		DialogManager.Instance.isPaused = true;
		Singleton<AudioManager>.Instance.StopAllSounds ();
		panelGameFine.gameObject.SetActive (true);
		yield return new WaitForSeconds (3f);
		Singleton<AudioManager>.Instance.PlaySound(clipFailed);
		Pause (true);
	}

	/// <summary>
	/// Each child tagged "Boundary" gets FadeOutWithoutAnimation; children without that method are
	/// skipped silently.
	/// </summary>
	void ResetBoundaries () {
		// Disable boundaries
		var goBoundaries = GameObject.Find ("Boundaries");
		if (goBoundaries == null) {
			return;
		}

		for (int i = 0; i < goBoundaries.transform.childCount; i++) {
			var tr = goBoundaries.transform.GetChild (i);
			if (tr.CompareTag ("Boundary")) {
				tr.SendMessage ("FadeOutWithoutAnimation", SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	/// <summary>
	/// Dream mode takes its own path; story stages 1 to 4 go to the chapter resets, and any other
	/// stage only logs an error.
	/// </summary>
	void ResetLevel (int pLevel) {
		RoadManager.Instance.InitObjectsInLevel ();
		DialogManager.Instance.isPaused = false;
		
		if (Singleton<SceneManager>.Instance.IsDream) {
			ResetDream (pLevel);
		} else {
			ResetBoundaries ();
			switch (SceneManager.currentStage) {
			case 1:
				ResetChapter1 (pLevel);
				break;
			case 2:
				ResetChapter2 (pLevel);
				break;
			case 3:
				ResetChapter3 (pLevel);
				break;
			case 4:
				ResetChapter4 (pLevel);
				break;
			default:
				Common.LogErr ("Out of index : chapter");
				break;
			}
		}
	}

	/// <summary>
	/// Only stage 1 shows the touch guides, for levels 1 and 2; DialogV2 runs for every dream
	/// level.
	/// </summary>
	void ResetDream (int pLevel) {
		if (SceneManager.currentStage == 1) {
			switch (pLevel) {
			case 1:
				StartCoroutine (CRRotationGuide ());
				break;
			case 2:
				StartCoroutine (CRZoomGuide ());
				break;
			}
		}
		DialogManager.Instance.DialogV2 ();
	}

	/// <summary>
	/// Levels with no case here start no dialog.
	/// </summary>
	void ResetChapter1 (int pLevel) {
		switch (pLevel) {
		case 1:
			DialogManager.Instance.DialogWithDelay (1041);
			break;
		case 2:
			break;
		}
	}

	/// <summary>
	/// Some levels set isBlockTouchRoadWhileDialog before their dialog starts.
	/// </summary>
	void ResetChapter2 (int pLevel) {
		switch (pLevel) {
		case 1:
			DialogManager.Instance.DialogWithDelay (2001);
			break;
		case 3:
			DialogManager.Instance.isBlockTouchRoadWhileDialog = true;
			DialogManager.Instance.DialogWithDelay (2021);
			break;
		case 5:
			DialogManager.Instance.isBlockTouchRoadWhileDialog = true;
			DialogManager.Instance.DialogWithDelay (2061);
			break;
		case 6:
			DialogManager.Instance.DialogWithDelay (2081);
			break;
		}
	}

	void ResetChapter3 (int pLevel) {
		switch (pLevel) {
		case 3:
			DialogManager.Instance.DialogWithDelay (3021, 160);
			break;
		case 5:
			DialogManager.Instance.isBlockTouchRoadWhileDialog = true;
			DialogManager.Instance.DialogWithDelay (3041);
			break;
		}
	}

	void ResetChapter4 (int pLevel) {
		switch (pLevel) {
		case 1:
			DialogManager.Instance.DialogWithDelay (4001);
			break;
		case 3:
			DialogManager.Instance.DialogWithDelay (4021);
			break;
		case 4:
			DialogManager.Instance.isBlockTouchRoadWhileDialog = true;
			DialogManager.Instance.DialogWithDelay (4041);
			break;
		}
	}

	/// <summary>
	/// The 4 s wait uses scaled time, so it stalls while the game is paused.
	/// </summary>
	IEnumerator CRRotationGuide () {
		yield return new WaitForSeconds (4f);
		panelTouchesGuide.GetComponent<PanelTouchesGuide> ().ShowRotationGuide ();
	}

	IEnumerator CRZoomGuide () {
		yield return new WaitForSeconds (4f);
		panelTouchesGuide.GetComponent<PanelTouchesGuide> ().ShowZoomGuide ();
	}
}
