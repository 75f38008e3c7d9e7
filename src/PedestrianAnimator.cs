/*
 * At Start, gives the pedestrian a random Runner offset between minOffset and maxOffset; each
 * frame it passes Movement.maxSpeed to the Animator's "speed" parameter.
 */
using UnityEngine;

public class PedestrianAnimator : MonoBehaviour {

	Movement m_movement;
	Animator m_animator;
	
	public float minOffset = -1.3f;
	public float maxOffset = .5f;
	
	void Start () 
	{
		m_movement = gameObject.GetComponent<Movement>();
		m_animator = gameObject.GetComponentInChildren<Animator>();
		gameObject.GetComponent<Runner>().offset = Random.Range(minOffset, maxOffset);
	}
	
	void Update () 
	{
		m_animator.SetFloat("speed",m_movement.maxSpeed);
	}
}
