/*
 * Places this object's Runner on a random drivable Track (active, not a dead end, with a
 * TrafficStreet, and outside any Pedestrian grandparent), then moves it forward by startDistance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FindRandomRoad : MonoBehaviour {
	static private Track[] s_tracks = null;
	
	void Start () {
		StartCoroutine(LateStart());
	}
	private IEnumerator LateStart () {
		yield return 0;
		if (s_tracks == null) {
			s_tracks = FindObjectsOfType(typeof(Track)) as Track[];
			List<Track> valid = new List<Track>();
			foreach (Track track in s_tracks) {
				bool isSidewalk = track.transform.parent.parent.name.Contains("Pedestrian");
				bool hasTrafficStreet = track.GetComponent<TrafficStreet>();
				if (!isSidewalk && hasTrafficStreet && track.gameObject.activeSelf && !track.deadEnd) {
					valid.Add(track);
				}
			}
			s_tracks = valid.ToArray();
		}
		if (s_tracks.Length > 0) {
			Runner r = GetComponent<Runner>();
			r.JumpToJoint(s_tracks[Random.Range(0, s_tracks.Length)]);
			r.Move(r.startDistance);
		}
		// The cached list lives one extra frame, so instances starting together share one filtered
		// list.
		yield return 0;
		if (s_tracks != null) {
			s_tracks = null;
		}
	}

}
