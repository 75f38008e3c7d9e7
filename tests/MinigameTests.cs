/*
 * Exercises minigame rounds: launching with a loading screen, how wins pick the next difficulty,
 * and the CompleteLevel message that ends a round. It also covers the timer, the cargo check, the
 * pause and results popups, and boot scenes. Saved progress is read as Prefs text with
 * Host.SavedProgress, where the wins list records counted wins.
 */
using UnityEngine;
using Xunit;

public class MinigameTests
{
	/// <summary>
	/// Uses activeInHierarchy, so a child of a hidden popup counts as inactive.
	/// </summary>
	static bool Active(string path) { return Host.Find(path).activeInHierarchy; }

	[Fact]
	public void LaunchShowsTheJobWhileLoadingALevelOfTheEarnedDifficulty()
	{
		Play.Fresh();
		Play.Load("City");
		MinigameLauncher.instance.Launch(JobType.Police);
		// After one frame the loading screen shows the job's art and text. By frame 3 the level is
		// loaded, the screen is gone and the level is saved as current.
		Engine.Frame();
		UILoading loading = Object.FindObjectOfType<UILoading>();
		Assert.Equal("Police", loading.art.mainTexture.name);
		Assert.Equal("loading chase", loading.status.text);
		Engine.Run(3);
		Assert.Equal("Chase_01_M", Application.loadedLevelName);
		Assert.Null(Object.FindObjectOfType<UILoading>());
		Assert.Equal("Chase_01_M", User.instance.GetCurrentLevel());
	}

	[Fact]
	public void WinsAddUpToTheNextDifficultyButAReplayDoesNotCount()
	{
		Play.Fresh();
		Play.Load("City");
		for (int i = 0; i < 3; i++)
		{
			Steps.Launch("Police");
			Steps.Win();
		}
		// Three wins are counted, but the Retry win is a replay and leaves wins at 3. The next
		// launch goes to Chase_02_M.
		Steps.Click("Popups/ResultsWin/Buttons/Retry");
		Engine.Run(5);
		Assert.Equal("Chase_01_M", Application.loadedLevelName);
		Steps.Win();
		Assert.Contains("<wins><int>3</int>", Host.SavedProgress(UserSaveFormat.Prefs));
		Steps.Launch("Police");
		Assert.Equal("Chase_02_M", Application.loadedLevelName);
	}

	[Fact]
	public void AWonRoundPaysTheStudsAndTheRewardAndShowsTheWinPopupAfterTheOutro()
	{
		Play.Fresh();
		Play.Load("City");
		Steps.Launch("Police");
		Engine.RunSeconds(3f);
		Object.FindObjectOfType<StudCounter>().Add(7);
		// Read before the round ends. The int cast drops the fraction, so the score is 7 studs
		// plus the whole seconds left.
		int secondsLeft = (int)Object.FindObjectOfType<GameTimer>().remaining;
		Messenger<bool>.Broadcast("CompleteLevel", true);
		// 107 is the 7 counted studs plus the rest paid for the win. The win popup appears only
		// after the 2.1 second outro.
		Assert.Equal(107, User.instance.GetStuds());
		Assert.Equal(7 + secondsLeft, Object.FindObjectOfType<Scoring>().score);
		Assert.False(Active("Popups/ResultsWin"));
		Engine.RunSeconds(2.1f);
		Assert.True(Active("Popups/ResultsWin"));
		Assert.False(Active("Popups/Pause"));
		Assert.Equal("107$", Host.Find("HUD/Studs").GetComponent<UILabel>().text);
		Assert.Contains("<studs>107</studs>", Host.SavedProgress(UserSaveFormat.Prefs));
		Assert.Contains("<wins><int>1</int>", Host.SavedProgress(UserSaveFormat.Prefs));
	}

	[Fact]
	public void TheTimerEndsTheRoundAsALossAtExactlyZeroAndStopsWithIt()
	{
		Play.Fresh();
		Play.Load("Emergency_01");
		GameTimer timer = Object.FindObjectOfType<GameTimer>();
		StudCounter counter = Object.FindObjectOfType<StudCounter>();
		// Stops half a second short of 2 seconds plus the round length. One more second passes the
		// end, and remaining must read exactly 0, not a negative value.
		Engine.RunSeconds(2f + LevelScene.RoundLength(JobType.Emergency) - 0.5f);
		Assert.False(Active("Popups/ResultsLose"));
		Engine.RunSeconds(1f);
		Assert.Equal(0f, timer.remaining);
		Assert.True(Active("Popups/ResultsLose"));
		Assert.True(Active("Popups/ResultsLose/Timer"));
		Assert.False(Active("Popups/ResultsLose/Cargo"));
		float elapsed = timer.elapsed;
		// After the loss the timer's elapsed is frozen and studs added to the counter are ignored.
		counter.Add(5);
		Engine.RunSeconds(1f);
		Assert.Equal(elapsed, timer.elapsed);
		Assert.Equal(0, counter.studs);
		Assert.Contains("<wins><int>0</int>", Host.SavedProgress(UserSaveFormat.Prefs));
	}

