using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DialogManager : Singleton<DialogManager>
{
	class Teller
	{
		public CanvasDialog bubble;
		public CCLife life;
	}

	public float messageSeconds = 2.5f;
	public bool isPaused;
	public bool isBlockTouchRoadWhileDialog;

	DialogContainer container;
	Dictionary<int, Teller> tellers = new Dictionary<int, Teller>();
	Coroutine corDialog;

	public void Dialog(int seqNo)
	{
		corDialog = StopStartCoroutine(corDialog, CRDialog(seqNo));
	}

	public void DialogWithDelay(int seqNo, float delay = 1f)
	{
		StartCoroutine(CRDialogWithDelay(seqNo, delay));
	}

	// dream levels: sequence 10000 + stage * 100 + level, when the data has one
	public void DialogV2()
	{
		int seqNo = 10000 + SceneManager.currentStage * 100 + SceneManager.currentLevel;
		if (FindSeq(seqNo) != null)
			DialogWithDelay(seqNo);
	}

	public void ResetDialog()
	{
		StopAllCoroutines();
		corDialog = null;
		foreach (Teller teller in tellers.Values)
		{
			if (teller.bubble != null)
				teller.bubble.Close();
		}
		ResetTellers();
		isBlockTouchRoadWhileDialog = false;
	}

	public void ResetTellers()
	{
		tellers.Clear();
	}

	public string GetMessage(int seqNo)
	{
		DialogSeq seq = FindSeq(seqNo);
		return seq == null ? string.Empty : seq.messages[0].text;
	}

	DialogSeq FindSeq(int seqNo)
	{
		if (container == null)
		{
			TextAsset text = Resources.Load("Data/Dialogs", typeof(TextAsset)) as TextAsset;
			container = DialogContainer.LoadFromText(text.text);
		}

		foreach (DialogSeq seq in container.seqs)
		{
			if (seq.no == seqNo)
				return seq;
		}
		return null;
	}

	// Player: the player character; the others: the active object named after the teller type
	Teller GetTeller(int type)
	{
		Teller teller;
		if (tellers.TryGetValue(type, out teller))
			return teller;

		teller = new Teller();
		GameObject go = (type == (int)DialogSeqMessage.TellerType.Player)
			? PlayerManager.Instance.player
			: GameObject.Find(((DialogSeqMessage.TellerType)type).ToString());
		if (go != null)
		{
			teller.bubble = go.GetComponentInChildren<CanvasDialog>();
			teller.life = go.GetComponent<CCLife>();
			tellers[type] = teller;
		}
		return teller;
	}

	// scaled time that does not run while paused
	IEnumerator CRWait(float seconds)
	{
		while (seconds > 0)
		{
			if (!isPaused)
				seconds -= Time.deltaTime;
			yield return null;
		}
	}

	IEnumerator CRDialogWithDelay(int seqNo, float delay)
	{
		yield return CRWait(delay);
		Dialog(seqNo);
	}

	IEnumerator CRDialog(int seqNo)
	{
		DialogSeq seq = FindSeq(seqNo);
		if (seq == null)
		{
			Common.LogErr("Dialog {0} not found", seqNo);
		}
		else
		{
			List<CCLife> talkers = new List<CCLife>();
			foreach (DialogSeqMessage msg in seq.messages)
			{
				Teller teller = GetTeller(msg.teller);
				Common.Log("Dialog {0} {1}: {2}", seqNo, (DialogSeqMessage.TellerType)msg.teller, msg.text);

				if (teller.life != null && !talkers.Contains(teller.life))
				{
					talkers.Add(teller.life);
					teller.life.StartTalking();
				}
				if (teller.bubble != null)
					teller.bubble.Dialog(msg.text);

				yield return CRWait(messageSeconds);

				if (teller.bubble != null)
					teller.bubble.Close();
			}

			foreach (CCLife life in talkers)
				life.StopTalking();
		}
		isBlockTouchRoadWhileDialog = false;
	}
}
