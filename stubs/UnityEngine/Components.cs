// Stand-in for the Unity engine's AudioSource, Animator, Light and LensFlare: nothing is heard or shown, state is kept;
// a one-shot sound is one log line.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public bool playOnAwake { get; set; } = true;
		public bool bypassReverbZones { get; set; }
		public float dopplerLevel { get; set; } = 1;
		public bool loop { get; set; }
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1;
		// Clip lengths are unknown here: a source plays until Stop.
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = clip != null;
		public void Stop() => isPlaying = false;
		public void PlayOneShot(AudioClip clip, float volumeScale) => Debug.Log("AudioSource.PlayOneShot: " + clip?.name);
	}

	public class Animator : Behaviour
	{
		// readonly: a copy made by Instantiate starts with no parameters set (as Unity's).
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		public float speed { get; set; } = 1;
		internal string state;
		public void SetInteger(string name, int value) => parameters[name] = value;
		public void SetBool(string name, bool value) => parameters[name] = value;
		public void SetTrigger(string name) => parameters[name] = true;
		public void Play(string stateName) => state = stateName;
		public int GetInteger(string name) => parameters.TryGetValue(name, out object v) && v is int i ? i : 0;
	}

	public class Light : Behaviour
	{
		public float intensity { get; set; } = 1;
	}

	public class LensFlare : Behaviour
	{
		public float brightness { get; set; } = 1;
		public Flare flare { get; set; }
	}
}
