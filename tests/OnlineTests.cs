/*
 * Checks the link to the hosting web page through WebPage. Its calls list records the text of each
 * call made to the page, config supplies configuration values and sign decides how tokens are
 * signed. Sent matches calls by prefix. The tests cover saving while signed in, reading
 * configuration, signed score sending, failure handling, event tracking and the licence check.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class OnlineTests
{
	static bool Sent(string start) { return WebPage.calls.Exists(c => c.StartsWith(start)); }

	[Fact]
	public void ProgressSavedSignedInComesBackFromThePageOnTheNextStartAndTheCityIsBuiltFromIt()
	{
		Play.Fresh();
		Play.Load("City");
		// Signed out, saving sends no state to the page. After login the 300 studs are saved, and
		// the local copy is deleted so the next start can only get it from the page.
		User.instance.Save();
		Assert.False(Sent("legoAPI.SetState"));
		Steps.Login();
		Assert.Contains("console.log(signed in as player)", WebPage.calls);
		User.instance.AddStuds(300);
		User.instance.Save();
		PlayerPrefs.DeleteKey(User.DEFAULT_ID);
		PlayerPrefs.Save();

		Play.Restart();
		Play.Load("City");
		// The new start begins at Intro until login. Two seconds after login the page's progress
		// completes the tutorial, and it persists with 300 studs.
		Assert.Equal(TutorialStage.Intro, User.instance.GetTutorialStage());
		Steps.Login();
		Engine.RunSeconds(2f);
		Assert.Equal(TutorialStage.Completed, TutorialController.instance.stage);
		User.instance.Save();
		Play.Restart();
		Play.Load("Garage");
		Assert.Equal(300, User.instance.GetStuds());
		Assert.Equal(TutorialStage.Completed, User.instance.GetTutorialStage());
	}

	[Fact]
	public void ConfigVariablesComeFromThePageAlsoAfterACityReload()
	{
		Play.Fresh();
		// Set before the first load. Loading City twice checks the lookup still works after a
		// reload, and an unknown key gives an empty string.
		WebPage.config["manifestURI"] = "bundles/manifest";
		Play.Load("City");
		Play.Load("City");
		Assert.Equal("bundles/manifest", LegoAPI.instance.GetConfigVariable("manifestURI"));
		Assert.Equal(string.Empty, LegoAPI.instance.GetConfigVariable("cachingLicenseURI"));
		Assert.DoesNotContain(Debug.messages, m => m.StartsWith("Error: ArgumentException"));
	}

	[Fact]
	public void AScoreReachesThePageWithASignedToken()
	{
		Play.Fresh();
		Play.Load("City");
		Steps.Login();
		LegoAPI.instance.Deposit(100);
		LegoAPI.instance.SendScore(JobType.Police, 1200);
		Engine.RunSeconds(1.2f);
		// Tokens are numbered in request order: t1 for the deposit, t2 for the score.
		Assert.True(Sent("legoAPI.AddCurrency(100, t1, "));
		// The checksum is SHA-512 of the text followed by the key.
		byte[] hash = System.Security.Cryptography.SHA512.HashData(System.Text.Encoding.Unicode.GetBytes("501200t2" + Online.PageKey));
		// The hashed text joins 50, 1200 and t2. The hash bytes are read back as UTF-16 text with
		// Encoding.Unicode, not written as hex.
		Assert.Contains("legoAPI.SetHighScore(50-1200, t2, " + System.Text.Encoding.Unicode.GetString(hash) + ")", WebPage.calls);
	}

	[Fact]
	public void NoScoreIsSentSignedOutNorWithATokenSignedWithAnotherKey()
	{
		Play.Fresh();
		Play.Load("City");
		// Signed out, no token is even requested.
		LegoAPI.instance.SendScore(JobType.Police, 1200);
		Engine.RunSeconds(1.2f);
		Assert.False(Sent("legoAPI.GetToken"));

		Steps.Login();
		// Signing with a different key still requests a token but sends no score.
		WebPage.sign = token => LegoAPI.instance.CalculateChecksum(token, "ANOTHER_KEY");
		LegoAPI.instance.SendScore(JobType.Fire, 900);
		Engine.RunSeconds(1.2f);
		Assert.True(Sent("legoAPI.GetToken(SetHighScore, 56-900)"));
		Assert.False(Sent("legoAPI.SetHighScore"));
	}

	[Fact]
	public void APageFailureShowsTheServiceFailScene()
	{
		Play.Fresh();
		Play.Load("City");
		Steps.Fail();
		Assert.Equal("ServiceFail", Application.loadedLevelName);
	}

	[Fact]
	public void EventsAreTrackedOnThePageWithAnOptionalLabelAndValue()
	{
		Play.Fresh();
		Play.Load("City");
		// Built in code with a collider so the click reaches it. The click logs the NA01 label
		// with value 0, and an event without a label logs an empty label.
		GameObject icon = new GameObject("MissionIcon", typeof(BoxCollider));
		icon.AddComponent<ShowMissionProgressOnClick>().id = "NA01";
		Steps.Click("MissionIcon");
		AnalyticsManager.instance.LogEvent(new Dictionary<string, string> { { "category", "Police" }, { "action", "Completed" }, { "value", "1200" } });
		Assert.Contains("_gaq.push(_trackEvent, Neighborhoods, MissionClicked, NA01, 0)", WebPage.calls);
		Assert.Contains("_gaq.push(_trackEvent, Police, Completed, , 1200)", WebPage.calls);
	}

	[Fact]
	public void TheLicenceCheckAnswersNotLicensed()
	{
		Play.Fresh();
		Play.Load("City");
		// The licence check must log return code 11 and never report the application as licensed.
		Assert.Contains("Log: The Application is NOT Licensed - Return Code: 11", Debug.messages);
		Assert.DoesNotContain(Debug.messages, m => m.Contains("Application is Licensed"));
	}
}
