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
}
