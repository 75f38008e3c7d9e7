using UnityEngine;

/// <summary>
/// The studs collected in the round; counting stops when the round ends.
/// </summary>
public class StudCounter : MonoBehaviour
{
	public int studs = 0;

	bool m_enabled = true;

	public void SetEnable(bool e)
	{
		m_enabled = e;
	}

	public void Add(int amount)
	{
		if (m_enabled) studs += amount;
	}
}
