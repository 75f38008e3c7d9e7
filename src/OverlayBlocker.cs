using UnityEngine;

/// <summary>
/// Dims everything but the objects the tutorial points at.
/// </summary>
public class OverlayBlocker : MonoBehaviour
{
	public void Clear()
	{
	}

	public void AddObject(GameObject obj)
	{
	}
}
