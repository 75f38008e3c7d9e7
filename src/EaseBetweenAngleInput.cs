using UnityEngine;

/// <summary>
/// Drives the EaseBetweenAngle scenery under the pointer, seen from this camera: each frame it
/// reads the scroll wheel, which turns it; a drag begun on it swings it after the pointer, where
/// its drag is set; a press on it released where it was pressed clicks it, where its click is
/// set, first telling it from the press's hit point which way to swing.
/// </summary>
[RequireComponent(typeof(Camera))]
public class EaseBetweenAngleInput : MonoBehaviour
{
	EaseBetweenAngle m_pressed;
	Vector3 m_pressPosition;
	Vector3 m_hitPoint;
	float m_hitAngle;

	void Update()
	{
		Ray ray = camera.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		EaseBetweenAngle under = Physics.Raycast(ray, out hit) ? hit.collider.GetComponent<EaseBetweenAngle>() : null;
		// Every frame: the wheel at 0 leaves its time alone and lets the angle settle toward it.
		if (under != null) under.OnScrollWheel();
		if (under != null && Input.GetMouseButtonDown(0))
		{
			m_pressed = under;
			m_pressPosition = Input.mousePosition;
			m_hitPoint = hit.point;
			m_hitAngle = under.CurrentAngle;
		}
		if (m_pressed == null) return;
		if (Input.GetMouseButton(0))
		{
			if (m_pressed.drag) m_pressed.OnDrag(ray, m_pressed.transform.position, m_hitPoint, m_hitAngle);
			return;
		}
		if (m_pressed.click && Input.mousePosition == m_pressPosition)
		{
			m_pressed.SendMessage("Direction", m_hitPoint, SendMessageOptions.DontRequireReceiver);
			m_pressed.OnClick();
		}
		m_pressed = null;
	}
}
