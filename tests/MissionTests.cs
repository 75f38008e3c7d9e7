/*
 * Covers City missions and job signs. Missions are dealt to neighborhoods, their progress is shown
 * by the mission icon, and they are completed by winning jobs or by building. The tests also check
 * rewards and what the save keeps across restarts. Build and WinFromSign chain the clicks for
 * placing a building on a lot and for winning a job from its sign and returning. Progress opens
 * the mission menu, reads its text and closes it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class MissionTests
{
	const string Icon = "City/NA01/MissionIcon(Clone)";
	const string Menu = "UIRoot/Camera/BuildingMenu";

	/// <summary>
	/// Waits 2 seconds for the building to go up before unselecting. The "0) Remove" icon clears a
	/// lot.
	/// </summary>
	static void Build(string lot, string icon)
	{
		Steps.Click("City/NA01/Active/Lots/" + lot);
		Steps.Click(Menu + "/Grid/" + icon);
		Steps.Click(Menu + "/Confirm");
		Steps.Wait("2");
		Steps.Click(Menu + "/Unselect");
	}

	/// <summary>Wins the job from its City sign and goes back to the City.</summary>
	static void WinFromSign(string job)
	{
		Steps.Sign(job);
		Steps.Wait("1");
		Steps.Win();
		Steps.Click("Popups/ResultsWin/Buttons/City");
		Steps.Wait("1");
	}

	static LaunchMinigameOnClick[] Signs()
	{
		// Keeps only signs whose parent holds a Job. A sign with no parent would throw here.
		return Object.FindObjectsOfType<LaunchMinigameOnClick>().Where(s => s.transform.parent.GetComponent<Job>() != null).ToArray();
	}

	static string Progress()
	{
		Steps.Click(Icon);
		Engine.Frame();
		string progress = Object.FindObjectOfType<UIMission>().progressMission.text;
		Steps.Click("MissionMenu(Clone)/Exit");
		return progress;
	}

	[Fact]
	public void AMissionShownOnItsSpawnCountsDownAndPaysItsMinifigOnce()
	{
		Play.Fresh();
		Play.Load("City", 5);
		// M01 is dealt to NA01 and needs 2 steps. A Police win makes it 1/2, and the school
		// completes it.
		Assert.Equal("NA01", MissionController.instance.GetActiveMission("M01").neighborhoodId);
		Assert.Equal(3, MissionController.instance.GetActiveMissions().Count);
		Assert.Equal("0/2", Progress());
		WinFromSign("Police");
		Assert.Equal("1/2", Progress());

		Build("NA01_1", "1) School");
		MissionData done = MissionController.instance.GetCompletedMission("M01");
		// The reward is the policeA minifig, shown in the reward popup. The icon goes once the
		// mission is done.
		Assert.True(done.rewarded);
		Assert.True(User.instance.GetMinifigUnlocked("policeA"));
		Assert.Equal("policeA", Host.Find("MissionReward(Clone)/Reward").transform.GetChild(0).name);
		Assert.Null(Host.Find(Icon));
		Assert.Contains("<Id>M01</Id><NeighborhoodId>NA01</NeighborhoodId>", Host.SavedProgress(UserSaveFormat.Prefs));

		// The next start keeps it done and paid, and does not deal it again.
		Play.Restart();
		Play.Load("City");
		Assert.Null(MissionController.instance.GetActiveMission("M01"));
		Assert.True(MissionController.instance.GetCompletedMission("M01").rewarded);
		Assert.Null(Host.Find("MissionReward(Clone)"));
		// 0 studs after the restart shows the reward was not paid again.
		Assert.Equal(0, User.instance.GetStuds());
	}

	[Fact]
	public void OnTheNextStartAMissionKeepsItsNeighborhoodBeforeAnotherTakesOne()
	{
		Play.Fresh();
		Play.Load("City");
		List<MissionData> active = MissionController.instance.GetActiveMissions();
		// Only the last mission keeps a neighborhood before the save. After the restart it must
		// still hold NA01, and no other mission may take NA01 too.
		active.ForEach(m => m.neighborhoodId = null);
		MissionData last = active[active.Count - 1];
		last.neighborhoodId = "NA01";
		User.instance.Save();

		Play.Restart();
		Play.Load("City");
		Assert.Single(MissionController.instance.GetActiveMissions(), m => m.neighborhoodId == "NA01");
		Assert.Equal("NA01", MissionController.instance.GetActiveMission(last.id).neighborhoodId);
	}

	[Fact]
	public void OnceThePoolIsEmptyACompletedMissionIsDealtAgainFromItsDefinition()
	{
		Play.Fresh();
		Play.Load("City");
		// 500 studs unlock NC01. Completing one mission deals M03, and completing another leaves
		// nothing new, so the first is dealt again unrewarded with its default minigames and
		// buildings.
		User.instance.AddStuds(500);
		Steps.Click("City/NC01/Locked/UINeighborhood/Unlock");
		MissionController missions = MissionController.instance;
		MissionData first = missions.GetActiveMissions()[0];
		missions.CompleteMission(first);
		Engine.Frame();
		Assert.NotNull(missions.GetActiveMission("M03"));
		missions.CompleteMission(missions.GetActiveMissions().Find(m => m.id != "M03"));
		Engine.Frame();

		MissionData again = missions.GetActiveMission(first.id);
		Assert.False(again.rewarded);
		Assert.Equal(missions.GetDefaultMission(first.id).minigames, again.minigames);
		Assert.Equal(missions.GetDefaultMission(first.id).buildings, again.buildings);

		// A mission kept with one building type more than there are now copies without it.
		again.buildings = new int[again.buildings.Length + 1];
		Assert.Equal(again.buildings.Length - 1, again.Clone().buildings.Length);
	}

	[Fact]
	public void AMissionCompletedInAMinigameIsPaidInStudsBackInTheCity()
	{
		Play.Fresh();
		Play.Load("City");
		// 250 studs pay for the TV studio. The Fire win completes M02, whose reward of 300 brings
		// the total to 100 + 300 = 400 studs, also saved.
		User.instance.AddStuds(250);
		Build("NA01_1", "2) TvStudio");
		WinFromSign("Fire");
		Assert.True(MissionController.instance.GetCompletedMission("M02").rewarded);
		Assert.Equal("300", Host.Find("MissionReward(Clone)/Reward").GetComponentInChildren<UILabel>().text);
		Assert.Equal(100 + 300, User.instance.GetStuds());
		Assert.Contains("<studs>400</studs>", Host.SavedProgress(UserSaveFormat.Prefs));
	}

	[Fact]
	public void SignsAreDealtOnUnlockAndForAJobBuildingUntilItGoes()
	{
		Play.Fresh();
		Play.Load("City");
		// At start there are Police and Fire signs. Unlocking NC01 deals Coast Guard and Airport
		// signs there.
		Assert.Equal(new[] { JobType.Police, JobType.Fire }, Signs().Select(s => s.type).OrderBy(t => t));
		User.instance.AddStuds(900);
		Steps.Click("City/NC01/Locked/UINeighborhood/Unlock");
		Assert.Equal(new[] { JobType.CoastGuard, JobType.Airport }, Signs().Where(s => s.transform.parent.GetComponent<Job>().id.StartsWith("NC01")).Select(s => s.type).OrderBy(t => t));

		// A police station adds a second Police sign, and after the restart NA01 counts one Police
		// building. Removing it takes both the sign and the count back down.
		Build("NA01_2", "3) PoliceStation");
		Assert.Equal(2, Signs().Count(s => s.type == JobType.Police));
		Play.Restart();
		Play.Load("City", 10);
		Assert.Equal(1, Host.Find("City/NA01").GetComponent<MissionSpawn>().GetNumberBuildings(JobType.Police.ToIndex()));
		Assert.All(Signs(), s => Assert.NotNull(s.transform.parent.GetComponent<Job>()));
		Build("NA01_2", "0) Remove");
		Assert.Equal(1, Signs().Count(s => s.type == JobType.Police));
		Assert.Equal(0, Host.Find("City/NA01").GetComponent<MissionSpawn>().GetNumberBuildings(JobType.Police.ToIndex()));
	}

	[Fact]
	public void ADraggedSignLaunchesNothingAndATappedOneItsJobOnItsNode()
	{
		Play.Fresh();
		Play.Load("City");
		LaunchMinigameOnClick sign = Signs().First(s => s.type == JobType.Police);
		string node = sign.transform.parent.GetComponent<Job>().id;
		// A 6-unit drag launches nothing and leaves the sign clickable.
		Steps.Swipe(Steps.PathOf(sign.transform) + ",6,0");
		Steps.Wait("1");
		Assert.Equal("City", Application.loadedLevelName);
		Assert.True(sign.collider.enabled);

		// A tapped win saves the sign's node as the last completed job, and that node's sign goes
		// away.
		WinFromSign("Police");
		Assert.Contains("<lastCompletedJob>" + node + "</lastCompletedJob>", Host.SavedProgress(UserSaveFormat.Prefs));
		Assert.DoesNotContain(node, Signs().Select(s => s.transform.parent.GetComponent<Job>().id));
	}

	[Fact]
	public void AJobButtonLaunchesTheOnlyDifficultyOrOpensThePicker()
	{
		Play.Fresh();
		Play.Load("City");
		// Fire has a single difficulty, so its button launches the level directly.
		Steps.Click("UIRoot/Camera/Jobs/Fire");
		Steps.Wait("1");
		Assert.Equal("Firefighter_01_M", Application.loadedLevelName);

		for (int i = 0; i < 3; i++)
		{
			Steps.Launch("Police");
			Steps.Win();
		}
		Play.Load("City");
		// After three Police wins the picker opens with only item1 shown, and item1 loads
		// Chase_02_M.
		Steps.Click("UIRoot/Camera/Jobs/Police");
		Assert.True(Host.Find("UIRoot/Camera/MinigamePopup").activeSelf);
		Assert.True(Host.Find("UIRoot/Camera/MinigamePopup/Grid/item1").activeSelf);
		Assert.False(Host.Find("UIRoot/Camera/MinigamePopup/Grid/item2").activeSelf);
		Steps.Click("UIRoot/Camera/MinigamePopup/Grid/item1");
		Steps.Wait("1");
		Assert.Equal("Chase_02_M", Application.loadedLevelName);

		// A job of a lower difficulty shows only its own items after a higher one's.
		for (int i = 0; i < 5; i++)
		{
			Steps.Launch("Police");
			Steps.Win();
		}
		for (int i = 0; i < 3; i++)
		{
			Steps.Launch("Fire");
			Steps.Win();
		}
		Play.Load("City");
		// Police now shows item2. Fire is opened right after Police, so it must hide item2 and
		// show only its own item.
		Steps.Click("UIRoot/Camera/Jobs/Police");
		Assert.True(Host.Find("UIRoot/Camera/MinigamePopup/Grid/item2").activeSelf);
		Steps.Click("UIRoot/Camera/MinigamePopup/Close");
		Steps.Click("UIRoot/Camera/Jobs/Fire");
		Assert.True(Host.Find("UIRoot/Camera/MinigamePopup/Grid/item1").activeSelf);
		Assert.False(Host.Find("UIRoot/Camera/MinigamePopup/Grid/item2").activeSelf);
	}
}
