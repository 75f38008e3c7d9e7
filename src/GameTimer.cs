using UnityEngine;

/// <summary>
/// The round's clock: remaining time (0 when it runs out) and elapsed time.
/// </summary>
public class GameTimer : MonoBehaviour
{
	public float remaining = 0f;
	public float elapsed = 0f;
}
