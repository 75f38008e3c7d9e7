using UnityEngine;

/// <summary>
/// The city camera's zoom: targetZoom is where it is going (0 far, 1 near), zoom where it is.
/// </summary>
public class CameraZoom : MonoBehaviour
{
	public float zoom = 0f;
	public float targetZoom = 0f;

	public void SetZoom(float value)
	{
		targetZoom = Mathf.Clamp01(value);
	}
}
