using UnityEngine;

/// <summary>
/// Moves the tutorial on when its level is won.
/// </summary>
public class MinigameTutorial : MonoBehaviour
{
	public void CompleteTutorial()
	{
	}
}
