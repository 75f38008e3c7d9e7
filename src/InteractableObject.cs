/*
 * Holds a 0-to-1 position that interactions drive and a scale they divide by. Update records the
 * sign of the latest change.
 */
using UnityEngine;

public abstract class InteractableObject : MonoBehaviour {


	public float position;
	public float scale = 1;

	public float lastDirection{
		get{return m_lastDirection;}
	}
	float m_lastPosition = 1;
	float m_lastDirection = -1 ;

	protected virtual void Update()
	{
		if(position - m_lastPosition != 0)
		{
			m_lastDirection = Mathf.Sign(position - m_lastPosition);
		}
		m_lastPosition = position;
	}
}
