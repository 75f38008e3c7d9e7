/*
 * Drives the tutorial through scripted steps and checks the saved Prefs progress and the loaded
 * scene after each stage. The steps are waits given in seconds as strings, arrow taps, scrolls,
 * minigame wins and clicks. Each test starts from Play.Fresh at a chosen TutorialStage and loads
 * City, so later stages can be tested without replaying earlier ones. Follow, a wait followed by
 * an arrow tap, is how most stages advance. Saved state is checked by substring matches on the
 * serialized progress, so the assertions depend on the exact element text.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TutorialTests
{
	/// <summary>
	/// Waits the given time, then taps the tutorial arrow.
	/// </summary>
	static void Follow(string seconds)
	{
		Steps.Wait(seconds);
		Steps.Arrow();
	}

	static void AssertSaved(TutorialStage stage)
	{
		// Concatenating the enum writes its name, so Zooming becomes
		// "<tutorialStage>Zooming</tutorialStage>".
		Assert.Contains("<tutorialStage>" + stage + "</tutorialStage>", Host.SavedProgress(UserSaveFormat.Prefs));
	}

	static bool Active(string path)
	{
		// activeInHierarchy is false when the object or any of its parents is inactive.
		return Host.Find(path).activeInHierarchy;
	}

	[Fact]
	public void AFreshStartLocksTheCityAndWalksThroughTheFirstStages()
	{
		Play.Fresh(UserSaveFormat.Prefs, TutorialStage.Intro);
		Play.Load("City");
		// At Intro the Skip button is shown, lot NA01_2 is locked, missions are disabled and the
		// user has 100 studs.
		Assert.True(Active("UIRoot/Camera/Tutorial/Skip"));
		Assert.False(Host.Find("City/NA01/Active/Lots/NA01_2").GetComponent<BuildingLot>().enabled);
		Assert.False(MissionController.instance.enabled);
		Assert.Equal(100, User.instance.GetStuds());

		Follow("1.5");
		Follow("0.5");
		Assert.Equal("1) School", Object.FindObjectOfType<UITutorialArrow>().target.name);
		// Three seconds after the arrow reaches the School, the stage becomes Zooming and the
		// building value 1 is saved.
		Steps.Wait("3");
		AssertSaved(TutorialStage.Zooming);
		Assert.Contains("<buildingValues><int>1</int></buildingValues>", Host.SavedProgress(UserSaveFormat.Prefs));
		Steps.Wait("1");
		// Another second without scrolling leaves the stage at Zooming; only the scroll below
		// moves it on to Jobs.
		AssertSaved(TutorialStage.Zooming);
		Steps.Scroll("1");
		Steps.Wait("1");
		AssertSaved(TutorialStage.Jobs);

		Follow("2");
		Steps.Wait("3");
		// The Jobs stage switches to the tutorial minigame scene, and winning it returns to City
		// at Neighborhoods.
		Assert.Equal(TutorialController.TUT_MINIGAME, Application.loadedLevelName);
		Steps.Win();
		Steps.Click("Popups/ResultsWin/Buttons/City");
		Steps.Wait("1");
		Assert.Equal("City", Application.loadedLevelName);
		AssertSaved(TutorialStage.Neighborhoods);
		Follow("1.5");
		AssertSaved(TutorialStage.MissionBuildings);
		Assert.True(User.instance.GetNeighborhoodUnlocked("NC01"));
	}

	[Fact]
	public void TheTutorialMissionAsksForTheTvStudioAndItsBicycleThenTheFireJobAndPaysOnce()
	{
		Play.Fresh(UserSaveFormat.Prefs, TutorialStage.MissionBuildings);
		Play.Load("City");
		Follow("1.5");
		Steps.Wait("0.5");
		// Before either mission goal is met, the counter reads 0/2.
		Assert.Equal("0/2", Object.FindObjectOfType<UIMission>().progressMission.text);
		Follow("2");
		Follow("1.5");
		Follow("0.5");
		Steps.Wait("3");
		// The arrow should now point at lot L1, where the bicycle is later saved.
		Assert.Equal("L1", Object.FindObjectOfType<UITutorialArrow>().target.name);
		Steps.Arrow();
		Follow("0.5");
		Follow("0.5");
		Steps.Wait("1");
		AssertSaved(TutorialStage.MissionJobs);
		Assert.Contains("<BuildingItem spot=\"L1\" name=\"prefab_bicycle\" />", Host.SavedProgress(UserSaveFormat.Prefs));

		Follow("1.5");
		Steps.Wait("0.5");
		// Placing the bicycle fills one of the two goals, so the counter reads 1/2.
		Assert.Equal("1/2", Object.FindObjectOfType<UIMission>().progressMission.text);
		Follow("2");
		Follow("2.5");
		Steps.Wait("3");
		Assert.Equal(TutorialController.TUT_MISSION_MINIGAME, Application.loadedLevelName);
		Steps.Win();
		Steps.Click("Popups/ResultsWin/Buttons/City");
		Steps.Wait("1");
		AssertSaved(TutorialStage.MinifigShowroom);
		UIMissionReward[] rewards = Object.FindObjectsOfType<UIMissionReward>();
		// Exactly one reward appears after the mission minigame, so the mission pays only once.
		Assert.Single(rewards);
		Assert.Equal(TutorialController.TUT_MISSION_REWARD, rewards[0].target.GetChild(0).name);
	}

	[Fact]
	public void TheShowroomPartAndGarageStagesEndTheTutorial()
	{
		Play.Fresh(UserSaveFormat.Prefs, TutorialStage.MinifigShowroom);
		Play.Load("City");
		Follow("0.5");
		Steps.Wait("1");
		// The MinifigShowroom stage opens Plaza, with the mission reward minifig already unlocked.
		Assert.Equal("Plaza", Application.loadedLevelName);
		Assert.True(User.instance.GetMinifigUnlocked(TutorialController.TUT_MISSION_REWARD));
		Steps.Point("Figures/Figure0");
		Steps.Click("UI/Interaction");
		Follow("0.5");
		Steps.Wait("1");
		AssertSaved(TutorialStage.ShowCustomMinifig);
		Assert.Equal("City", Application.loadedLevelName);

		Follow("0.5");
		AssertSaved(TutorialStage.VehiclePartCollection);
		Steps.Wait("1.5");
		// Collecting the part moves on to VehicleShowroom and loads Garage.
		Steps.Part();
		Steps.Wait("1");
		AssertSaved(TutorialStage.VehicleShowroom);
		Assert.Equal("Garage", Application.loadedLevelName);
		Follow("0.5");
		Steps.Wait("1");
		AssertSaved(TutorialStage.ShowVehicleUnlocked);
		// Unity appends "(Clone)" to instantiated objects, so it is stripped before the prefab
		// name is compared.
		Assert.Equal("prefab_policeTruck", Object.FindObjectOfType<UITutorialArrow>().target.GetComponentInChildren<Vehicle>().name.Replace("(Clone)", ""));
		Follow("0.5");
		AssertSaved(TutorialStage.Completed);
	}

	[Fact]
	public void SkipSavesCompletedAndReloadsTheCityWithoutTheTutorial()
	{
		Play.Fresh(UserSaveFormat.Prefs, TutorialStage.Intro);
		Play.Load("City");
		Steps.Skip();
		AssertSaved(TutorialStage.Completed);
		Assert.Equal("City", Application.loadedLevelName);
		// After a skip, the tutorial UI is hidden, missions run, lot NA01_2 is enabled and at
		// least one mission is active.
		Assert.False(Active("UIRoot/Camera/Tutorial"));
		Assert.True(MissionController.instance.enabled);
		Assert.True(Host.Find("City/NA01/Active/Lots/NA01_2").GetComponent<BuildingLot>().enabled);
		Assert.NotEmpty(MissionController.instance.GetActiveMissions());
	}

	[Fact]
	public void APurgeEndsTheTutorialAndTheNextStartBeginsItAgain()
	{
		Play.Fresh(UserSaveFormat.Prefs, TutorialStage.Jobs);
		Play.Load("City");
		User.instance.Purge();
		// Advances one frame before checking, so the controller removed by the purge is gone.
		Engine.Frame();
		Assert.Null(Object.FindObjectOfType<TutorialController>());

		Play.Restart();
		Play.Load("City");
		// After a restart the tutorial begins again at Intro, and lot NA01_1 carries its tutorial
		// component.
		Assert.Equal(TutorialStage.Intro, TutorialController.instance.stage);
		Assert.NotNull(Host.Find("City/NA01/Active/Lots/NA01_1").GetComponent<BuildingLotTutorial>());
	}
}
