using UnityEngine;

/// <summary>
/// On the city camera: while input is enabled, a press of the pointer on a vehicle part collects
/// it.
/// </summary>
public class VehiclePartInput : MonoBehaviour
{
	private bool m_inputEnabled = true;

	void Update()
	{
		RaycastHit hit;
		if (m_inputEnabled && Input.GetMouseButtonDown(0) && Physics.Raycast(camera.ScreenPointToRay(Input.mousePosition), out hit))
		{
			VehiclePart part = hit.collider.GetComponent<VehiclePart>();
			if (part != null)
			{
				part.Collect();
			}
		}
	}

	public void SetInputEnabled(bool e)
	{
		m_inputEnabled = e;
	}
}
