using UnityEngine;

/// <summary>
/// The button that leaves the selected lot.
/// </summary>
public class UILotInputUnselect : MonoBehaviour
{
	public void SetInputEnabled(bool e)
	{
	}
}
