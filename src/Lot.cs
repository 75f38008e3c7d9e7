using UnityEngine;

/// <summary>
/// A place in the city the player can select: a click selects it (the lot selected before is
/// unselected) and Unselect leaves it.
/// </summary>
public class Lot : MonoBehaviour
{
	public string id;

	protected Transform m_modelContainer;
	protected bool m_selected = false;

	public Transform modelContainer { get { return m_modelContainer; } }

	protected virtual void Awake()
	{
	}

	protected virtual void Start()
	{
	}

	public virtual void OnSelectLot()
	{
	}

	public virtual void OnUnselectLot(bool swap)
	{
	}
}
