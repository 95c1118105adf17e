/*
 * Rewrites this object's Text each time it is enabled with the current stage and level, adding a
 * Quit? line outside dream mode.
 */
using UnityEngine;
using UnityEngine.UI;

public class StageInfo : MonoBehaviour 
{
	void OnEnable()
	{
		if(Singleton<SceneManager>.Instance.IsDream)
		{
			GetComponent<Text>().text = string.Format("Stage {0} - {1}", SceneManager.currentStage, SceneManager.currentLevel);
		}
		else
		{
			GetComponent<Text>().text = string.Format("Stage {0} - {1}\r\nQuit?", SceneManager.currentStage, SceneManager.currentLevel);
		}
		
	}
}
