using UnityEngine;

/// <summary>
/// A fire fighter sound request: what to play (or stop) and on which object.
/// </summary>
public class FireAudio
{
	public FireFighterAudio.Audio audio;
	public string data;
	public GameObject gameObject;
}
