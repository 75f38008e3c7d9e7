using UnityEngine;

/// <summary>
/// Shows one of two objects.
/// </summary>
public class UISwap : MonoBehaviour
{
	public void Swap(bool swapped)
	{
	}
}
