using UnityEngine;

/// <summary>
/// Keeps the city camera inside the city.
/// </summary>
public class TopDownBoundingArea : MonoBehaviour
{
	public float smooth = 0f;
}
