using UnityEngine;

/// <summary>
/// A place in the city the player can select: a click selects it (the lot selected before is
/// unselected) and Unselect leaves it. Its models sit in a child made in Awake.
/// </summary>
public class Lot : MonoBehaviour
{
	public string id;

	protected Transform m_modelContainer;
	protected bool m_selected = false;

	private static Lot s_current = null;

	public Transform modelContainer { get { return m_modelContainer; } }
	public bool selected { get { return m_selected; } }

	protected virtual void Awake()
	{
		m_modelContainer = new GameObject("Model").transform;
		m_modelContainer.parent = transform;
		m_modelContainer.localPosition = Vector3.zero;
		m_modelContainer.localRotation = Quaternion.identity;
	}

	protected virtual void Start()
	{
	}

	/// <summary>
	/// The click NGUI delivers to the lot's collider; a disabled lot (locked neighborhood, lite)
	/// ignores it.
	/// </summary>
	void OnClick()
	{
		if (!enabled || s_current == this)
		{
			return;
		}
		Lot previous = s_current;
		s_current = this;
		if (previous != null)
		{
			previous.OnUnselectLot(false);
		}
		OnSelectLot();
	}

	/// <summary>
	/// Leaves the selected lot: the camera is freed and the menus hidden.
	/// </summary>
	public static void Unselect()
	{
		Lot lot = s_current;
		s_current = null;
		if (lot != null)
		{
			lot.OnUnselectLot(true);
		}
	}

	public virtual void OnSelectLot()
	{
	}

	public virtual void OnUnselectLot(bool swap)
	{
	}
}
