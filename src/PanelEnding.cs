/*
 * Plays the closing sequence: on enable it picks one of two endings, fades in a panel and an
 * ending picture, shows timed dialog messages with sound and rising music, and finally reveals
 * back and share buttons. The ending number is stored in PlayerPrefs the first time, and only then
 * are the hours since first launch saved and posted to a leaderboard. Later enables replay the
 * same ending without posting again.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;

public class PanelEnding : HJ {
	public AudioClip auDialog, auEnding;

	private Sprite sprite;
	private Image imgEnding, imgPanel;
	private Text text;
	private Button btnBack, btnShare;
	private Coroutine corFade;

	protected override void UserAwake () {
		base.UserAwake ();

		imgPanel = GetComponent<Image> ();

		// Children are matched by exact name; BtnBack and BtnShare must exist, as they are used
		// right after.
		for (int i = 0; i < self.childCount; i++) {
			Transform child = self.GetChild(i);
			if (child.name == "Text")
				text = child.GetComponent<Text>();
			else if (child.name == "Image") 
				imgEnding = child.GetComponent<Image>();
			else if (child.name == "BtnBack")
				btnBack = child.GetComponent<Button>();
			else if (child.name == "BtnShare")
				btnShare = child.GetComponent<Button>();
		}

		btnBack.gameObject.SetActive (false);
		btnShare.gameObject.SetActive (false);
	}

	/// <summary>
	/// Any number other than 1 or 2 only logs an error and keeps the previous sprite.
	/// </summary>
	public void SetEnding(int i) {
		if (i == 1) {
			sprite = Resources.Load ("Images/endingSceneBaby", typeof(Sprite)) as Sprite;
		} else if (i == 2) {
			sprite = Resources.Load ("Images/endingSceneInjured", typeof(Sprite)) as Sprite;
		} else {
			Common.LogErr("out of index");
		}
	}

	void OnEnable () {
		AudioManager.Instance.FadeOutMusic ();
		btnBack.gameObject.SetActive (false);
		btnShare.gameObject.SetActive (false);

		text.color = Color.black;
		text.text = string.Empty;
		text.fontSize = 40;
		imgPanel.color = Color.white;
		imgPanel.color = Common.SetAlpha (imgPanel.color, 0);
		imgEnding.color = Color.white;
		imgEnding.color = Common.SetAlpha (imgEnding.color, 0);

		// 0 means no ending chosen yet; the integer range excludes 3, so the pick is 1 or 2.
		int nSceneNo = PlayerPrefs.GetInt ("EndingSceneNo");
		if (nSceneNo == 0) {
			nSceneNo = UnityEngine.Random.Range (1, 3);
			PlayerPrefs.SetInt ("EndingSceneNo", nSceneNo);

			// completed duration
			string sTime = PlayerPrefs.GetString("AppExecutionFirstTime");
			DateTime firstExecutionTime = Convert.ToDateTime (sTime);
			DateTime currentTime = DateTime.Now;
			TimeSpan interval = currentTime - firstExecutionTime;
			// The cast drops the fraction, so 49.7 hours is stored as 49.
			int nHour = (int)interval.TotalHours;
			PlayerPrefs.SetInt("CompletedDuration", nHour);
			Common.Log ("Completed Duration {0}", nHour);

			// game service -> leaderboard -> completed duration
			SocialManager.Instance.PostLeaderboard ("YOUR_LEADERBOARD_ID", nHour);
		}

		SetEnding (nSceneNo);

		imgEnding.sprite = sprite;
		corFade = StopStartCoroutine (corFade, CRStartEnding (nSceneNo));
	}

	/// <summary>
	/// Stopping the fades too means re-enabling restarts the whole sequence from transparent.
	/// </summary>
	void OnDisable() {
		StopAllCoroutines ();
	}

	/// <summary>
	/// Messages are read from DialogManager by number from 1001. After five messages seqNo is 1006;
	/// ending 2 jumps to 2006 and shows 2006 to 2010, while ending 1 shows 1006 to 1010 in white.
	/// Text first appears 10 seconds in, and music volume climbs from 0.5 to 1.0 near the end.
	/// </summary>
	IEnumerator CRStartEnding(int endingScene) {
		int seqNo = 1001;
		float secs = 5.0f;

		StartCoroutine (CRPanelAlpha ());
		yield return new WaitForSeconds (secs * 2);

		AudioManager.Instance.PlaySound (auDialog);
		text.text = DialogManager.Instance.GetMessage (seqNo++);
		yield return new WaitForSeconds (3);

		AudioManager.Instance.PlaySound (auDialog);
		text.text = DialogManager.Instance.GetMessage (seqNo++);

		yield return new WaitForSeconds (3);
		AudioManager.Instance.PlaySound (auDialog);
		text.text = DialogManager.Instance.GetMessage (seqNo++);

		yield return new WaitForSeconds (3);
		AudioManager.Instance.PlaySound (auDialog);
		text.text = DialogManager.Instance.GetMessage (seqNo++);
		yield return new WaitForSeconds (3);

		StartCoroutine (CREndingAlpha ());

		AudioManager.Instance.PlaySound (auDialog);
		text.text = DialogManager.Instance.GetMessage (seqNo++);
		yield return new WaitForSeconds (3);
		if (endingScene == 2)
			seqNo += 1000;
		else
			text.color = Color.white;
		AudioManager.Instance.PlayMusic (auEnding, 0.5f);
		AudioManager.Instance.PlaySound (auDialog);
		text.text = DialogManager.Instance.GetMessage (seqNo++); 	
		yield return new WaitForSeconds (3);
		AudioManager.Instance.PlaySound (auDialog);
		text.text = DialogManager.Instance.GetMessage (seqNo++);
		yield return new WaitForSeconds (3);
		AudioManager.Instance.PlaySound (auDialog);
		text.text = DialogManager.Instance.GetMessage (seqNo++);
		yield return new WaitForSeconds (3);
		AudioManager.Instance.PlaySound (auDialog);
		text.text = DialogManager.Instance.GetMessage (seqNo++);
		AudioManager.Instance.SetMusicVolume (0.6f);
		yield return new WaitForSeconds (3);
		AudioManager.Instance.PlaySound (auDialog);
		text.text = DialogManager.Instance.GetMessage (seqNo++);
		AudioManager.Instance.SetMusicVolume (0.7f);

		yield return new WaitForSeconds (10);

		AudioManager.Instance.PlaySound (auDialog);
		AudioManager.Instance.SetMusicVolume (0.8f);
		text.fontSize = 70;
		text.text = "E n d";

		yield return new WaitForSeconds (3);
		AudioManager.Instance.SetMusicVolume (1.0f);
		btnBack.gameObject.SetActive (true);
		btnShare.gameObject.SetActive (true);
	}

	/// <summary>
	/// Alpha grows 0.005 per frame, so the fade takes 200 frames and its length depends on frame
	/// rate.
	/// </summary>
	IEnumerator CRPanelAlpha() {
		Color color = imgPanel.color;
		while (true) {
			yield return null;
			color.a += 0.005f;
			imgPanel.color = color;
			if (color.a >= 1.0f)
				break;
		}
	}

	/// <summary>
	/// At 0.002 per frame this fade takes 500 frames, running beside the later messages.
	/// </summary>
	IEnumerator CREndingAlpha() {
		Color color = imgEnding.color;
		while (true) {
			yield return null;
			color.a += 0.002f;
			imgEnding.color = color;
			if (color.a >= 1.0f)
				break;
		}
	}
}
