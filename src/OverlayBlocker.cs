using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// On the main camera: while enabled it dims everything but the objects the tutorial points at. It
/// takes no taps, so the player can still reach what a step asks for.
/// </summary>
public class OverlayBlocker : MonoBehaviour
{
	private List<GameObject> m_objects = new List<GameObject>();

	public List<GameObject> objects { get { return m_objects; } }

	public void Clear()
	{
		m_objects.Clear();
	}

	public void AddObject(GameObject obj)
	{
		m_objects.Add(obj);
	}
}