	[Fact]
	public void ALostRoundStopsTheCarTheThiefAndTheHoseSoItDoesNotEndAgainAsAWin()
	{
		Play.Fresh();
		Play.Load("Chase_01_M");
		Input.SetAxis("Vertical", 1f);
		Engine.RunSeconds(3f);
		Steps.Lose();
		// The thief's position is taken after the loss and must not change over 10 seconds.
		Vector3 thief = Object.FindObjectOfType<TrackBot>().transform.position;
		Engine.RunSeconds(10f);
		Assert.Equal(thief, Object.FindObjectOfType<TrackBot>().transform.position);
		Assert.True(Active("Popups/ResultsLose"));
		Assert.False(Active("Popups/ResultsWin"));
		Assert.Equal(0, User.instance.GetStuds());

		// The throttle is released before the next level so it does not carry over.
		Input.SetAxis("Vertical", 0f);
		Play.Load("Firefighter_01_M");
		Steps.Drag("0,60,678,450");
		// Dragging after the loss must leave Fire1 burning and bring no win. Both jobs then show 0
		// wins.
		Steps.Lose();
		Steps.Drag("0,60");
		Engine.RunSeconds(3f);
		Assert.True(Host.Find("Building/Fire1").activeSelf);
		Assert.False(Active("Popups/ResultsWin"));
		Assert.Equal(0, User.instance.GetStuds());
		Assert.Contains("<wins><int>0</int><int>0</int>", Host.SavedProgress(UserSaveFormat.Prefs));
	}

	[Fact]
	public void ThePlaneLandsWonWithTheCargoItFlewThroughAndLostWithout()
	{
		Play.Fresh();
		Play.Load("Airplane_4_Events_022_M");
		// Steering for 8 seconds flies through one cargo pickup, so the results are a win with the
		// cargo shown.
		Steps.Axis("Horizontal=1");
		Engine.RunSeconds(8f);
		Assert.Equal(1, Object.FindObjectOfType<CargoHold>().cargo);
		Steps.Results();
		Assert.True(Active("Popups/ResultsWin"));
		Assert.True(Active("Popups/ResultsWin/Cargo"));

		// Steering is reset first, so the second flight picks up nothing and lands as a loss
		// because of cargo, not the timer.
		Steps.Axis("Horizontal=0");
		Play.Load("Airplane_4_Events_022_M");
		Steps.Results();
		Engine.Frame();
		Assert.True(Active("Popups/ResultsLose"));
		Assert.True(Active("Popups/ResultsLose/Cargo"));
		Assert.False(Active("Popups/ResultsLose/Timer"));
	}

	[Fact]
	public void PauseShowsTheJobsControlsAndTheSwitchTogglesThem()
	{
		Play.Fresh();
		Play.Load("Chase_01_M");
		// The police job opens on its accelerometer help, and Controls switches to the touch help.
		// The firefighting job has no Controls or Info buttons.
		Steps.Click("Popups/Pause");
		Assert.True(Active("Popups/PauseMenu"));
		Assert.False(Active("Popups/Pause"));
		Assert.True(Active("Popups/PauseMenu/AccelTutorial"));
		Assert.False(Active("Popups/PauseMenu/TouchTutorial"));
		Assert.Equal("policeTurnPause", Host.Find("Popups/PauseMenu/AccelTutorial/AccelerometerImage").GetComponent<UISprite>().spriteName);
		Steps.Click("Popups/PauseMenu/Controls");
		Assert.True(Active("Popups/PauseMenu/TouchTutorial"));
		Assert.False(Active("Popups/PauseMenu/AccelTutorial"));
		Assert.Equal("policeTurnPauseALT", Host.Find("Popups/PauseMenu/TouchTutorial/TouchControllImage").GetComponent<UISprite>().spriteName);
		Steps.Click("Popups/PauseMenu/Resume");
		Assert.False(Active("Popups/PauseMenu"));
		Assert.True(Active("Popups/Pause"));

		Play.Load("Firefighter_01_M");
		Steps.Click("Popups/Pause");
		Assert.False(Active("Popups/PauseMenu/Controls"));
		Assert.False(Active("Popups/PauseMenu/Info"));
		Assert.Equal("firefightingDrag", Host.Find("Popups/PauseMenu/TouchTutorial/TouchControllImage").GetComponent<UISprite>().spriteName);
	}

