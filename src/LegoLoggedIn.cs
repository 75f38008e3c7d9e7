/*
 * Logs the string passed to onLoggedIn to the page's console.
 */
using UnityEngine;

public class LegoLoggedIn : MonoBehaviour {
	
	
	
	public void onLoggedIn(string str)
	{
		Application.ExternalCall("console.log",str);
	}
}
