using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Item picker for a spot of the selected lot: one icon per item of the catalogue, named after
/// it; a click previews the item on the spot. Reached through static methods, like the building
/// menu.
/// </summary>
public class UIItemMenu : UILotMenu
{
	public GameObject itemIcon = null;
	private UIGrid m_grid;
	private GameObject m_target;

	private Dictionary<string, GameObject> m_icons = new Dictionary<string, GameObject>();

	private static UIItemMenu s_instance = null;

	protected override void Awake()
	{
		base.Awake();
		m_grid = gameObject.GetComponentInChildren<UIGrid>();
	}
	protected override void Start()
	{
		base.Start();
		CreateIcons();
	}
	void OnEnable()
	{
		s_instance = this;
		RegisterMenu(this);
	}
	void OnDisable()
	{
		UnregisterMenu(this);
		s_instance = null;
	}

	public static void Show()
	{
		ShowMenu(s_instance);
	}

	/// <summary>
	/// Points the menu and its confirm button at the spot, and shows the unlocked items with their
	/// prices, red when the studs fall short.
	/// </summary>
	public static void SetTarget(GameObject target)
	{
		if (s_instance)
		{
			s_instance.m_target = target;
			s_instance.confirm.target = target;

			int budget = SingletonBehaviour<User>.instance.GetStuds();
			foreach (KeyValuePair<string, GameObject> pair in s_instance.m_icons)
			{
				pair.Value.SetActive(SingletonBehaviour<ItemController>.instance.IsUnlocked(pair.Key));
				UILabel label = pair.Value.GetComponentsInChildren<UILabel>(true)[0];
				label.color = budget < SingletonBehaviour<ItemController>.instance.GetItemPrice(pair.Key) ? Color.red : Color.white;
			}
			s_instance.m_grid.Reposition();
		}
	}

	/// <summary>
	/// Greys out every item not named, which can then not be picked.
	/// </summary>
	public static void SetSolo(string[] names)
	{
		if (s_instance)
		{
			List<string> solo = new List<string>(names);
			foreach (KeyValuePair<string, GameObject> pair in s_instance.m_icons)
			{
				bool allowed = solo.Contains(pair.Key);
				pair.Value.GetComponent<BoxCollider>().enabled = allowed;
				pair.Value.GetComponentInChildren<UISprite>().color = allowed ? Color.white : Color.gray;
			}
		}
	}

	void CreateIcons()
	{
		foreach (string name in SingletonBehaviour<ItemController>.instance.GetItemList())
		{
			GameObject icon = Instantiate(itemIcon) as GameObject;
			icon.name = name;
			icon.transform.parent = m_grid.transform;
			icon.transform.localPosition = Vector3.zero;
			icon.transform.localScale = Vector3.one;

			UIButtonMessage message = icon.GetComponent<UIButtonMessage>();
			message.target = gameObject;
			message.functionName = "OnSelectItem";
			icon.GetComponentInChildren<UILabel>().text = SingletonBehaviour<ItemController>.instance.GetItemPrice(name).ToString() + "$";
			m_icons.Add(name, icon);
		}
		m_grid.Reposition();
	}

	void OnSelectItem(GameObject icon)
	{
		m_target.GetComponent<ItemLot>().SetPreview(icon.name);
	}
}
