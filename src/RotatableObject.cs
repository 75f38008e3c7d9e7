/*
 * Maps position 0–1 to a rotation about axis, from minAngle to minAngle plus scale.
 */
using UnityEngine;

public class RotatableObject : InteractableObject
{
    public float minAngle;
    public float maxAngle = 90;
    public Vector3 axis = Vector3.up;
	Quaternion m_initialRotation;
	
	void Awake() {
		m_initialRotation = transform.localRotation;
	}
	
	protected override void Update() {
		// Span of the angle range: for -30 to 60 the signs differ, giving 90.
		scale = Mathf.Sign(minAngle) != Mathf.Sign(maxAngle) 
                    ?   Mathf.Abs(minAngle) + Mathf.Abs(maxAngle) 
                    :   maxAngle - minAngle;
		transform.localRotation = Quaternion.AngleAxis((position * scale) + minAngle, axis) * m_initialRotation;
		base.Update();
	}
	
}
