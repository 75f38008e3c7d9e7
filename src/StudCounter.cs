using UnityEngine;

/// <summary>
/// The studs collected in the round.
/// </summary>
public class StudCounter : MonoBehaviour
{
	public int studs = 0;

	public void SetEnable(bool e)
	{
	}
}
