using UnityEngine;

/// <summary>
/// Base of the menus a selected lot opens (buildings, items): one is shown at a time.
/// </summary>
public class UILotMenu : MonoBehaviour
{
	public UIConfirmConstruction confirm;
	public UILotInputUnselect unselect;

	protected virtual void Awake()
	{
	}

	protected virtual void Start()
	{
	}

	protected static void RegisterMenu(UILotMenu menu)
	{
	}

	protected static void UnregisterMenu(UILotMenu menu)
	{
	}

	protected static void ShowMenu(UILotMenu menu)
	{
	}

	public static void Hide()
	{
	}
}
