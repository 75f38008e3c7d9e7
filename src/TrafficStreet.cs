/*
 * Keeps an ordered list of traffic agents on one street and answers queries about it: how many
 * face a given way, an agent's place in the list, and the gap to the agent ahead. Start links the
 * TrafficStreet of each track on its track's joint, and relies on Awake having set m_track.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrafficStreet : MonoBehaviour {
	private Track m_track;
	private TrafficStreet[] m_connections;		// for faster queries OR not...

	private List<TrafficAgent> m_agents = new List<TrafficAgent>();

	public Track track {
		get { return m_track; }
	}

	public TrafficStreet[] connections {
		get { return m_connections; }
	}

	void Awake() {
		m_track = GetComponent<Track>();
	}

	void Start() {
		// Calculate all the cross streets
		if(m_track && m_track.joint) {
			// Slots whose track is null stay null, so indices match the joint's connections.
			m_connections = new TrafficStreet[m_track.joint.connections.Length];
			for(int i=0; i<m_connections.Length; i++) {
				Track track = m_track.joint.connections[i];
				if(track) {
					m_connections[i] = track.GetComponent<TrafficStreet>();
				}
			}
		}
	}

	// direction is always normalized...
	public int GetAgentsOnDirection(Vector3 direction) {
		int count = 0;
		for(int i=0; i<m_agents.Count; i++) {
			// For example, forward (0,0,1) against normalized (1,0,1) gives about 0.71 and counts.
			if(Vector3.Dot(direction, m_agents[i].transform.forward) > 0)
				count++;
		}
		return count;
	}

	public void PushAgent(TrafficAgent agent) {
		// List order is push order, which GetPosition and GetDistance treat as the order along the
		// street.
		m_agents.Add(agent);
	}

	public void PopAgent(TrafficAgent agent) {
		m_agents.Remove(agent);
	}

	public int GetPosition(TrafficAgent agent) {
		for(int i=0; i<m_agents.Count; i++) {
			if(m_agents[i] == agent)
				return i;
		}
		return -1;
	}

	public float GetDistance(TrafficAgent agent) {
		// IMPORTANT!
		if(null != agent) {
			for(int i=0; i<m_agents.Count; i++) {
				if(m_agents[i] == agent) {
					// The gap is the previous agent's back minus this agent's front; the first
					// agent gets infinity.
					if(i > 0)
						return m_agents[i-1].back - agent.front;
					return float.PositiveInfinity;
				}
			}
		}
		// A null or unlisted agent gets the last-pushed agent's back value, or infinity if the
		// street is empty.
		if(m_agents.Count > 0)
			return m_agents[m_agents.Count-1].back;
		return float.PositiveInfinity;
	}
}
