/*
 * Creates three AudioSources on its own GameObject, one each for effects, looping music and
 * looping footsteps, and routes playback through them. Playback is gated by the "Music" and
 * "Sound" PlayerPrefs keys. Music changes go through fade coroutines that cancel each other; each
 * fade calls PlayMusic at a start volume and then ramps that volume once per fixed step. PlayBG
 * waits five seconds, picks a track from the SceneManager stage, level and dream flag, loads it
 * from Resources and fades it in. The static currentMusic keeps the last requested clip, and fade
 * calls made without a clip fall back to it.
 */
using UnityEngine;
using System.Collections;
 
public class AudioManager : Singleton<AudioManager>
{
	static AudioClip currentMusic = null;
	/// <summary>
	/// Static, so it is loaded from Resources at most once across instances.
	/// </summary>
	static AudioClip clipWalking;

	AudioSource auSound;
	AudioSource auMusic;
	AudioSource auWalking;

	/// <summary>
	/// The coroutine handles are kept so that StopStartCoroutine can cancel a running fade or
	/// background pick before it starts a new one.
	/// </summary>
	Coroutine corFadeIn;
	Coroutine corFadeOut;
	Coroutine corPlayBG;

	/// <summary>
	/// At 0.5 per second, a full fade between 0 and 1 takes about two seconds.
	/// </summary>
	private float fadeDelta = 0.5f; // 1초에 0.5만큼 더하거나 뺀다

	private float maxVolumeMusic = 1.0f;
	private float maxVolumeSound = 1.0f;

	//스테이지별 배경 음악
	string[] musicsChapt1 = new string[5]{
		"WMBG",
		"WMBells",
		"WMFlyChimes",
		"WMLFOStab",
		"WMSaferInside"
	};

	/// <summary>
	/// Chapters 2 and 3 use the same track list.
	/// </summary>
	string[] musicsChapt2 = new string[5]{
		"WMForest1",
		"WMForest2",
		"WMMountainNight",
		"WMStar",
		"WMWind"
	};

	string[] musicsChapt3 = new string[5]{
		"WMForest1",
		"WMForest2",
		"WMMountainNight",
		"WMStar",
		"WMWind"
	};
	
	string[] musicsChapt4 = new string[5]{
		"WMDreamSong",
		"WMMelancholy",
		"WMWierd",
		"WMThunder",
		"WMFemenine"
	};

	string[] musicsDreams = new string[10]{
		"WMBG",
		"WMBells",
		"WMFlyChimes",
		"WMLFOStab",
		"WMSaferInside",
		"WMStar",
		"WMWind",
		"WMDreamSong",
		"WMMelancholy",
		"WMWierd"
	};

	/// <summary>
	/// Dream levels without a fixed track cycle through these twelve names.
	/// </summary>
	string[] musicsAll = new string[12]{
		"WMBG",
		"WMBells",
		"WMFlyChimes",
		"WMLFOStab",
		"WMSaferInside",
		"WMStar",
		"WMWind",
		"WMDreamSong",
		"WMMelancholy",
		"WMWierd",
		"WMThunder",
		"WMFemenine"
	};
	
	protected AudioManager ()
	{
	}

	protected override void UserAwake ()
	{
		base.UserAwake ();

		// Doppler level 0 keeps pitch unaffected by movement.
		auSound = gameObject.AddComponent<AudioSource> ();
		auSound.playOnAwake = false;
		auSound.bypassReverbZones = false;
		auSound.dopplerLevel = 0.0f;

		auMusic = gameObject.AddComponent<AudioSource> ();
		auMusic.playOnAwake = false;
		auMusic.bypassReverbZones = false;
		auMusic.loop = true;
		auMusic.dopplerLevel = 0.0f;

		auWalking = gameObject.AddComponent<AudioSource> ();
		auWalking.playOnAwake = false;
		auWalking.bypassReverbZones = false;
		auWalking.loop = true;
		auWalking.dopplerLevel = 0.0f;

		if (clipWalking == null)
		{
			clipWalking = Resources.Load ("Sounds/auWalking", typeof(AudioClip)) as AudioClip;
		}
	}

	public void PlayMusic(AudioClip clip, float volume = 1.0f)
	{
		currentMusic = clip;
		// GetInt returns 0 for a missing key, so music is on by default and only a stored negative
		// value turns it off.
		bool isMusicOn = (PlayerPrefs.GetInt ("Music") >= 0) ? true : false;
		
		if (isMusicOn)
		{			
			// If the same clip is already playing, the method returns without touching the volume,
			// so a fade then ramps from the current volume.
			if (auMusic.isPlaying == true && auMusic.clip == clip)
			{
				return;
			}
			
			auMusic.Stop();
			
			auMusic.clip = clip;
			auMusic.volume = (volume > maxVolumeMusic) ? maxVolumeMusic : volume; 
			auMusic.Play();
		}
	}

	public void StopMusic()
	{
		auMusic.Stop ();
	}

	public void PlaySound(AudioClip clip, float volume = 1.0f)
	{
		bool isSoundOn = (PlayerPrefs.GetInt ("Sound") >= 0) ? true : false;
		
		if (isSoundOn)
		{			
			// A new effect is dropped, not queued, while another effect is still playing.
			if (auSound.isPlaying == true)
			{
				Common.Log("sound is playing and pass this");
				return;
			}
			
			auSound.volume = (volume > maxVolumeSound) ? maxVolumeSound : volume; 
			auSound.PlayOneShot(clip, volume);
		}
	}
	
	public void StopSound()
	{
		auSound.Stop ();
	}

