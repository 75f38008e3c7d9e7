/*
 * On click, asks the hosting page to run its showLegoLogin function.
 */
using UnityEngine;

public class ShowLoginPopup : MonoBehaviour {
	
	void OnClick()
	{
		Application.ExternalCall("showLegoLogin", string.Empty );
	}
}
