using UnityEngine;

/// <summary>
/// A zone that scales the speed of the vehicle in it.
/// </summary>
public class SpeedEvent : MonoBehaviour
{
	public float amount = 1f;
}
