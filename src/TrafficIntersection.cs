using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Cycles which approach may pass. Between green phases it removes vehicles that stay stuck and
/// lets queued pedestrians cross while every joint is closed.
/// </summary>
public class TrafficIntersection : MonoBehaviour {

	public int directionIndex = 0;
	public int alternace = 0;
	private bool crossTheStreet = false;

	public float redGreenTime = 1f;
	public float yellowTime = 0.2f;

	public TrafficDirection[] directions;
	public TrackJoint[] orderedJoints;

	private List<TrafficAgent> m_agents = new List<TrafficAgent>();
	private List<TrafficAgent> m_pedestrianQueue = new List<TrafficAgent>();
	private List<TrafficAgent> m_pedestrianCrossing = new List<TrafficAgent>();

	private float m_lastAgentTime = 0;


	// Is the traffic jammed?
	public bool IsJam(TrackJoint joint) {
		// Three or more agents heading the joint's way count as a jam.
		if(joint.GetAgentsOnDirection() >= 3)
			return true;
		return false;
	}


	void Start() {
		// Start at random index, so that every traffic intersection starts at different time
		directionIndex = Random.Range(0, directions.Length);

		// Special alternance case
		alternace = (int)Mathf.PingPong(directionIndex+1, directions.Length-1);

		// Deactivate all the joints
		UpdateJoints();

		// Starts the processing, based on some delay
		float delay = Random.value * redGreenTime;
		delay = 0;
		StartCoroutine( ProcessJoints(delay) );

		// Last agent time
		m_lastAgentTime = Time.time;
	}


	private IEnumerator ProcessJoints(float delay) {
		int tick = 0;

		// Delay just for the first start
		yield return new WaitForSeconds(delay);

		// The loop
		while(true) {
			yield return new WaitForSeconds(redGreenTime);

			// remove from agents list
			tick = 0;
			// An agent still enabled after more than five one-second waits has its GameObject
			// destroyed, so one stuck vehicle cannot hold the cycle forever.
			while(m_agents.Count > 0 && m_agents[m_agents.Count-1].enabled) {
				if(tick > 5) {
					tick = 0;
					Destroy(m_agents[m_agents.Count-1].gameObject);
				}

				yield return new WaitForSeconds(1);
				tick++;
			}

			DisableAllJoints();

			yield return new WaitForSeconds(1);

			// just in case every one broke the rules
			tick = 0;
			while(m_agents.Count > 0 && m_agents[m_agents.Count-1].enabled) {
				if(tick > 5) {
					tick = 0;
					Destroy(m_agents[m_agents.Count-1].gameObject);
				}

				yield return new WaitForSeconds(1);
				tick++;
			}

			// Update
			directionIndex = (int)Mathf.PingPong(directionIndex+1, directions.Length-1);
			UpdateJoints();

			yield return new WaitForSeconds(redGreenTime);

			// The green phase ends once every agent has popped, or after five one-second waits,
			// so steady traffic or one stuck vehicle cannot hold it forever.
			tick = 0;
			while(m_agents.Count > 0 && tick < 5) {
				yield return new WaitForSeconds(1);
				tick++;
			}

			DisableAllJoints();


			// Here, cross-walk pedestrian orgy and then loophole...
			if(m_pedestrianQueue.Count > 0) {

				yield return new WaitForSeconds(yellowTime);

				// Checked again because the queue can change during the yellow wait.
				if(m_pedestrianQueue.Count > 0) {
					// Block the agents of every other direction
					crossTheStreet = true;
					DisableAllJoints();
	
					// Wait for any and every potential agent to stop, or for five seconds in which
					// none has come or gone (one stuck: the pedestrians wait for the next cycle)
					while(m_agents.Count > 0 && Time.time - m_lastAgentTime < 5)
						yield return 0;

					// Release Kraken!
					if(m_agents.Count <= 0) {
						DisableAllJoints();

						// The queue is copied, then cleared, so pedestrians arriving now wait for
						// the next cycle.
						m_pedestrianCrossing = new List<TrafficAgent>(m_pedestrianQueue);
						m_pedestrianQueue.Clear();

						// Update drops crossing pedestrians once they leave this intersection or
						// reach Runner index 3.
						while(m_pedestrianCrossing.Count > 0) {
							m_lastAgentTime += Time.deltaTime;
							yield return 0;
						}
					}
				}
			}
			crossTheStreet = false;

			DisableAllJoints();
			yield return new WaitForSeconds(1);

			// Alternance
			alternace = (int)Mathf.PingPong(alternace+1, directions.Length-1);

			// Update
			directionIndex = (int)Mathf.PingPong(directionIndex+1, directions.Length-1);
			UpdateJoints();
		}
	}

