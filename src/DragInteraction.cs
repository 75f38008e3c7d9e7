/*
 * Drags the target's position with the left mouse button when the press lands on this object's
 * collider. Each frame the pointer is cast onto a plane through this object that faces along
 * normal. The movement since the last frame is weighted by axis, divided by the target's scale,
 * added to position and clamped to 0–1.
 */
using UnityEngine;

public class DragInteraction : ObjectInteraction {
    public Vector3 normal = Vector3.forward;
    public Vector2 axis = Vector2.up;
	public float sensitivity = 1;

	bool m_dragging;
	Vector3 m_lastPoint = Vector3.zero;

	void Update () {
		if(Input.GetMouseButtonDown(0))
		{
			m_lastPoint = GetPoint();
            RaycastHit hit;
			if(Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
			{
				if(hit.collider == collider)
				{
					m_dragging = true;
				}
			}
		}

		if(m_dragging && Input.GetMouseButton(0))
		{
			var point = GetPoint();
			var vector = point - m_lastPoint;
			target.position += (axis.y * vector.y + axis.x * vector.x)/target.scale * sensitivity;
			target.position = Mathf.Clamp01(target.position);
			m_lastPoint = point;
		}
		else
		{
			// Releasing the button ends the drag, so the next press must hit the collider again.
			m_dragging = false;
		}
	}
	
	Vector3 GetPoint() {
        Debug.DrawRay(transform.position, transform.TransformDirection(normal));
        var plane = new Plane(transform.TransformDirection(normal),transform.position);
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		float distance = 0;
		if(plane.Raycast(ray, out distance)) {
			return ray.direction * distance;
		}

		return Vector3.zero;
	}
}
