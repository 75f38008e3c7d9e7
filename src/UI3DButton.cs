using UnityEngine;

/// <summary>
/// A button in the 3D world; canceled tells that the press turned into a drag (a pan of the
/// camera), until the next press.
/// </summary>
public class UI3DButton : MonoBehaviour
{
	public bool canceled = false;

	void OnPress(bool pressed)
	{
		if (pressed) canceled = false;
	}

	void OnDrag(Vector2 delta)
	{
		canceled = true;
	}

	void SetColor(Color color)
	{
		foreach (UIWidget widget in GetComponentsInChildren<UIWidget>())
		{
			widget.color = color;
		}
	}
}
