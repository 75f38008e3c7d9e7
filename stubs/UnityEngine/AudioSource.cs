// Stand-in for UnityEngine.AudioSource and AudioClip: nothing is heard; a source remembers what
// it plays, how loud (0 to 1, as Unity clamps it) and for how long. A clip that does not loop
// stops after its length. As in Unity, a source that is disabled or on an inactive object does not
// play, and stops when it or its object is switched off.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum AudioRolloffMode { Logarithmic = 0, Linear = 1, Custom = 2 }

	public sealed class AudioClip : Object
	{
		public float length;

		/// <summary>A blank clip of that many seconds.</summary>
		public static AudioClip Create(string name, float length)
		{
			AudioClip clip = new AudioClip();
			clip.name = name;
			clip.length = length;
			return clip;
		}
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		float m_volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool playOnAwake = true;
		public bool mute;
		public float minDistance = 1f;
		public float maxDistance = 500f;
		public int priority = 128;
		public AudioRolloffMode rolloffMode;
		public bool ignoreListenerPause;
		bool m_playing;
		bool m_paused;
		float m_startedAt;
		float m_time;

		/// <summary>The one-shot clips played on this source, in order.</summary>
		public readonly List<AudioClip> oneShots = new List<AudioClip>();

		public float volume
		{
			get { return m_volume; }
			set { m_volume = Mathf.Clamp01(value); }
		}

		public float time
		{
			get
			{
				Refresh();
				return m_playing && !m_paused ? Time.time - m_startedAt : m_time;
			}
			set
			{
				m_time = value;
				m_startedAt = Time.time - value;
			}
		}

		public bool isPlaying
		{
			get
			{
				Refresh();
				return m_playing && !m_paused;
			}
		}

		void Refresh()
		{
			if (m_playing && !m_paused && !loop && clip != null && Time.time - m_startedAt >= clip.length)
			{
				m_playing = false;
				m_time = 0f;
			}
		}

		public void Play()
		{
			if (!enabled || !gameObject.activeInHierarchy) return;
			if (m_paused && m_playing)
			{
				m_paused = false;
				m_startedAt = Time.time - m_time;
				return;
			}
			m_playing = clip != null;
			m_paused = false;
			m_startedAt = Time.time;
			m_time = 0f;
		}

		public void Play(ulong delay)
		{
			Play();
		}

		public void Stop()
		{
			m_playing = false;
			m_paused = false;
			m_time = 0f;
		}

		public void Pause()
		{
			if (!isPlaying) return;
			m_time = Time.time - m_startedAt;
			m_paused = true;
		}

		public void PlayOneShot(AudioClip clip)
		{
			oneShots.Add(clip);
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			oneShots.Add(clip);
		}
	}
}
