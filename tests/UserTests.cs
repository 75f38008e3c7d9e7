/*
 * Checks that User progress survives a save and a reload, and how it handles bad input, an absent
 * or empty save, and Purge. Studs, building types, unlocks and tutorial stage are all covered.
 * Play.Restart sits between each save and its load, so the asserted values come from storage
 * rather than from the old instance. The round trip runs once for each save format.
 */
using UnityEngine;
using Xunit;

public class UserTests
{
	// Stands for the controllers that keep their part of the save (as MissionController does).
	static void Listen(UserData data) { }

	[Theory]
	[InlineData(UserSaveFormat.Prefs)]
	[InlineData(UserSaveFormat.Xml)]
	[InlineData(UserSaveFormat.Json)]
	public void ProgressIsSavedAndLoadedAgain(UserSaveFormat format)
	{
		// Save and load events are static, so their subscriptions outlive this test and are
		// removed in finally.
		User.onWillSave += Listen;
		User.onDidLoad += Listen;
		try
		{
			Play.Fresh(format);
			Play.Load("City");
			User user = User.instance;
			user.AddStuds(120);
			user.SetBuildingType("NA01_1", BuildingType.School);
			user.SetNeighborhoodUnlocked("NC01", true);
			user.SetMinifigUnlocked("policeA", true);
			user.SetPromoUnlocked("BONUS", true);
			user.SetTutorialStage(TutorialStage.Jobs);
			user.Save();

			Play.Restart();
			Play.Load("City");
			user = User.instance;
			Assert.Equal(120, user.GetStuds());
			Assert.Equal(BuildingType.School, user.GetBuildingType("NA01_1"));
			// A lot that was never set reads back as None.
			Assert.Equal(BuildingType.None, user.GetBuildingType("NA01_2"));
			Assert.True(user.GetNeighborhoodUnlocked("NC01"));
			Assert.True(user.GetMinifigUnlocked("policeA"));
			Assert.True(user.GetPromoUnlocked("BONUS"));
			Assert.Equal(TutorialStage.Jobs, user.GetTutorialStage());
		}
		finally
		{
			User.onWillSave -= Listen;
			User.onDidLoad -= Listen;
		}
	}

	[Fact]
	public void AUserWithNoListenerSavesAndLoadsItsUnlocks()
	{
		Play.Fresh();
		// The User is built directly rather than by a scene, so no listener is subscribed.
		User user = new GameObject("User").AddComponent<User>();
		user.SetBuildingType("NA01_1", BuildingType.School);
		user.SetPromoUnlocked("BONUS", true);
		user.Save();

		Play.Restart();
		user = new GameObject("User").AddComponent<User>();
		Assert.Equal(BuildingType.School, user.GetBuildingType("NA01_1"));
		Assert.True(user.GetPromoUnlocked("BONUS"));
	}

	[Fact]
	public void NegativeStudsAreRefusedWithAnError()
	{
		Play.Fresh();
		Play.Load("City");
		User user = User.instance;
		user.AddStuds(50);
		// Adding -10 and removing -10 are both refused, so the balance stays 50; each refusal logs
		// one error, which gives two.
		user.AddStuds(-10);
		user.RemoveStuds(-10);
		Assert.Equal(50, user.GetStuds());
		Assert.Equal(2, Debug.messages.FindAll(m => m.StartsWith("Error: Can't")).Count);
		// The balance is exactly 50, so 51 is not available.
		Assert.False(user.HasStuds(51));
	}

	[Fact]
	public void AMissingOrEmptySaveKeepsAFreshUser()
	{
		// The Garage: the City's tutorial would give a fresh user the School's studs.
		Play.Fresh(UserSaveFormat.Xml, TutorialStage.Intro);
		Play.Load("Garage");
		Assert.Equal(0, User.instance.GetStuds());

		Play.Fresh(UserSaveFormat.Prefs, TutorialStage.Intro);
		// A key that exists but holds no data must still load as a fresh user at Intro.
		PlayerPrefs.SetString(User.DEFAULT_ID, string.Empty);
		Play.Load("Garage");
		Assert.Equal(0, User.instance.GetStuds());
		Assert.Equal(TutorialStage.Intro, User.instance.GetTutorialStage());
	}

	[Fact]
	public void PurgeResetsTheUserAndRemovesThePrefsKeyAndTheNextSaveKeepsNoUnlock()
	{
		Play.Fresh();
		Play.Load("City");
		User user = User.instance;
		user.AddStuds(300);
		user.SetBuildingType("NA01_1", BuildingType.School);
		user.SetNeighborhoodUnlocked("NC01", true);
		user.SetMinifigUnlocked("raceCarDriver", true);
		user.SetPromoUnlocked("SURPRISE", true);
		user.Save();
		Assert.True(PlayerPrefs.HasKey(User.DEFAULT_ID));

		// Purge clears the studs and deletes the prefs key at once, before any further save.
		user.Purge();
		Assert.Equal(0, user.GetStuds());
		Assert.False(PlayerPrefs.HasKey(User.DEFAULT_ID));
		user.Save();
		Play.Restart();
		Play.Load("Garage");
		user = User.instance;
		// A save made after the purge carries none of the earlier unlocks or building types.
		Assert.Equal(BuildingType.None, user.GetBuildingType("NA01_1"));
		Assert.False(user.GetNeighborhoodUnlocked("NC01"));
		Assert.False(user.GetMinifigUnlocked("raceCarDriver"));
		Assert.False(user.GetPromoUnlocked("SURPRISE"));
	}
}
