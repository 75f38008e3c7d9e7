using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The minigame levels: every level name of the minigame data (full and lite) and the two tutorial
/// levels. Each holds its job's round (controller, clock, score, stud counter, intro and outro), the
/// level-end trigger its job has, the HUD and the popups. The driving actors (the player, vehicles,
/// roads, studs) are added per job by LevelActors.
/// </summary>
public static class LevelScene
{
	static readonly Dictionary<JobType, Type> s_controllers = new Dictionary<JobType, Type>
	{
		{ JobType.Police, typeof(ChaseController) },
		{ JobType.Fire, typeof(FirefighterController) },
		{ JobType.CoastGuard, typeof(CoastGuardController) },
		{ JobType.Airport, typeof(AirplaneController) },
		{ JobType.Racer, typeof(RacerController) },
		{ JobType.Emergency, typeof(EmergencyController) },
		{ JobType.Raid, typeof(ThiefRaidController) },
	};

	/// <summary>Where the level's UI stands, its camera's: apart from the world, so its buttons' colliders meet nothing there.</summary>
	static readonly Vector3 UIPosition = new Vector3(0f, 1000f, 0f);

	/// <summary>The round's length in seconds; the airplane's round ends on landing, not in time.</summary>
	public static float RoundLength(JobType type)
	{
		return type == JobType.Airport ? 0f : 90f;
	}

	public static void Register()
	{
		foreach (string data in new string[] { "GameData/Minigames", "GameData/Minigames_lite" })
			foreach (MinigameCategoryLoader category in MinigameLoader.Load(Resources.Load(data) as TextAsset).Categories)
				foreach (DifficultyLoader difficulty in category.Difficulties)
					foreach (string level in difficulty.Levels)
						Engine.RegisterScene(level, () => Build(level));
		foreach (string level in new string[] { TutorialController.TUT_MINIGAME, TutorialController.TUT_MISSION_MINIGAME })
			Engine.RegisterScene(level, () => CityTutorial.Level(Build(level)));
	}

	/// <summary>Builds the level and gives back its round object.</summary>
	public static GameObject Build(string level)
	{
		Scenes.Persistent();
		JobType type = Job.GetTypeFromLevelName(level);
		GameObject round = new GameObject("Round");
		round.AddComponent(s_controllers[type]);
		round.AddComponent<GameTimer>().remaining = RoundLength(type);
		round.AddComponent<Scoring>();
		round.AddComponent<StudCounter>();
		round.AddComponent<MinigameCinematics>();
		Finish(round, type);
		LevelActors.Build(type, level);
		Hud(type);
		Popups(level);
		Scenery.Level(type);
		return round;
	}

	/// <summary>Where the round ends when the player gets there: the airplane's runway (at the origin), the race's line.</summary>
	static void Finish(GameObject round, JobType type)
	{
		if (type == JobType.Airport) Trigger("Runway").AddComponent<CompleteLevelOnTriggerEnter>();
		if (type == JobType.Racer) Trigger("FinishLine").AddComponent<RaceEnded>();
	}

	static GameObject Trigger(string name)
	{
		GameObject trigger = new GameObject(name);
		BoxCollider box = trigger.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.size = new Vector3(20f, 4f, 20f);
		return trigger;
	}

	static void Hud(JobType type)
	{
		GameObject hud = new GameObject("HUD");
		Child(hud, "Studs").AddComponent<UIStudCounter>();
		if (type == JobType.Police) Child(hud, "Capture").AddComponent<UILabel>().gameObject.AddComponent<UICapture>();
		if (type == JobType.Racer) hud.AddComponent<TimerLaps>().stop = false;
		if (type == JobType.Raid)
		{
			GameObject jump = Child(hud, "Jump");
			jump.AddComponent<JumpButtonHandler>();
			GameObject catchButton = Child(jump, "CatchButton");
			catchButton.AddComponent<JumpTrigger>();
			catchButton.AddComponent<BoxCollider>();
			catchButton.SetActive(false);
		}
		hud.transform.position = UIPosition;
	}

	/// <summary>
	/// The pause button and menu (with the tutorial images and the control switch) and the results
	/// popups, each menu with its buttons in PopupButtonType order: City, then Retry.
	/// </summary>
	static void Popups(string level)
	{
		GameObject root = new GameObject("Popups", typeof(Camera), typeof(UICamera));
		root.camera.depth = 1f;
		root.camera.orthographic = true;
		root.camera.nearClipPlane = -10f;
		UIPopupController popups = root.AddComponent<UIPopupController>();
		popups.blur = Child(root, "Blur");
		popups.blur.SetActive(false);
		popups.pauseButton = Button(root, "Pause", "OnClickPause");

		popups.pauseMenu = Menu(root, "PauseMenu", level);
		ShowPauseMenuImage images = popups.pauseMenu.AddComponent<ShowPauseMenuImage>();
		images.touchTutorial = Image(popups.pauseMenu, "TouchTutorial", "TouchControllImage");
		images.accelTutorial = Image(popups.pauseMenu, "AccelTutorial", "AccelerometerImage");
		images.info = Image(popups.pauseMenu, "Info", "Info");
		images.bonus = Image(popups.pauseMenu, "Bonus", "bonus");
		Button(popups.pauseMenu, "Resume", "OnClickResume").GetComponent<UIButtonMessage>().target = root;
		popups.controlSettings = images.controlButton = Child(popups.pauseMenu, "Controls");
		popups.controlSettings.AddComponent<UIControlSwitch>();
		popups.controlSettings.AddComponent<BoxCollider>();

		popups.resultsWinMenu = Menu(root, "ResultsWin", level);
		popups.resultsLoseMenu = Menu(root, "ResultsLose", level);
		foreach (GameObject results in new GameObject[] { popups.resultsWinMenu, popups.resultsLoseMenu })
		{
			UIResultsInfo info = results.AddComponent<UIResultsInfo>();
			info.timer = Child(results, "Timer");
			info.cargo = Child(results, "Cargo");
		}
		root.transform.position = UIPosition;
	}

	static GameObject Menu(GameObject root, string name, string level)
	{
		GameObject menu = Child(root, name);
		GameObject buttons = Child(menu, "Buttons");
		// In the lite edition the City button loads "City", where its LiteVersionController acts.
		GameObject city = Child(buttons, "City");
		city.AddComponent<BoxCollider>();
		if (GameController.isLite()) city.AddComponent<LoadSceneOnClick>().levelName = LiteVersionController.LITE_CITY_NAME;
		else city.AddComponent<LoadLevelOnClickMobile>();
		Child(buttons, "Retry").AddComponent<BoxCollider>().gameObject.AddComponent<LoadSceneOnClick>().levelName = level;
		buttons.AddComponent<UIPopupButtonGroup>().buttons = new GameObject[] { buttons.transform.GetChild(0).gameObject, buttons.transform.GetChild(1).gameObject };
		menu.SetActive(false);
		return menu;
	}

	static GameObject Image(GameObject menu, string panel, string image)
	{
		GameObject parent = Child(menu, panel);
		Child(parent, image).AddComponent<UISprite>();
		return parent;
	}

	static GameObject Button(GameObject parent, string name, string function)
	{
		UIButtonMessage message = Child(parent, name).AddComponent<UIButtonMessage>();
		message.gameObject.AddComponent<BoxCollider>();
		message.target = parent;
		message.functionName = function;
		return message.gameObject;
	}

	public static GameObject Child(GameObject parent, string name)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		return child;
	}
}
