using UnityEngine;

/// <summary>
/// Drives the Runner on the same object at maxSpeed.
/// </summary>
public class Movement : MonoBehaviour
{
	public float maxSpeed = 10f;
	public bool fixedUpdate = true;
}
