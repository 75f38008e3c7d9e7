using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Base of the menus a selected lot opens (buildings, items): one is shown at a time. A hidden
/// menu stays active (its static accessors keep working) and waits below the screen.
/// </summary>
public class UILotMenu : MonoBehaviour
{
	public UIConfirmConstruction confirm;
	public UILotInputUnselect unselect;

	private static readonly Vector3 HIDDEN_OFFSET = new Vector3(0f, -2000f, 0f);
	private static List<UILotMenu> s_menus = new List<UILotMenu>();

	private Vector3 m_shownPosition;
	private bool m_shown = true;

	public bool shown { get { return m_shown; } }

	protected virtual void Awake()
	{
		m_shownPosition = transform.localPosition;
		SetShown(false);
	}

	protected virtual void Start()
	{
	}

	protected static void RegisterMenu(UILotMenu menu)
	{
		if (!s_menus.Contains(menu))
		{
			s_menus.Add(menu);
		}
	}

	protected static void UnregisterMenu(UILotMenu menu)
	{
		s_menus.Remove(menu);
	}

	/// <summary>
	/// Shows the menu and hides the others; null only hides them.
	/// </summary>
	protected static void ShowMenu(UILotMenu menu)
	{
		foreach (UILotMenu m in s_menus)
		{
			m.SetShown(m == menu);
		}
	}

	public static void Hide()
	{
		ShowMenu(null);
	}

	void SetShown(bool b)
	{
		m_shown = b;
		transform.localPosition = b ? m_shownPosition : m_shownPosition + HIDDEN_OFFSET;
	}
}