	// Disable all joints
	private void DisableAllJoints() {
		for(int dir=0; dir<directions.Length; dir++) {
			for(int jo=0; jo<directions[dir].joints.Length; jo++) {								
				for(int s=0; s<directions[dir].joints[jo].open.Length; s++)
					directions[dir].joints[jo].open[s] = false;
			}
		}
	}

	// Update the joints
	private void UpdateJoints() {
		// Only the direction equal to alternace gets open flags. Each joint needs at least three
		// open entries.
		for(int dir=0; dir<directions.Length; dir++) {
			for(int jo=0; jo<directions[dir].joints.Length; jo++) {
				// Block directions for dead-ends
				bool blocked = true;
				// A joint with no connections, or with only null or dead-end ones, stays blocked
				// for the conditional lanes.
				foreach(Track track in directions[dir].joints[jo].connections) {
					if(track && !track.deadEnd)
						blocked = false;
				}

				if(alternace == dir) {
					directions[dir].joints[jo].open[0] = directionIndex == 0 && !blocked;
					directions[dir].joints[jo].open[1] = directionIndex == 1 || (directionIndex == 2 && !blocked);
					directions[dir].joints[jo].open[2] = directionIndex == 2 || (directionIndex == 1 && !blocked);
				}
				else {
					directions[dir].joints[jo].open[0] = false;
					directions[dir].joints[jo].open[1] = false;
					directions[dir].joints[jo].open[2] = false;
				}
			}
		}
	}

	void Update() {
		// Track all pedestrians - Super awful!
		for(int i=0; i<m_pedestrianQueue.Count; i++) {
			// Queued pedestrians are held once their progress reaches 1.4.
			if(m_pedestrianQueue[i].current >= 1.4f)
				m_pedestrianQueue[i].forceStop = true;
		}

		// Correction
		for(int i=0; i<m_pedestrianCrossing.Count; i++) {
			// While crossing, the hold is cleared every frame.
			if(crossTheStreet)
				m_pedestrianCrossing[i].forceStop = false;

			if(m_pedestrianCrossing[i].intersection != this || m_pedestrianCrossing[i].GetComponent<Runner>().index >= 3)
				m_pedestrianCrossing.RemoveAt(i--);
		}
	}

	/// <summary>
	/// Results fall in 0..max inclusive. Wrap(5,3) gives 2, and Wrap(3,3) stays 3.
	/// </summary>
	private int Wrap(int value, int max) {
		while(value > max) value -= max;
		while(value < 0) value += max;
		return value;
	}

	// Incoming agents
	public void PushAgent(TrafficAgent agent, TrackJoint fromJoint) {
		// If fromJoint appears twice, the last match wins.
		agent.jointIndex = -1;
		for(int i=0; i<orderedJoints.Length; i++) {
			if(orderedJoints[i] == fromJoint)
				agent.jointIndex = i;
		}

		// An agent from an unlisted joint is queued as a pedestrian only if it heads Right.
		// Otherwise it is ignored.
		if(agent.jointIndex == -1) {
			if(agent.direction == TrafficAgent.Direction.Right) {
				m_pedestrianQueue.Add(agent);
			}
			return;
		}

		m_agents.Add(agent);
		m_lastAgentTime = Time.time;
	}

	// Leaving agents
	public void PopAgent(TrafficAgent agent) {
		agent.forceStop = false;
		agent.jointIndex = -1;
		m_pedestrianQueue.Remove(agent);

		// Crossing pedestrians are checked first, so an agent in both lists leaves only the
		// crossing list.
		if(m_pedestrianCrossing.Contains(agent)) {
			m_pedestrianCrossing.Remove(agent);
		}
		else if(m_agents.Contains(agent)) {
			m_agents.Remove(agent);
			m_lastAgentTime = Time.time;
		}
	}
}
