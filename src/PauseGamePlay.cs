/*
 * Clears the shared LevelManager play flag while enabled and sets it back on disable.
 */
using UnityEngine;

public class PauseGamePlay : MonoBehaviour 
{
	void OnEnable()
	{
		LevelManager.isGamePlaying = false;
	}
	
	void OnDisable()
	{
		LevelManager.isGamePlaying = true;
	}
}
