using UnityEngine;

/// <summary>
/// Shows one of two objects: swapped shows the second and hides the first.
/// </summary>
public class UISwap : MonoBehaviour
{
	public GameObject first;
	public GameObject second;

	public void Swap(bool swapped)
	{
		first.SetActive(!swapped);
		second.SetActive(swapped);
	}
}