	[Fact]
	public void PauseHoldsTheRoundStillUntilResumeOrLeavingIt()
	{
		Play.Fresh();
		Play.Load("Chase_01_M");
		Engine.RunSeconds(3f);
		Input.SetAxis("Vertical", 1f);
		Steps.Click("Popups/Pause");
		GameTimer timer = Object.FindObjectOfType<GameTimer>();
		// While paused, neither the player nor the timer moves over 5 seconds, even with the
		// throttle held. After Resume the player gains more than 5 units of z within a second.
		Vector3 at = GameObject.FindWithTag("Player").transform.position;
		float elapsed = timer.elapsed;
		Engine.RunSeconds(5f);
		Assert.Equal(at, GameObject.FindWithTag("Player").transform.position);
		Assert.Equal(elapsed, timer.elapsed);
		Steps.Click("Popups/PauseMenu/Resume");
		Engine.RunSeconds(1f);
		Assert.True(GameObject.FindWithTag("Player").transform.position.z > at.z + 5f);
		Steps.Click("Popups/Pause");
		Steps.Click("Popups/PauseMenu/Buttons/Retry");
		// Leaving through Retry while paused must restore normal time.
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void TheStandaloneEditionHidesTheCityButton()
	{
		// The finally block restores the default edition so later tests do not run as standalone.
		// With the City button hidden, Retry is centred at x = 0.
		GameController.SetEdition(false, true);
		try
		{
			Play.Fresh();
			Play.Load("CGR_01");
			UIPopupController.ShowResults(false);
			Assert.False(Active("Popups/ResultsLose/Buttons/City"));
			Assert.Equal(0f, Host.Find("Popups/ResultsLose/Buttons/Retry").transform.localPosition.x);
			Steps.Click("Popups/Pause");
			Assert.False(Active("Popups/PauseMenu/Buttons/City"));
		}
		finally
		{
			GameController.SetEdition(false, false);
		}
	}

	[Fact]
	public void TheCatchButtonShowsAfterTheIntroAndJumps()
	{
		Play.Fresh();
		Play.Load("Thief_Raid_Flag_Easy");
		// The Catch button appears only after the 2 second intro, raises JumpTrigger with true and
		// hides when the round is completed.
		Assert.False(Active("HUD/Jump/CatchButton"));
		Engine.RunSeconds(2f);
		Assert.True(Active("HUD/Jump/CatchButton"));
		bool jumped = false;
		Messenger<bool>.AddListener("JumpTrigger", b => jumped = b);
		Steps.Click("HUD/Jump/CatchButton");
		Assert.True(jumped);
		Messenger<bool>.Broadcast("CompleteLevel", true);
		Assert.False(Active("HUD/Jump/CatchButton"));
	}

	[Fact]
	public void AWonTutorialLevelMovesTheCityTutorialOn()
	{
		Play.Fresh();
		Play.Load("City");
		// Winning the tutorial minigame while at the Jobs stage saves the stage as Neighborhoods.
		User.instance.SetTutorialStage(TutorialStage.Jobs);
		Play.Load(TutorialController.TUT_MINIGAME);
		Messenger<bool>.Broadcast("CompleteLevel", true);
		Assert.Contains("<tutorialStage>Neighborhoods</tutorialStage>", Host.SavedProgress(UserSaveFormat.Prefs));
	}

	[Fact]
	public void BootScenesLoadTheirFirstSceneOnPreload()
	{
		Play.Fresh();
		// The mobile boot loads the "loading" scene, then CityHub_mobile, and sets the global
		// shader LOD to 200.
		Play.Load("PreloaderMobile", 3);
		Assert.Equal("loading", Application.loadedLevelName);
		Engine.Run(3);
		Assert.Equal("CityHub_mobile", Application.loadedLevelName);
		Assert.Equal(200, Shader.globalMaximumLOD);

		Play.Load("Preloader", 3);
		Assert.Equal("CGR_01", Application.loadedLevelName);

		Play.Load("HubTMP");
		Steps.Grid("1");
		Engine.Run(2);
		Assert.Equal("Chase_01_M", Application.loadedLevelName);
		Steps.Button("Back");
		Engine.Run(2);
		Assert.Equal("HubTMP", Application.loadedLevelName);
		// Going to a level from the hub and back must leave exactly one hub controller.
		Assert.Single(Object.FindObjectsOfType<HubTMPController>());
	}

	[Fact]
	public void ADraggedPressDoesNotCloseThePanel()
	{
		Play.Fresh();
		Play.Load("City");
		// The panel is built in code. A 6-unit swipe on Exit is a drag and keeps the panel, while
		// a click destroys it, which Unity's bool conversion reports as false.
		GameObject panel = new GameObject("Panel");
		DestroyTargetOnClick exit = LevelScene.Child(panel, "Exit").AddComponent<DestroyTargetOnClick>();
		exit.gameObject.AddComponent<BoxCollider>();
		exit.target = panel;
		Steps.Swipe("Panel/Exit,0,6");
		Assert.True(panel);
		Steps.Click("Panel/Exit");
		Assert.False(panel);
	}
}
