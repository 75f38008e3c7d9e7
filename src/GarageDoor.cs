/*
 * Moves each runner along the track so it sits position × scale past its start. Start sets scale
 * to the least room any runner has before the track's end, minus 0.1.
 */
using UnityEngine;

public class GarageDoor : InteractableObject {
	Track m_track;
	Runner[] m_runners;
	
	void Awake() {
		m_track = gameObject.GetComponentInChildren<Track>();
		m_runners = gameObject.GetComponentsInChildren<Runner>();
	}
	
	void Start() {
		scale = m_track.length;
		foreach(Runner runner in m_runners) {
			scale = Mathf.Min(scale, m_track.length - runner.startDistance);
		}
		
		scale -= 0.1f;
	}
	
	void FixedUpdate () {
		position = Mathf.Clamp01(position);
		
		foreach(Runner runner in m_runners) {
			float moveTo = position * scale;
			float moveBy = moveTo - (runner.totalDistance - runner.startDistance);
			runner.Move(moveBy);
		}
	}
}
