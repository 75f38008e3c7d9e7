using UnityEngine;

/// <summary>
/// Keeps the minigame camera behind the player.
/// </summary>
public class CameraFollow : MonoBehaviour
{
	public bool transition = false;
}
