/*
 * Drives a vehicle along tracks by throttling its Movement speed cap from the distance to the next
 * car ahead or to a closed exit. When the Runner jumps to another track, the agent leaves its old
 * street and intersection, joins new ones, and picks a random exit whose joint has fewer than two
 * agents and is not a dead end. Update destroys the object once the Runner has no track.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(Movement))]
[RequireComponent(typeof(Runner))]
public class TrafficAgent : MonoBehaviour {
	
	public enum Direction {
		Left		= 0,
		Straight	= 1,
		Right		= 2
	}
	
	public bool forceStop;
	
	public float length				= 7.0f;
	public float stopDistance		= 5.0f;
	public float spacing			= 3.0f;
	public float accelerationSmooth	= 1.0f;
	public float decelerationSmooth	= 15.0f;
	public int jointIndex			= -1;
	
	private Runner m_runner;
	private Movement m_movement;
	private float m_maxSpeed;
	private TrafficStreet m_street;
	private TrafficIntersection m_intersection;
	private Direction m_direction;
	
	public TrafficStreet street {
		get { return m_street; }
	}
	
	public TrafficIntersection intersection {
		get { return m_intersection; }
	}
	
	public float current {
		get { return m_runner.track ? m_runner.track.GetDistance(m_runner.index, m_runner.current) : 0.0f; }
	}
	
	public float front {
		get { return current + length * 0.5f; }
	}
	
	public float back {
		get { return current - length * 0.5f; }
	}
	
	public Direction direction {
		get { return m_direction; }
	}
	
	public Direction GetNextDirection {
		// Truncates directionWeight + 1 to an enum value, so weight -1, 0 and 1 map to Left,
		// Straight and Right, and a weight of -0.5 becomes 0.5, which truncates to Left.
		get { return (Direction)(int)(m_runner.directionWeight + 1.0f); }
	}

	void Awake() {
		m_runner = gameObject.GetComponent<Runner>();
		m_movement = gameObject.GetComponent<Movement>();
		m_movement.fixedUpdate = false;
		// Caches the configured top speed, because Update overwrites m_movement.maxSpeed every
		// frame and scales its target from this value.
		m_maxSpeed = m_movement.maxSpeed;
		m_runner.onJump += HandleRunnerOnJump;
	}
	
	void OnDestroy() {
		if(null != m_street) {
			m_street.PopAgent(this);
		}
		if(null != m_intersection) {
			m_intersection.PopAgent(this);
		}
	}
	
	void OnWillReset(float delay) {
		rigidbody.isKinematic = false;
		m_movement.enabled = false;
	}
	
	void OnReset() {
		rigidbody.isKinematic = true;
		m_movement.enabled = true;
	}
	
	void HandleRunnerOnJump(Track fromTrack, Track toTrack, bool forward) {
		if(null != m_street) {
			m_street.PopAgent(this);
		}
		if(null != toTrack) {
			m_street = toTrack.GetComponent<TrafficStreet>();
		} else {
			m_street = null;
		}
		if(null != m_street) {
			m_street.PushAgent(this);
			if(null == fromTrack) {
				// When spawning with no previous track, the start point is kept so the whole body
				// fits on the track: with length 7 on a 50-long track, it is clamped to between
				// 3.5 and 46.5.
				m_runner.startDistance = Mathf.Clamp(GetDistanceToNextStopper(), length * 0.5f, toTrack.length - length * 0.5f);
			}
		}
		
		// Intersections
		if(null != m_intersection) {
			m_intersection.PopAgent(this);
		}
		if(toTrack) {
			m_intersection = toTrack.transform.parent.parent.parent.GetComponentInChildren<TrafficIntersection>();
			
			// Avoid a dead-end
			List<int> possibilities = new List<int>();
			if(toTrack.joint) {
				for(int i = 0; i < toTrack.joint.connections.Length; ++i) {
					if(null != toTrack.joint.connections[i] && toTrack.joint.connections.Length > 1 && null != toTrack.joint.connections[i].joint && toTrack.joint.connections[i].joint.GetAgentsOnDirection() < 2 && false == toTrack.joint.connections[i].deadEnd) {
						// Subtracting one maps connection indices 0, 1 and 2 to weights -1, 0 and
						// 1, matching the +1 offset used to read Direction and joint.open.
						possibilities.Add(i - 1);
					}
				}
			}
			if(possibilities.Count > 0) {
				// If no exit qualifies, the previous directionWeight is kept.
				m_runner.directionWeight = possibilities[Random.Range(0, possibilities.Count)];
			}
			
			if(null != fromTrack) {
				TrafficIntersection fromIntersection = fromTrack.transform.parent.parent.parent.GetComponentInChildren<TrafficIntersection>();
				if(null != m_intersection && null != fromIntersection) {
					// The agent is registered with an intersection only if it spawned or came from
					// a track with no intersection under its ancestor.
					m_intersection = null;	
				}
			}
		} else {
			m_intersection = null;
		}
		if(null != m_intersection) {
			m_direction = (Direction)Mathf.RoundToInt(m_runner.directionWeight) + 1;
			m_intersection.PushAgent(this, toTrack.transform.parent.GetComponent<TrackJoint>());
		} else {
			m_direction = Direction.Straight;
		}
	}
	
	// Update is called once per frame
	void Update() {
		// A Runner with no track ends the agent, and OnDestroy unregisters it from its street and
		// intersection.
		if(false == m_runner.track) {
			Destroy(gameObject);
		} else if(forceStop) {
			m_movement.maxSpeed = Mathf.Lerp(m_movement.maxSpeed, 0.0f, decelerationSmooth * Time.deltaTime);
		} else if(m_street) {
			
			float distance = GetDistanceToNextStopper();
			
			// The target speed rises linearly with the gap: with stopDistance 5, a gap of 2.5
			// gives half of m_maxSpeed, and any gap of zero or less gives 0.
			float target = m_maxSpeed * Mathf.Clamp01(distance / stopDistance);
			float speed = m_movement.maxSpeed;
			
			if(target > speed) {
				// Speeding up uses accelerationSmooth (1 by default) and slowing down uses
				// decelerationSmooth (15 by default), so braking converges much faster.
				m_movement.maxSpeed = Mathf.Lerp(speed, target, accelerationSmooth * Time.deltaTime);
			} else {
				m_movement.maxSpeed = Mathf.Lerp(speed, target, decelerationSmooth * Time.deltaTime);
			}

		} else {
			m_movement.maxSpeed = Mathf.Lerp(m_movement.maxSpeed, 0.0f, decelerationSmooth * Time.deltaTime);
		}
	}
	
	float GetDistanceToNextStopper () {
		return Mathf.Min(GetDistanceToNextAgent(), GetDistanceToNextClosedRoad());
	}
	
	float GetDistanceToNextAgent () {
		if(null == m_street) {
			return float.PositiveInfinity;
		}
		
		float distance = m_street.GetDistance(this);
		if(null != m_street.connections) {
			for(int i = 0; i < m_street.connections.Length; ++i) {
				if(null != m_street.connections[i]) {
					// For each connected street, the gap is the rest of this track past the front
					// plus the distance reported on that street.
					distance = Mathf.Min(distance, m_runner.track.length - front + m_street.connections[i].GetDistance(this));
				}
			}
		}
		return distance - spacing;
	}
	
	float GetDistanceToNextClosedRoad() {
		TrackJoint joint = m_runner.track.joint;
		
		// Returns infinity if the joint's chosen exit is open, otherwise the distance from the
		// front plus spacing to the track's end, which also applies when there is no joint.
		return joint && joint.open[(int)m_runner.directionWeight + 1] ? float.PositiveInfinity : m_runner.track.length - (front + spacing);
	}
	
	void OnDrawGizmosSelected () {
		Gizmos.matrix = Matrix4x4.TRS(transform.position + new Vector3(0.0f, 0.5f, 0.0f), transform.rotation, new Vector3(1.0f, 1.0f, length));
		Gizmos.DrawWireCube(Vector3.zero, Vector3.one);
	}
}
