using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The fire fighter's hose: while the pointer is held down it sprays where the pointer points. A
/// fire (tagged "Fire") under the spray for putOut seconds goes out, and the round is won when the
/// last fire is out.
/// </summary>
public class HoseSimple : MonoBehaviour
{
	public float putOut = 1f;

	private Dictionary<GameObject, float> m_water = new Dictionary<GameObject, float>();
	private int m_putOut;

	void Start()
	{
		// The first fire spawns with the first cue, the others with the second.
		int spawned = 0;
		foreach (GameObject fire in GameObject.FindGameObjectsWithTag("Fire")) {
			Audio(FireFighterAudio.Audio.FireBurning, fire);
			Audio(spawned++ == 0 ? FireFighterAudio.Audio.FireSpawn_1 : FireFighterAudio.Audio.FireSpawn_2, gameObject);
		}
	}

	void Update()
	{
		RaycastHit hit;
		if (!Input.GetMouseButton(0) || null == Camera.main) return;
		if (!Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit) || !hit.collider.CompareTag("Fire")) return;

		GameObject fire = hit.collider.gameObject;
		float water;
		m_water.TryGetValue(fire, out water);
		m_water[fire] = water += Time.deltaTime;
		Audio(FireFighterAudio.Audio.FireExtinguishing_1, gameObject);
		if (water < putOut) return;

		fire.SetActive(false);
		// The first fire put out sounds the first cue, the second the second, the later ones the third.
		FireFighterAudio.Audio[] extinguished = { FireFighterAudio.Audio.FireExtinguished_1, FireFighterAudio.Audio.FireExtinguished_2, FireFighterAudio.Audio.FireExtinguished_3 };
		Audio(extinguished[Mathf.Min(m_putOut++, 2)], gameObject);
		if (GameObject.FindGameObjectsWithTag("Fire").Length == 0) {
			Messenger<bool>.Broadcast("CompleteLevel", true, MessengerMode.DONT_REQUIRE_LISTENER);
		}
	}

	void Audio(FireFighterAudio.Audio audio, GameObject target)
	{
		FireAudio fireAudio = new FireAudio();
		fireAudio.audio = audio;
		fireAudio.gameObject = target;
		Messenger<FireAudio>.Broadcast("Audio", fireAudio, MessengerMode.DONT_REQUIRE_LISTENER);
	}
}
