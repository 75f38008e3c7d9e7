using UnityEngine;

/// <summary>
/// The tutorial's arrow: each frame it sits at its target plus offset (UI pixels); a target in the
/// world is projected through the main camera onto the screen. It starts hidden.
/// </summary>
public class UITutorialArrow : MonoBehaviour
{
	public Transform target;
	public bool targetIsInWorldSpace = false;
	public Vector3 offset = Vector3.zero;

	private bool m_hidden = false;

	public bool hidden { get { return m_hidden; } }

	void Awake()
	{
		SetHidden(true);
	}

	void LateUpdate()
	{
		if (target == null)
		{
			return;
		}
		if (targetIsInWorldSpace)
		{
			Vector3 screen = Camera.main.WorldToScreenPoint(target.position);
			transform.localPosition = new Vector3(screen.x - Screen.width * 0.5f, screen.y - Screen.height * 0.5f, 0f) + offset;
		}
		else
		{
			transform.position = target.position;
			transform.localPosition += offset;
		}
	}

	/// <summary>
	/// Shows or hides the arrow's widgets; the arrow itself stays active, so it is still found.
	/// </summary>
	public void SetHidden(bool hidden)
	{
		m_hidden = hidden;
		foreach (UIWidget widget in GetComponentsInChildren<UIWidget>())
		{
			widget.enabled = !hidden;
		}
	}
}
