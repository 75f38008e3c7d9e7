using UnityEngine;

/// <summary>
/// The city tutorial's own interface.
/// </summary>
public class UICityTutorial : MonoBehaviour
{
	public void SetZoomingEnabled(bool e)
	{
	}
}
