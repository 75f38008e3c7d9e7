using UnityEngine;

public static partial class Steps
{
	/// <summary>Clicks the login button; the page signs the player in and hands back the account's progress.</summary>
	public static void Login()
	{
		Click("LoginButton");
		Engine.Run(3);
	}

	/// <summary>The page's service fails; the game shows the ServiceFail scene.</summary>
	public static void Fail()
	{
		WebPage.Fail();
		Engine.Run(2);
	}

	/// <summary>The page sends "Purge" to the User object (as its SendMessage to the player does): the progress is wiped.</summary>
	public static void Purge()
	{
		GameObject.Find("User").SendMessage("Purge");
		Engine.Frame();
	}
}
