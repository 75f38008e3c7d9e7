using UnityEngine;

/// <summary>
/// A spot of a building's model where an item can be placed.
/// </summary>
public class ItemLot : MonoBehaviour
{
	public string id { get; set; }

	public bool empty { get { return true; } }

	public void Init(string name)
	{
	}

	public void SetItemHidden(bool hidden)
	{
	}

	public void Purchase()
	{
	}

	public void Reset()
	{
	}
}
