using UnityEngine;
using System.Collections.Generic;


public class AnalyticsManager : IndestructibleSingletonBehaviour<AnalyticsManager>
{
		private string[] games = { "Fire", "Raid", "Racer", "Police", "Emergency", "Airport", "coastguard" };
	
		protected override void Awake ()
		{
				base.Awake ();
		}

		/// <summary>
		/// Logs the event to the GoogleAnalytics instance.
		/// 
		/// Parameters for the Dictionary<string, string> args are :
		/// "category", "action", "value" and optionally "label" (defaults to empty string)
		/// </summary>
		public void LogEvent (Dictionary<string, string> args)
		{
				// "value" is optional and defaults to 0. Convert.ToInt32 throws on non-numeric
				// text.
				int val = (args.ContainsKey ("value") ? System.Convert.ToInt32 (args ["value"]) : 0);
				string label = (args.ContainsKey ("label") ? args ["label"] : string.Empty);
				
				// "category" and "action" must be present, or the dictionary lookup throws
				// KeyNotFoundException.
				SingletonBehaviour<GoogleAnalytics>.instance.TrackEvent (args ["category"], args ["action"], label, val);
	 	}

}
