using UnityEngine;

/// <summary>
/// The city tutorial's own interface, on the UI root: while zooming is on, the wheel (pinch) zooms
/// the camera though its other input is off; its Skip button sends "SkipTutorial" here.
/// </summary>
public class UICityTutorial : MonoBehaviour
{
	private bool m_zooming = false;

	public void SetZoomingEnabled(bool e)
	{
		m_zooming = e;
	}

	void Update()
	{
		if (m_zooming)
		{
			CameraZoom zoom = Camera.main.GetComponent<CameraZoom>();
			zoom.SetZoom(zoom.targetZoom + Input.GetAxis("Mouse ScrollWheel"));
		}
	}

	void SkipTutorial()
	{
		Messenger.Broadcast("SkipTutorial", MessengerMode.DONT_REQUIRE_LISTENER);
	}
}
