/*
 * Passes events to the hosting web page through JavaScript calls: _gaq.push receives
 * "_trackEvent", category, action, label and value, and console.log receives the same array.
 * Example: TrackEvent("Game", "Start", "", 0) sends "_trackEvent", "Game", "Start", "", 0.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GoogleAnalytics : IndestructibleSingletonBehaviour<GoogleAnalytics>
{
		public void TrackEvent (string category, string action, string label, int val)
		{
				List<string> args = new List<string>(new string[] { action, label } );
			
				SendToGoogleAnalytics (category, args, val);
		}

		//var category_action = "_trackEvent", "category", "action", "label", value
		private void SendToGoogleAnalytics (string category, List<string> args, int val)
		{
				ArrayList SendData = new ArrayList (new object[] { "_trackEvent", category });
				
				foreach (string arg in args) {
						SendData.Add (arg);
				}
				SendData.Add(val);
				
				Application.ExternalCall ("_gaq.push", SendData.ToArray());
				Application.ExternalCall("console.log", SendData.ToArray());
		}

}
