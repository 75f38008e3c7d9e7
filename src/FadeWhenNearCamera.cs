using UnityEngine;

/// <summary>
/// Fades a building that stands between the camera and the view.
/// </summary>
public class FadeWhenNearCamera : MonoBehaviour
{
	public Shader shader;
	public Shader grayscaleShader;
	public Bounds bounds;

	public void SetFade(float alpha)
	{
	}

	public void ClearFade()
	{
	}
}
