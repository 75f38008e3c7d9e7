using UnityEngine;

/// <summary>
/// A spot of a building's model where an item can be placed. Its own renderers mark it while it
/// is empty; the item placed, or the one previewed from the item menu, is a child model.
/// </summary>
public class ItemLot : MonoBehaviour
{
	public string id { get; set; }

	private string m_itemName = null;
	private string m_previewName = null;
	private GameObject m_model = null;

	public bool empty { get { return m_itemName == null; } }

	/// <summary>
	/// Shows a saved item, without charging for it.
	/// </summary>
	public void Init(string name)
	{
		m_itemName = name;
		m_previewName = null;
		ShowModel(name);
		SetItemHidden(true);
	}

	public void SetItemHidden(bool hidden)
	{
		foreach (Renderer r in GetComponents<Renderer>())
		{
			r.enabled = !hidden;
		}
	}

	/// <summary>
	/// Shows the item picked in the item menu until it is bought or dropped.
	/// </summary>
	public void SetPreview(string name)
	{
		m_previewName = name;
		ShowModel(name);
	}

	/// <summary>
	/// Buys the previewed item, if any: the studs are taken and the item saved under the lot and
	/// this spot.
	/// </summary>
	public void Purchase()
	{
		if (m_previewName == null)
		{
			return;
		}
		int price = SingletonBehaviour<ItemController>.instance.GetItemPrice(m_previewName);
		if (SingletonBehaviour<User>.instance.HasStuds(price))
		{
			SingletonBehaviour<User>.instance.RemoveStuds(price);
			Lot lot = transform.GetComponentInParents<Lot>();
			SingletonBehaviour<ItemController>.instance.AddItemToLot(lot.id, new BuildingItem(id, m_previewName));
			m_itemName = m_previewName;
			m_previewName = null;
			SetItemHidden(true);
			SingletonBehaviour<User>.instance.Save();
			Messenger<CityAudio.Audio, string>.Broadcast("Audio", CityAudio.Audio.Decoration, null, MessengerMode.DONT_REQUIRE_LISTENER);
		}
		else
		{
			Messenger.Broadcast("UI_NoStud", MessengerMode.DONT_REQUIRE_LISTENER);
		}
	}

	/// <summary>
	/// Drops the preview and shows the placed item again.
	/// </summary>
	public void Reset()
	{
		if (m_previewName != null)
		{
			m_previewName = null;
			ShowModel(m_itemName);
		}
	}

	/// <summary>
	/// A click on the spot of the selected lot opens the item menu for it.
	/// </summary>
	void OnClick()
	{
		if (transform.GetComponentInParents<Lot>().selected)
		{
			UIItemMenu.Show();
			UIItemMenu.SetTarget(gameObject);
		}
	}

	void ShowModel(string name)
	{
		if (m_model != null)
		{
			DestroyImmediate(m_model);
		}
		m_model = name == null ? null : SingletonBehaviour<ItemController>.instance.CreateItem(name);
		if (m_model != null)
		{
			m_model.transform.parent = transform;
			m_model.transform.localPosition = Vector3.zero;
			m_model.transform.localRotation = Quaternion.identity;
		}
	}
}
