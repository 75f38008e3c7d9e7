/*
 * Awake registers this object as the "UI" audio source and listens for "UI_Audio", and OnDestroy
 * removes the listener again. Each message plays the enum value's clip once on that source.
 */
using UnityEngine;

/// <summary>
/// The interface sounds: plays the jingle of each "UI_Audio" message on its "UI" channel.
/// </summary>
public class UIAudio : MonoBehaviour
{
	public enum Audio
	{
		GenericSelection,
		UnlockedElement,
		SucessJingle,
		FailureJingle,
	}

	void Awake()
	{
		Messenger<Audio>.AddListener("UI_Audio", PlayAudio);
		AudioManager.instance.AddAudioSource(gameObject, "UI");
	}

	void OnDestroy()
	{
		// Without this, later broadcasts would still call PlayAudio on a destroyed object.
		Messenger<Audio>.RemoveListener("UI_Audio", PlayAudio);
	}

	void PlayAudio(Audio audio)
	{
		// A value outside these four cases, such as a cast integer, plays nothing.
		switch (audio)
		{
			case Audio.GenericSelection:
				AudioManager.instance.PlayOneShot(gameObject, "UI", "Sfx_generic_selection");
				break;
			case Audio.UnlockedElement:
				AudioManager.instance.PlayOneShot(gameObject, "UI", "Sfx_unlocked_element");
				break;
			case Audio.SucessJingle:
				AudioManager.instance.PlayOneShot(gameObject, "UI", "Sfx_success_jingle");
				break;
			case Audio.FailureJingle:
				AudioManager.instance.PlayOneShot(gameObject, "UI", "Sfx_failure_jingle");
				break;
		}
	}
}
