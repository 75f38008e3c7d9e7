using UnityEngine;

public class UIItemMenu : UILotMenu
{
	public static void SetSolo(string[] names)
	{
	}
}
