/*
 * Starts a sound on its own object at Awake using the inspector fields: it registers the channel
 * sourceName with AudioManager and plays clipName there.
 */
using UnityEngine;

public class AudioLoop : MonoBehaviour
{
	public float volume = 1;
	public bool loop = true;
	public float pitch = 1;
	public bool playOnAwake = false;
	public int minDistance = 1;
	public int maxDistance = 500;
	public int priority = 128;
	public AudioRolloffMode rolloffMode = AudioRolloffMode.Linear;

	public string sourceName;
	public string clipName;

	
	public bool ignoreListenerPause = false;
	
	
	void Awake()
	{
		SingletonBehaviour<AudioManager>.instance.AddAudioSource(this.gameObject, this.sourceName);

		// playOnAwake only sets the source's flag; playback begins here either way.
		SingletonBehaviour<AudioManager>.instance.Play(this.gameObject, this.sourceName, this.clipName, volume, loop, pitch,
			playOnAwake, this.minDistance, this.maxDistance, this.priority, this.rolloffMode, this.ignoreListenerPause);
	}
}