	public void PlayWalkingSound(float volume = 1.0f)
	{
		bool isSoundOn = (PlayerPrefs.GetInt ("Sound") >= 0) ? true : false;
		
		if (isSoundOn)
		{			
			if (auWalking.isPlaying == true)
			{
				Common.Log("walking sound is playing and pass this");
				return;
			}

			auWalking.Stop();
			auWalking.clip = clipWalking;
			auWalking.volume = (volume > maxVolumeSound) ? maxVolumeSound : volume; 
			auWalking.Play();
		}
	}
	
	public void StopWalkingSound()
	{
		auWalking.Stop ();
	}

	public void StopAllSounds()
	{
		StopWalkingSound ();
		StopSound ();
		StopMusic ();
	}

	public void FadeInMusic(AudioClip clip = null)
	{
		if (clip == null && currentMusic == null) 
		{
			Common.Log("FadeInMusic clip , currentMusic is null");
			return;
		}

		if (clip == null)
			clip = currentMusic;

		// Stopping the opposite fade keeps two coroutines from writing auMusic.volume at once.
		StopCoroutine2 (corFadeOut);
		corFadeIn = StopStartCoroutine (corFadeIn, CRFadeInMusic (clip));
	}

	IEnumerator CRFadeInMusic(AudioClip clip)
	{
		PlayMusic (clip , 0f);

		// Each fixed step adds Time.deltaTime * 0.5; with a delta of 0.02 that is 0.01 per step,
		// or about 100 steps to reach 1.
		while (auMusic.volume < maxVolumeMusic) 
		{
			auMusic.volume += Time.deltaTime * fadeDelta;
			
			yield return new WaitForFixedUpdate();
		}

		// Snaps to the cap, because the last step can overshoot it.
		auMusic.volume = maxVolumeMusic;
	}
	
	public void FadeOutMusic(AudioClip clip = null)
	{
		if (clip == null && currentMusic == null) 
		{
			Common.Log("FadeOutMusic clip , currentMusic is null");
			return;
		}
		
		if (clip == null)
			clip = currentMusic;

		StopCoroutine2 (corFadeIn);
		corFadeOut = StopStartCoroutine (corFadeOut, CRFadeOutMusic (clip));
	}
	
	IEnumerator CRFadeOutMusic(AudioClip clip)
	{
		// This restarts a different clip at full volume; when the same clip is already playing,
		// the fade starts from its current volume.
		PlayMusic (clip , maxVolumeMusic);
		
		while (auMusic.volume > 0) 
		{
			auMusic.volume -= Time.deltaTime * fadeDelta;
			
			yield return new WaitForFixedUpdate();
		}
		
		auMusic.volume = 0;
		auMusic.Stop ();
	}

	public void PlayBG()
	{
		corPlayBG = StopStartCoroutine (corPlayBG , CRPlayMusic());
	}

	IEnumerator CRPlayMusic()
	{
		// Calling PlayBG again during this wait cancels the pending pick.
		yield return new WaitForSeconds (5f);

		string path = string.Empty;
		int index = 0;

		if (SceneManager.Instance.IsDream)
		{			
			// On dream levels 8, 21, 29, 36 and 37 of stage 2, the fixed forest and mountain
			// tracks replace the cycling list.
			if (SceneManager.currentStage == 2 && SceneManager.currentLevel == 8)
			{
				path = string.Format("Sounds/{0}", "WMForest1");
			}
			else if (SceneManager.currentStage == 2 && SceneManager.currentLevel == 21)
			{
				path = string.Format("Sounds/{0}", "WMForest2");
			}
			else if (SceneManager.currentStage == 2 && SceneManager.currentLevel == 29)
			{
				path = string.Format("Sounds/{0}", "WMMountainNight");
			}
			else if (SceneManager.currentStage == 2 && SceneManager.currentLevel == 36)
			{
				path = string.Format("Sounds/{0}", "WMForest1");
			}
			else if (SceneManager.currentStage == 2 && SceneManager.currentLevel == 37)
			{
				path = string.Format("Sounds/{0}", "WMForest2");
			}
			else 
			{
				// For example, level 14 gives (14-1) % 12 = 1, which selects "WMBells".
				index = (SceneManager.currentLevel - 1) % musicsAll.Length;
				path = string.Format("Sounds/{0}", musicsAll[index]);
			}
		}
		else 
		{
			// For example, level 7 gives 6 % 5 = 1, the second track of its chapter. A stage
			// outside 1–4 leaves path empty, so nothing plays.
			index = (SceneManager.currentLevel - 1) % 5;
			switch(SceneManager.currentStage)
			{
			case 1:
				path = string.Format("Sounds/{0}", musicsChapt1[index]);
				break;
			case 2:
				path = string.Format("Sounds/{0}", musicsChapt2[index]);
				break;
			case 3:
				path = string.Format("Sounds/{0}", musicsChapt3[index]);
				break;
			case 4:
				path = string.Format("Sounds/{0}", musicsChapt4[index]);
				break;
			}
		}

		if (path != string.Empty)
		{
			AudioClip clip = Resources.Load(path, typeof(AudioClip)) as AudioClip;
			AudioManager.Instance.FadeInMusic(clip);
		}
	}

	public void SetMusicVolume(float vol)
	{
		auMusic.volume = (vol > maxVolumeMusic) ? maxVolumeMusic : vol; 
	}

	public void SetSoundVolume(float vol)
	{
		auSound.volume = (vol > maxVolumeMusic) ? maxVolumeMusic : vol; 
	}
}
