using UnityEngine;

/// <summary>
/// Waits for the player to zoom in.
/// </summary>
public class ZoomTutorial : MonoBehaviour
{
	public void SetUI(UICityTutorial ui)
	{
	}
}
