using UnityEngine;

/// <summary>
/// The round's score.
/// </summary>
public class Scoring : MonoBehaviour
{
	public int score = 0;
}
