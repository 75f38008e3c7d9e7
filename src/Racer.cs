using UnityEngine;

/// <summary>
/// The player in a race.
/// </summary>
public class Racer : MonoBehaviour
{
	public float speed = 0f;
	public float maxSpeed = 1f;
	public float skid = 0f;
}
