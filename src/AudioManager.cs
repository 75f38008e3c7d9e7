/*
 * Keeps one registry of AudioSource components, keyed first by GameObject and then by channel
 * name, plus a case-insensitive table of the clips in the clip array. Callers register a channel
 * with AddAudioSource, which adds the component. They then address it by the same object and name
 * in Play, PlayWithDelay, PlayOneShot, Stop, Pause and Resume, and a call on an unregistered pair
 * changes nothing and returns false or null. A null target stands for the manager's own object in
 * every per-target method. Global pause state lives in IsPause and in AudioListener.pause, which
 * is mirrored to User.mute.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class AudioManager : SingletonBehaviour<AudioManager>
{
	public AudioClip[] clip;
	/// <summary>
	/// Pause() sets this and Resume() clears it; Mute uses it to pause sources again.
	/// </summary>
	public bool IsPause { get; set; }

	private AudioListener listener;
	private Dictionary<string, AudioClip> m_audioClip = new Dictionary<string, AudioClip>();
	private Dictionary<GameObject, Dictionary<string, AudioSource>> m_audio = new Dictionary<GameObject, Dictionary<string, AudioSource>>();
	
	protected override void Awake()
	{
		base.Awake();
		if (clip != null)
		{
			for (int i = 0; i < clip.Length; i++)
			{
				// Keys are lowercased names, so "Jump" and "jump" collide and the earlier array
				// entry wins; null entries are skipped.
				if (clip[i] != null && !m_audioClip.ContainsKey(clip[i].name.ToLower()))
					m_audioClip.Add(clip[i].name.ToLower(), clip[i]);
			}
		}

		//Mute
		Mute(SingletonBehaviour<User>.instance.mute);
	}

	public AudioClip GetAudioClip(string clipName)
	{
		// Lookup ignores case; a missing clip logs a warning and yields null, which Play and its
		// variants turn into a false return.
		clipName = clipName.ToLower();
		if (m_audioClip.ContainsKey(clipName))
			return m_audioClip[clipName];
		Debug.LogWarning("Didn't found a AudioClip named: " + clipName);
		return null;
	}

	public AudioSource AddAudioSource(GameObject target, string name)
	{
		if (target == null)
			target = gameObject;

		// A repeated target and name returns the existing source, so registering the same channel
		// twice adds no second component.
		if (m_audio.ContainsKey(target))
		{
			if (m_audio[target].ContainsKey(name))
				return m_audio[target][name];
		}
		else
		{
			m_audio.Add(target, new Dictionary<string, AudioSource>());
		}

		// Each new channel name adds a separate AudioSource component to target.
		AudioSource _source = target.AddComponent<AudioSource>();
		
		m_audio[target].Add(name, _source);
		return _source;
	}
	
	public bool Play(GameObject target, string name, string clipName, float volume = 1, bool loop = false, float pitch = 1, bool playOnAwake = false, 
		float minDistance = 1,float maxDistance = 500, int priority = 128, AudioRolloffMode rolloffMode  = AudioRolloffMode.Linear, bool ignoreListenerPause = false)
	{
		if (target == null)
			target = gameObject;

		// Returns false without touching the source when the channel is unregistered or the clip
		// is missing.
		if (m_audio.ContainsKey(target) && m_audio[target].ContainsKey(name))
		{
			AudioClip _clip = GetAudioClip(clipName);

			if (_clip == null)
				return false;

			m_audio[target][name].clip = _clip;
			m_audio[target][name].playOnAwake = playOnAwake;
			m_audio[target][name].rolloffMode = rolloffMode;
			// Volume is clamped to 0..1, pitch to -3..3 and priority to 0..256: a volume of 1.5
			// plays at 1, and a pitch of 4 plays at 3.
			m_audio[target][name].volume = Mathf.Clamp01(volume);
			m_audio[target][name].loop = loop;
			m_audio[target][name].pitch = Mathf.Clamp(pitch, -3, 3);
			m_audio[target][name].minDistance = minDistance;
			m_audio[target][name].maxDistance = maxDistance;
			m_audio[target][name].priority = Mathf.Clamp(priority, 0, 256);
			m_audio[target][name].ignoreListenerPause = ignoreListenerPause;
			m_audio[target][name].Play();

			return true;
		}
		return false;
	}
	

	public bool PlayWithDelay(GameObject target, string name, string clipName, float delay, float volume = 1, bool loop = false, float pitch = 1, 
		float minDistance = 1,float maxDistance = 500, int priority = 128, AudioRolloffMode rolloffMode = AudioRolloffMode.Linear, bool ignoreListenerPause = false)
	{
		if (target == null)
			target = gameObject;

		if (m_audio.ContainsKey(target) && m_audio[target].ContainsKey(name))
		{
			AudioClip _clip = GetAudioClip(clipName);

			if (_clip == null)
				return false;

			m_audio[target][name].clip = _clip;
			// The settings apply at once, but playback waits for the coroutine; playOnAwake is
			// forced off here.
			m_audio[target][name].playOnAwake = false;
			m_audio[target][name].rolloffMode = rolloffMode;
			m_audio[target][name].volume = Mathf.Clamp01(volume);
			m_audio[target][name].loop = loop;
			m_audio[target][name].pitch = Mathf.Clamp(pitch, -3, 3);
			m_audio[target][name].minDistance = minDistance;
			m_audio[target][name].maxDistance = maxDistance;
			m_audio[target][name].priority = Mathf.Clamp(priority, 0, 256);
			m_audio[target][name].ignoreListenerPause = ignoreListenerPause;


			AudioData _data;
			_data.source = m_audio[target][name];
			_data.delay = delay;

			// The coroutine runs on this manager, so disabling or destroying the manager cancels a
			// pending start; WaitForSeconds counts scaled time.
			StartCoroutine(PlayDelay(_data));

			return true;
		}
		return false;
	}

	/// <summary>
	/// Carries the source and the delay into the PlayDelay coroutine.
	/// </summary>
	public struct AudioData
	{
		public AudioSource source;
		public float delay;
	}

	private IEnumerator PlayDelay(AudioData data)
	{
		yield return new WaitForSeconds(data.delay);

		data.source.Play();
	}


	public bool PlayOneShot(GameObject target, string name, string clipName, float volume = 1, float volumeScale = 1f, float pitch = 1, 
		float minDistance = 1, float maxDistance = 500, int priority = 128, AudioRolloffMode rolloffMode = AudioRolloffMode.Linear, bool ignoreListenerPause = false)
	{
		if (target == null)
			target = gameObject;

		if (m_audio.ContainsKey(target) && m_audio[target].ContainsKey(name))
		{
			AudioClip _clip = GetAudioClip(clipName);
		
			if (_clip == null)
				return false;

			// Clip and loop are left alone, so a loop already on this channel keeps its clip, but
			// the volume, pitch and distance settings are replaced for the whole source.
			m_audio[target][name].rolloffMode = rolloffMode;
			m_audio[target][name].volume = Mathf.Clamp01(volume);
			m_audio[target][name].pitch = Mathf.Clamp(pitch, -3, 3);
			m_audio[target][name].minDistance = minDistance;
			m_audio[target][name].maxDistance = maxDistance;
			m_audio[target][name].priority = Mathf.Clamp(priority, 0, 256);
			m_audio[target][name].ignoreListenerPause = ignoreListenerPause;
			// The sound plays at volume times volumeScale: a volume of 1 with a scale of 0.5 plays
			// at half loudness.
			m_audio[target][name].PlayOneShot(_clip, volumeScale);

			return true;
		}
		return false;
	}
	
	public bool isPlaying(GameObject target, string name)
	{
		if (target == null)
			target = gameObject;

		if (m_audio.ContainsKey(target) && m_audio[target].ContainsKey(name))
			return m_audio[target][name].isPlaying;
		return false;
	}

	public bool isPlaying(GameObject target, string name, string clipName)
	{
		clipName = clipName.ToLower();
		if (target == null)
			target = gameObject;

		if (m_audio.ContainsKey(target) && m_audio[target].ContainsKey(name))
		{
			// True only when the channel is playing and its clip name matches, ignoring case; a
			// paused or stopped channel reports false.
			if (m_audio[target][name].isPlaying && m_audio[target][name].clip != null && m_audio[target][name].clip.name.ToLower() == clipName)
				return true;
		}
		return false;
	}

	public bool Stop(GameObject target, string name)
	{
		if (target == null)
			target = gameObject;

		if (m_audio.ContainsKey(target) && m_audio[target].ContainsKey(name))
		{
			m_audio[target][name].Stop();
			// Reports isPlaying right after Stop, so it returns false both after a stop and for an
			// unknown channel.
			return m_audio[target][name].isPlaying;
		}
		return false;
	}

	public bool Stop(GameObject target)
	{
		if (target == null)
			target = gameObject;

		if (m_audio.ContainsKey(target))
		{
			foreach (KeyValuePair<string, AudioSource> kvp in m_audio[target])
			{
				if (null != kvp.Value)
					kvp.Value.Stop();
			}
			// True means only that the target was registered, even if it has no channels.
			return true;
		}
		return false;
	}

	public void StopAll()
	{
		foreach (KeyValuePair<GameObject, Dictionary<string, AudioSource>> kvp in m_audio)
		{
			if (kvp.Value != null)
			{
				foreach (KeyValuePair<string, AudioSource> kvp2 in kvp.Value)
				{
					if (null != kvp2.Value)
						kvp2.Value.Stop();
				}
			}
		}

	}

	public void Pause()
	{
		IsPause = true;

		foreach (KeyValuePair<GameObject, Dictionary<string, AudioSource>> kvp in m_audio)
		{
			if (kvp.Value != null)
			{
				foreach (KeyValuePair<string, AudioSource> kvp2 in kvp.Value)
				{
					if (null != kvp2.Value)
						kvp2.Value.Pause();
				}
			}
		}
	}

	public void Pause(GameObject target, string name)
	{
		if (target == null)
			target = gameObject;

		if (m_audio.ContainsKey(target) && m_audio[target].ContainsKey(name))
		{
			m_audio[target][name].Pause();
		}
	}

	public void Resume()
	{
		IsPause = false;

		foreach (KeyValuePair<GameObject, Dictionary<string, AudioSource>> kvp in m_audio)
		{
			if (kvp.Value != null)
			{
				foreach (KeyValuePair<string, AudioSource> kvp2 in kvp.Value)
				{
					if (null != kvp2.Value)
					{
						// Play is issued to sources that are playing or have a non-zero playback
						// position; a source stopped at time 0 stays silent.
						if (kvp2.Value.isPlaying || kvp2.Value.time != 0)
							kvp2.Value.Play();
					}
				}
			}
		}
	}

	public void Resume(GameObject target, string name)
	{
		if (target == null)
			target = gameObject;

		if (m_audio.ContainsKey(target) && m_audio[target].ContainsKey(name))
		{
			if (m_audio[target][name].isPlaying || m_audio[target][name].time != 0)
				m_audio[target][name].Play();
		}
	}

	public void Remove(GameObject target, string name)
	{
		if (target == null)
			target = gameObject;

		if (m_audio.ContainsKey(target) && m_audio[target].ContainsKey(name))
		{
			// Only the registry entry is dropped; the AudioSource component stays on target, and
			// registering the name again adds another one.
			m_audio[target].Remove(name);
		}
	}

	public AudioSource GetAudioSource(GameObject target, string name)
	{
		if (target == null)
			target = gameObject;

		if (m_audio.ContainsKey(target) && m_audio[target].ContainsKey(name))
		{
			return m_audio[target][name];
		}
		return null;
	}

	public void Mute(bool mute)
	{
		// AudioListener.pause silences listener-bound audio globally, and the choice is also
		// written to User.mute.
		AudioListener.pause = mute;
		SingletonBehaviour<User>.instance.mute = mute;
		// While IsPause is set, every registered source is paused again.
		if (IsPause)
		{
			Pause();
		}
	}

	public bool IsMute()
	{
		// Reads AudioListener.pause itself, so a change made elsewhere shows here too.
		return AudioListener.pause;
	}
}
