using UnityEngine;

/// <summary>
/// The City's online account, analytics and licence objects, the page's failure scene, and the
/// key the host hands the page to sign its tokens.
/// </summary>
public static class Online
{
	/// <summary>The key the page and the game share for tokens: the game's own (a placeholder).</summary>
	public const string PageKey = "PRIMARY_KEY_PLACEHOLDER";

	public static void Build()
	{
		WebPage.sign = token => SingletonBehaviour<LegoAPI>.instance.CalculateChecksum(token, PageKey);
		new GameObject("AnalyticsManager").AddComponent<AnalyticsManager>();
		new GameObject("GoogleAnalytics").AddComponent<GoogleAnalytics>();
		new GameObject("LoginButton", typeof(BoxCollider)).AddComponent<ShowLoginPopup>();
		new GameObject("Zirconia").AddComponent<InitZirconia>();
	}

	/// <summary>"ServiceFail": the page's failure screen, with the persistent services of every scene.</summary>
	public static void ServiceFail()
	{
		Scenes.Persistent();
	}
}
