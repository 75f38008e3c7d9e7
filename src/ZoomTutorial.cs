using UnityEngine;

/// <summary>
/// On the main camera: lets the player zoom and waits until the camera is zoomed in as far as a
/// selected lot brings it (BuildingLot.targetZoom), then moves the tutorial on.
/// </summary>
public class ZoomTutorial : MonoBehaviour
{
	const float ZOOMED_IN = 0.8f;

	private CameraZoom m_zoom;

	public void SetUI(UICityTutorial ui)
	{
		ui.SetZoomingEnabled(true);
	}

	void Start()
	{
		m_zoom = GetComponent<CameraZoom>();
	}

	void Update()
	{
		if (m_zoom.zoom >= ZOOMED_IN)
		{
			SingletonBehaviour<TutorialController>.instance.CompleteZoomTutorial();
			Destroy(this);
		}
	}
}
