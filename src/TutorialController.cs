using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TutorialController : SingletonBehaviour<TutorialController>
{
	// Constant hardcoded definitions for the Tutorial
	public const string TUT_GARAGE_SCENE_NAME = "Garage";
	public const string TUT_CITY_SCENE_NAME = "City";
	public const string TUT_NEIGHBORHOOD_ID = "NA01";
	public const string TUT_BUILDINGLOT_ID = "NA01_1";
	public const string TUT_ITEMLOT_ID = "L1";
	public const BuildingType TUT_BUILDINGTYPE = BuildingType.School;
	public const string TUT_ITEMNAME = "prefab_bicycle";
	public const JobType TUT_JOBTYPE = JobType.Police;
	public const string TUT_MINIGAME = "Chase_CityTutorial";
	public const string TUT_UNLOCK_NEIGHBORHOOD_ID = "NC01";
	public const string TUT_MISSION_ID = "TutorialMission";
	public const JobType TUT_MISSION_JOB = JobType.Fire;
	public const BuildingType TUT_MISSION_BUILDING = BuildingType.TvStudio;
	public const string TUT_MISSION_REWARD = "firefighterA";
	public const string TUT_MISSION_MINIGAME = "Firefighter_CityTutorial";

	/////////////////////////
	// Serialized data
	/////////////////////////
	public GameObject prefabBadge;
	public GameObject prefabLotMask;

	/////////////////////////
	// Member data
	/////////////////////////
	TutorialStage m_stage;
	VehiclePartDispatcher m_partDispatcher;
	UICityTutorial m_uiTutorial;
	UITutorialArrow m_tutorialArrow;
	UITutorialAvatar m_tutorialAvatar;
	OverlayBlocker m_overlay;

	/////////////////////////
	// Properties
	/////////////////////////
	public TutorialStage stage { get { return m_stage; } }

	/////////////////////////
	// Member Functions
	/////////////////////////
	protected override void Awake()
	{
		base.Awake();

		// initialize our game stage state
		m_stage = User.instance.GetTutorialStage();

		// Check if we should start the tutorial
		if (Application.loadedLevelName == TUT_CITY_SCENE_NAME && m_stage != TutorialStage.ShowVehicleUnlocked &&
			m_stage != TutorialStage.Completed)
		{
			SetupCityForTutorial();
		}
		else
		{
			// Disable all tutorial parents
			GameObject[] tuts = GameObject.FindGameObjectsWithTag("Tutorial");
			for (int i = 0; i < tuts.Length; ++i)
			{
				tuts[i].SetActive(false);
			}

			RemoveTutorialMission();

			// Enable Missions to prep the user
			MissionController.instance.enabled = true;
		}

		// Let us know missions are being created
		Messenger<string>.AddListener("CreateMissionMenu", OnCreateMissionMenu);

		// These listeners are added whatever the stage, so OnDestroy always removes them. Removing
		// HandleUserPurge there is fine even when SetupCityForTutorial never added it.
		Messenger.AddListener("SkipTutorial", OnSkipTutorial);
	}

	protected override void OnDestroy()
	{
		Messenger<string>.RemoveListener("CreateMissionMenu", OnCreateMissionMenu);
		Messenger.RemoveListener("SkipTutorial", OnSkipTutorial);
		User.onPurge -= HandleUserPurge;

		base.OnDestroy();
	}

	protected void Start() 
	{
		if (Application.loadedLevelName == TUT_CITY_SCENE_NAME && m_stage != TutorialStage.Completed &&
			m_stage != TutorialStage.ShowVehicleUnlocked)
		{
			UnlockNeighborhoods();

			// Restore the tutorial building if we've already procgressed past the building tutorial
			if (m_stage > TutorialStage.Construction && m_stage < TutorialStage.MissionJobs)
			{
				User.instance.SetBuildingType(TUT_BUILDINGLOT_ID, BuildingType.School);
				ItemController.instance.AddItemToLot(TUT_BUILDINGLOT_ID, 
					new BuildingItem(TUT_ITEMLOT_ID, TUT_ITEMNAME));
				User.instance.Save();
			}

			// After MinifigShowroom the tutorial mission is not needed any more, so it is removed
			// to keep it from showing again after a reload.
			if (m_stage > TutorialStage.MinifigShowroom)
			{
				RemoveTutorialMission();
			}
		}

		// if User's tutorial stage is at VehiclePartCollection, and they still haven't gone to garage
		// and collected the vehicle, we need to kick them to the garage scene
		if (Application.loadedLevelName == TUT_CITY_SCENE_NAME && m_stage == TutorialStage.VehicleShowroom)
		{
			SceneManager.instance.LoadLevel(TUT_GARAGE_SCENE_NAME, string.Empty, true);
		}

		// kickstart the tutorial
		ProgressTutorial();
	}

	/// <summary>
	/// A user purge destroys the whole controller, so the next instance starts again from the stage
	/// stored on the user.
	/// </summary>
	void HandleUserPurge(UserData data)
	{
		// Destroy ourselves
		Destroy(gameObject);
	}

	public GameObject CreateBadge()
	{
		return Instantiate(prefabBadge, Vector3.zero, Quaternion.identity) as GameObject;
	}

	public void HideArrow()
	{
		if(m_tutorialAvatar == null)
			m_tutorialAvatar = FindObjectOfType(typeof(UITutorialAvatar)) as UITutorialAvatar;
		
		if(m_tutorialAvatar)
			m_tutorialAvatar.SetPose(AvatarPose.None);

		StopCoroutine("ShowArrowAfterSeconds");
		m_tutorialArrow.SetHidden(true);
	}

	/// <summary>
	/// Calling this again with the same target returns early, so the running show delay is not
	/// restarted and the arrow does not flicker.
	/// </summary>
	public void SetArrow(Transform target, Vector3 offset, bool worldSpace = false)
	{
		if(m_tutorialArrow == null)
		{
			m_tutorialArrow = FindObjectOfType(typeof(UITutorialArrow)) as UITutorialArrow;
		}

		if(m_tutorialArrow.target == target)
		{
			// we're already targeting this object, so keep going how we are
			return;
		}

		// StopCoroutine and StartCoroutine both use the name string here, which is what lets a
		// pending delayed show be cancelled by name.
		StopCoroutine("ShowArrowAfterSeconds");
		m_tutorialArrow.target = target;
		m_tutorialArrow.targetIsInWorldSpace = worldSpace;
		m_tutorialArrow.offset = offset;

		// The arrow stays hidden for 0.16 seconds before it shows, so it does not jump between
		// targets.
		StartCoroutine("ShowArrowAfterSeconds", 0.16f);
	}
	
	IEnumerator ShowArrowAfterSeconds(float delay)
	{
		HideArrow();
		yield return new WaitForSeconds(delay);
		
		if(m_tutorialAvatar == null)
			m_tutorialAvatar = FindObjectOfType(typeof(UITutorialAvatar)) as UITutorialAvatar;
		
		if(m_tutorialAvatar)
			m_tutorialAvatar.SetPose(AvatarPose.Hey);
		
		m_tutorialArrow.SetHidden(false);
	}

	/// <summary>
	/// The stage is saved before ProgressTutorial runs, so a crash or reload picks up at the new
	/// stage rather than redoing the old one.
	/// </summary>
	void SetStage(TutorialStage stage)
	{
		// set our new stage 
		m_stage = stage;
		User.instance.SetTutorialStage(m_stage);
		User.instance.Save();

		ProgressTutorial();
	}

	void ProgressTutorial()
	{
		switch(m_stage)
		{
		// Intro has no step of its own and runs the Construction step. CameraControls, Completed
		// and any other value do nothing.
		case TutorialStage.Intro:
		case TutorialStage.Construction:
            StartCoroutine(BeginConstructionTutorial());
			break;
		case TutorialStage.Zooming:
			StartCoroutine(BeginZoomTutorial());
			break;
		case TutorialStage.Jobs:
			StartCoroutine(BeginJobsTutorial());
			break;
		case TutorialStage.Neighborhoods:
			StartCoroutine(BeginNeighborhoodsTutorial());
			break;
		case TutorialStage.MissionBuildings:
			StartCoroutine(BeginMissionBuildingsTutorial());
			break;
		case TutorialStage.MissionJobs:
			StartCoroutine(BeginMissionJobsTutorial());
			break;
		case TutorialStage.MinifigShowroom:
			StartCoroutine(BeginMinifigShowroomTutorial());
			break;
		case TutorialStage.ShowCustomMinifig:
			StartCoroutine(BeginShowMinifigTutorial());
			break;
		case TutorialStage.VehiclePartCollection:
			StartCoroutine(BeginVehiclePartCollectionTutorial());
			break;
		case TutorialStage.VehicleShowroom:
			StartCoroutine(BeginVehicleShowroomTutorial());
			break;
		case TutorialStage.ShowVehicleUnlocked:
			StartCoroutine(BeginShowVehicleUnlockedTutorial());
			break;
		case TutorialStage.CameraControls:
		default:
			break;
		}
	}


	/// <summary>
	/// This returns early outside the city. In the city it hides every neighbourhood behind its
	/// locked visuals and turns off missions, vehicle-part drops and the mission UI, so the
	/// tutorial unlocks each one as it goes.
	/// </summary>
	void SetupCityForTutorial()
	{
		if (Application.loadedLevelName != TUT_CITY_SCENE_NAME)
		{
			return;
		}

		// Lock all neighborhoods
		Neighborhood[] neighborhoods = Neighborhood.GetAll();
		foreach(Neighborhood neighborhood in neighborhoods)
		{
			neighborhood.enabled = false;
			neighborhood.lockedRoot.SetActive(true);
			neighborhood.activeRoot.SetActive(false);
		}

		// disable missions
		MissionController.instance.enabled = false;

		// Get our part dispatcher
		m_partDispatcher = FindObjectOfType(typeof(VehiclePartDispatcher)) as VehiclePartDispatcher;
		if(m_partDispatcher)
		{
			m_partDispatcher.enabled = false;
		}

		// Lock missions
		UIMissionController missionController = FindObjectOfType(typeof(UIMissionController)) as UIMissionController;
		if(missionController)
		{
			missionController.enabled = false;
		}

		// get our tutorial arrow
		m_tutorialArrow = FindObjectOfType(typeof(UITutorialArrow)) as UITutorialArrow;

		// create our custom UI
		m_uiTutorial = GameObject.FindWithTag("UIRoot").AddComponent<UICityTutorial>();

		// With a null argument the overlay is on but has nothing highlighted, which dims the whole
		// view until a step picks a target.
		HighlightObject(null);

		// register our user purge so we can kill off the tutorial and start clean when the time comes
		User.onPurge += HandleUserPurge;
	}

	/// <summary>
	/// A skip is ignored outside the city or once Completed. Otherwise the running steps stop,
	/// Completed is saved, and the city reloads so Awake sees Completed and sets up the normal
	/// game.
	/// </summary>
	void OnSkipTutorial()
	{
		if (Application.loadedLevelName != TUT_CITY_SCENE_NAME || m_stage == TutorialStage.Completed)
		{
			return;
		}

		// Abort our currently running process
		StopAllCoroutines();

		// Set the state to completed
		SetStage(TutorialStage.Completed);

		// Start the game up if we're not already there
		SceneManager.instance.LoadLevel(TUT_CITY_SCENE_NAME, string.Empty, true);

		// Log to analytics
		Dictionary <string, string> logData = new Dictionary<string, string>();
		logData["category"] = "Tutorial";
		logData["action"] = "Completed";
		AnalyticsManager.instance.LogEvent(logData);
	}

	void UnlockNeighborhoods()
	{
		// Unlock neighborhoods based off of the state of the user
		Neighborhood[] neighborhoods = Neighborhood.GetAll();
		foreach(Neighborhood neighborhood in neighborhoods)
		{
			// Each neighbourhood's UI is turned off. Only the visuals of neighbourhoods the user
			// has already unlocked come back, so saved purchases show up after a reload.
			neighborhood.SetUIEnabled(false);
			// Unlock the visuals
			if (neighborhood.unlocked)
			{
				neighborhood.Unlock(Neighborhood.UnlockType.Visual);
			}
		}
	}

	// Tutorial functions
	IEnumerator BeginConstructionTutorial()
	{
		if (Application.loadedLevelName != TUT_CITY_SCENE_NAME)
		{
			yield break;
		}

		Neighborhood neighborhood = Neighborhood.GetById(TUT_NEIGHBORHOOD_ID);
		BuildingLot lot = neighborhood.GetBuildingLot(TUT_BUILDINGLOT_ID);

		// Add the asset on top to prevent tap on asset
		if (null != prefabLotMask)
		{
			GameObject lotMask = Instantiate(prefabLotMask, lot.modelContainer.position, lot.modelContainer.rotation) as GameObject;
			lotMask.transform.parent = lot.transform;
		}

		// Setup the lot to this building type
		//
		// Add tutorial script
		BuildingLotTutorial tutorial = lot.gameObject.AddComponent<BuildingLotTutorial>();
		// An empty item lot id means this stage asks for the building only, with no item.
		tutorial.itemLotId = string.Empty;
		tutorial.requiredBuildingType = BuildingType.School;
		tutorial.completeFunction = "CompleteConstructionTutorial";

		lot.enabled = true;
		// Add tutorial script
		UIBuildingMenu.GetButton(BuildingType.School).gameObject.AddComponent<UIBuildingConstructButtonTutorial>();

		// Hide confirm button since we pick this by default
		UIBuildingMenu.SetConfirmButtonEnabled(false);

		// Clear the lot on the user so we can re-run this tutorial
		User.instance.SetBuildingType(TUT_BUILDINGLOT_ID, BuildingType.Null);
		ItemController.instance.RemoveAllItemsFromLot(TUT_BUILDINGLOT_ID);
		User.instance.AddStuds(BuildingController.instance.GetPrice(BuildingType.School));
		User.instance.Save();

		// focus on this building lot, we do it immediately to avoid camera stutter anomalies
		Camera.main.SendMessage("Focus", lot.transform);
		Camera.main.BroadcastMessage("SetInputEnabled", false);

		// Wait one frame so the building menu exists before it is set to solo mode and its buttons
		// are changed.
		yield return 0;
		UIBuildingMenu.SetSolo(TUT_BUILDINGTYPE);
		UIBuildingMenu.SetCloseButtonEnabled(false);
		UIBuildingMenu.SetConfirmButtonEnabled(false);
		HighlightObject(lot.gameObject);

		// The arrow appears one second later, after the camera focus has had time to settle.
		yield return new WaitForSeconds(1f);

		// turn on our tutorial arrow
		SetArrow(lot.transform, new Vector3(0, 60, 0), true);
				
		// Disable right and left arrows on UIBuildingMenu and UIItemMenu after they open up.
		//Get the building menu and disable the right and left arrows.
		UIBuildingMenu buildingMenu = FindObjectOfType(typeof(UIBuildingMenu)) as UIBuildingMenu;
		if(buildingMenu)
		{
			Transform buttonRight = buildingMenu.transform.Find("Animation/UIPanel (Foreground)/Foreground/UIButton (Right)");
			Transform buttonLeft = buildingMenu.transform.Find("Animation/UIPanel (Foreground)/Foreground/UIButton (Left)");
			if(buttonRight)
			{
				buttonRight.gameObject.GetComponent<BoxCollider>().enabled = false;
				buttonRight.gameObject.GetComponentInChildren<UISprite>().color = Color.gray;
			}
			if(buttonLeft)
			{
				buttonLeft.gameObject.GetComponent<BoxCollider>().enabled = false;
				buttonLeft.gameObject.GetComponentInChildren<UISprite>().color = Color.gray;
			}
		}
		
		//Get the item menu and disable the arrows on that as well.
		UIItemMenu itemMenu = FindObjectOfType(typeof(UIItemMenu)) as UIItemMenu;
		if(itemMenu)
		{
			Transform buttonRight = itemMenu.transform.Find("Animation/UIPanel (Foreground)/Foreground/UIButton (Right)");
			Transform buttonLeft = itemMenu.transform.Find("Animation/UIPanel (Foreground)/Foreground/UIButton (Left)");
			if(buttonRight)
			{
				buttonRight.gameObject.GetComponent<BoxCollider>().enabled = false;
				buttonRight.gameObject.GetComponentInChildren<UISprite>().color = Color.gray;
			}
			if(buttonLeft)
			{
				buttonLeft.gameObject.GetComponent<BoxCollider>().enabled = false;
				buttonLeft.gameObject.GetComponentInChildren<UISprite>().color = Color.gray;
			}
		}
		
		yield return 0;
	}

	public void CompleteConstructionTutorial()
	{
		// move onto the next stage
		SetStage(TutorialStage.Zooming);
	}

	IEnumerator BeginZoomTutorial()
	{
		// get our building lot GENERIC
		Neighborhood neighborhood = Neighborhood.GetById(TUT_NEIGHBORHOOD_ID);
		BuildingLot lot = neighborhood.GetBuildingLot(TUT_BUILDINGLOT_ID);
		lot.enabled = true;
		// The lot collider stays off through the later stages, so tapping the finished building
		// does not open its menus in the middle of the tutorial.
		lot.collider.enabled = false;
		// make sure this lot has a building and that it has it's items locked for the tutorial
		// the items will be unlocked after the zoom has been used a certain amount
		lot.LockItems();
		
		yield return 0;

		Camera.main.SendMessage("Focus", lot.transform);
		Camera.main.BroadcastMessage("SetInputEnabled", false);
		ZoomTutorial zoomTutorial = Camera.main.gameObject.AddComponent<ZoomTutorial>();
		zoomTutorial.SetUI(m_uiTutorial);
		yield return 0;
		// Zoom is set to 0 one frame after ZoomTutorial is added, so it starts from the zoomed-out
		// end.
		Camera.main.SendMessage("SetZoom", 0.0f);
	}

	public void CompleteZoomTutorial()
	{
		// Make sure zooming controls are disabled
		m_uiTutorial.SetZoomingEnabled(false);

		// Move onto next step
		SetStage(TutorialStage.Jobs);
	}

	IEnumerator BeginJobsTutorial()
	{
		//Jobs
		// Unlock our Jobs for the Neighborhood
		Neighborhood neighborhood = Neighborhood.GetById(TUT_NEIGHBORHOOD_ID);
		neighborhood.Unlock(Neighborhood.UnlockType.Jobs);

		// get our building lot GENERIC
		BuildingLot lot = neighborhood.GetBuildingLot(TUT_BUILDINGLOT_ID);
		lot.enabled = true;
		lot.collider.enabled = false;
		// make sure this lot has a building and that it has it's items locked for the tutorial
		// the items will be unlocked after the zoom has been used a certain amount
		lot.LockItems();

		// get our job dispatcher
		JobDispatcher dispatcher = neighborhood.GetComponent<JobDispatcher>();
		
		// dispatch our first job
		if(!dispatcher.Dispatch(JobType.Police, null))
		{
			Debug.LogError("Error trying to dispatch '" + JobType.Police.ToString() 
			               + "' minigame for tutorial, Skipping 'Jobs' Tutorial");
			CompleteJobsTutorial();
			yield break;
		}

		// Disable input cause we're moving the camera
		Camera.main.BroadcastMessage("SetInputEnabled", false);

		// Zoom back out
		Camera.main.BroadcastMessage("SetZoom", 0.0f);
		yield return new WaitForSeconds(1f);

		// Focus on our minigame launcher
		LaunchMinigameOnClick launchOnClick = dispatcher.GetComponentInChildren<LaunchMinigameOnClick>();

		// Add our custom level loader
		LoadLevelOnClick loadOnClick = launchOnClick.gameObject.AddComponent<LoadLevelOnClick>();
		loadOnClick.levelName = TUT_MINIGAME;
		
		Camera.main.SendMessage("Focus", loadOnClick.transform.parent);
		
		// Remove our original launcher so it looks a little nicer
		Object.Destroy(launchOnClick);
		
		// Enable input BEFORE the move so it focuses this way, it remains disabled in the dispatcher
		Camera.main.GetComponentInChildren<UICameraEnableDisable>().SendMessage("SetInputEnabled", true);

		// turn on our tutorial arrow
		SetArrow(loadOnClick.transform, new Vector3(0, 70, 0), true);

		yield return 0;
	}

	public void CompleteJobsTutorial()
	{
		// move onto the next stage
		SetStage(TutorialStage.Neighborhoods);
	}

	IEnumerator BeginNeighborhoodsTutorial()
	{
		if (Application.loadedLevelName != TUT_CITY_SCENE_NAME)
		{
			yield break;
		}

		// Unlock the next neighborhood for purchase
		Neighborhood neighborhood = Neighborhood.GetById(TUT_NEIGHBORHOOD_ID);
		BuildingLot lot = neighborhood.GetBuildingLot(TUT_BUILDINGLOT_ID);
		lot.enabled = true;
		lot.collider.enabled = false;
		// make sure this lot has a building and that it has it's items locked for the tutorial
		// the items will be unlocked after the zoom has been used a certain amount
		lot.LockItems();

		Neighborhood unlockNeighborhood = Neighborhood.GetById(TUT_UNLOCK_NEIGHBORHOOD_ID);
		unlockNeighborhood.SetUIEnabled(true);

		// Disable input cause we're moving the camera
		Camera.main.BroadcastMessage("SetInputEnabled", false);

		yield return new WaitForSeconds(1f);

		// Focus on our unlock neighborhood locked UI
		UINeighborhood uiNeighborhood = unlockNeighborhood.GetComponentInChildren<UINeighborhood>();
		Camera.main.GetComponentInChildren<UICameraEnableDisable>().SendMessage("SetInputEnabled", true);
		Camera.main.SendMessage("Focus", uiNeighborhood.transform);

		// add some completion logic
		uiNeighborhood.unlockButton.target = gameObject;
		uiNeighborhood.unlockButton.functionName = "CompleteNeighborhoodsTutorial";

		// give the user studs to unlock this neighborhood
		User.instance.AddStuds(NeighborhoodController.instance.GetPrice(TUT_UNLOCK_NEIGHBORHOOD_ID));
		User.instance.Save();

		// turn on our tutorial arrow
		SetArrow(uiNeighborhood.transform, new Vector3(0, 70, 0), true);

		yield return 0;
	}

	void CompleteNeighborhoodsTutorial()
	{
		// hide our arrow
		HideArrow();

		// Unlock the neighborhood
		Neighborhood neighborhood = Neighborhood.GetById(TUT_UNLOCK_NEIGHBORHOOD_ID);
		// The purchase comes before the visual unlock, and the state is saved before the stage
		// moves on.
		NeighborhoodController.instance.PurchaseNeighborhood(TUT_UNLOCK_NEIGHBORHOOD_ID);
		neighborhood.Unlock(Neighborhood.UnlockType.Visual);

        // play the neighborhood purchase noise
        Messenger<CityAudio.Audio, string>.Broadcast("Audio", CityAudio.Audio.PurchaseNeighborhood, TUT_UNLOCK_NEIGHBORHOOD_ID, 
			MessengerMode.DONT_REQUIRE_LISTENER);

		// save our data
		User.instance.Save();

		// move onto the mission stage
		SetStage(TutorialStage.MissionBuildings);
	}

	IEnumerator BeginMissionBuildingsTutorial()
	{
		if (Application.loadedLevelName != TUT_CITY_SCENE_NAME)
		{
			yield break;
		}

		// get our neighborhood data
		Neighborhood neighborhood = Neighborhood.GetById(TUT_NEIGHBORHOOD_ID);
		BuildingLot lot = neighborhood.GetBuildingLot(TUT_BUILDINGLOT_ID);
		lot.enabled = true;
		lot.collider.enabled = false;
		// make sure this lot has a building and that it has it's items locked for the tutorial
		// the items will be unlocked after the zoom has been used a certain amount
		lot.LockItems();

		Neighborhood unlockNeighborhood = Neighborhood.GetById(TUT_UNLOCK_NEIGHBORHOOD_ID);
		unlockNeighborhood.Unlock(Neighborhood.UnlockType.Visual);

		// The mission is created and dispatched again each time this stage starts, including after
		// a reload.
		DispatchTutorialMission(TUT_UNLOCK_NEIGHBORHOOD_ID);

		// Disable input cause we're moving the camera
		Camera.main.BroadcastMessage("SetInputEnabled", false);

		yield return new WaitForSeconds(1f);

		Camera.main.SendMessage("Focus", unlockNeighborhood.transform);
		Camera.main.GetComponentInChildren<UICameraEnableDisable>().SendMessage("SetInputEnabled", true);

		// Highlight the mission
		ShowMissionProgressOnClick uiMission = FindObjectOfType(typeof(ShowMissionProgressOnClick)) as ShowMissionProgressOnClick;
		// White marks the mission icon for this step. The continue step sets it back to grey.
		uiMission.BroadcastMessage("SetColor", Color.white);

		// turn on our tutorial arrow
		SetArrow(uiMission.transform, new Vector3(0, 35, 0), true);
	}

	/// <summary>
	/// This runs through MissionTutorial's exit function after the mission dialog closes.
	/// </summary>
	IEnumerator ContinueMissionBuildingsTutorial_1()
	{
		HideArrow();
		ShowMissionProgressOnClick uiMission = FindObjectOfType(typeof(ShowMissionProgressOnClick)) as ShowMissionProgressOnClick;
		
		if(uiMission)
		{
			uiMission.BroadcastMessage("SetColor", Color.gray);
		}

		// get our neighborhood data
		Neighborhood neighborhood = Neighborhood.GetById(TUT_NEIGHBORHOOD_ID);
		BuildingLot lot = neighborhood.GetBuildingLot(TUT_BUILDINGLOT_ID);
		lot.enabled = true;
		lot.collider.enabled = false;
		// make sure this lot has a building and that it has it's items locked for the tutorial
		// the items will be unlocked after the zoom has been used a certain amount
		lot.LockItems();

        // Add the asset on top to prevent tap on asset
        if (null != prefabLotMask)
        {
            GameObject lotMask = Instantiate(prefabLotMask, lot.modelContainer.position, lot.modelContainer.rotation) as GameObject;
            lotMask.transform.parent = lot.transform;
        }

        // add some building lot logic
        BuildingLotTutorial buildingLotTutorial = lot.gameObject.AddComponent<BuildingLotTutorial>();
		buildingLotTutorial.requiredBuildingType = BuildingType.TvStudio;
		buildingLotTutorial.itemLotId = TUT_ITEMLOT_ID;
		buildingLotTutorial.itemName = TUT_ITEMNAME;
		buildingLotTutorial.completeFunction = "CompleteMissionsBuildingTutorial";

		// Hide confirm button since we pick this by default
		UIBuildingMenu.SetSolo(BuildingType.TvStudio);
		UIBuildingMenu.SetCloseButtonEnabled(false);
		UIBuildingMenu.SetConfirmButtonEnabled(false);

		// add our tutorial buttons too
		UIBuildingMenu.GetButton(BuildingType.TvStudio).gameObject.AddComponent<UIBuildingConstructButtonTutorial>();
		yield return 0;

		// focus on our lot
		Camera.main.BroadcastMessage("SetInputEnabled", false);
		yield return new WaitForSeconds(1f);

		// Turn back on our collision
		lot.collider.enabled = true;
		HighlightObject(lot.gameObject);
		Camera.main.SendMessage("Focus", lot.transform);

		// Give the user back the money they spent going through the intro tutorial
		int requiredStud = BuildingController.instance.GetPrice(BuildingType.TvStudio);
		requiredStud += ItemController.instance.GetItemPrice(TUT_ITEMNAME);
		User.instance.AddStuds(requiredStud);

		// turn on our tutorial arrow
		SetArrow(lot.transform, new Vector3(0, 60, 0), true);
		
		// Disable right and left arrows on UIBuildingMenu and UIItemMenu after they open up.
		//Get the building menu and disable the right and left arrows.
		UIBuildingMenu buildingMenu = FindObjectOfType(typeof(UIBuildingMenu)) as UIBuildingMenu;
		if(buildingMenu)
		{
			Transform buttonRight = buildingMenu.transform.Find("Animation/UIPanel (Foreground)/Foreground/UIButton (Right)");
			Transform buttonLeft = buildingMenu.transform.Find("Animation/UIPanel (Foreground)/Foreground/UIButton (Left)");
			if(buttonRight)
			{
				buttonRight.gameObject.GetComponent<BoxCollider>().enabled = false;
				buttonRight.gameObject.GetComponentInChildren<UISprite>().color = Color.gray;
			}
			if(buttonLeft)
			{
				buttonLeft.gameObject.GetComponent<BoxCollider>().enabled = false;
				buttonLeft.gameObject.GetComponentInChildren<UISprite>().color = Color.gray;
			}
		}
		
		//Get the item menu and disable the arrows on that as well.
		UIItemMenu itemMenu = FindObjectOfType(typeof(UIItemMenu)) as UIItemMenu;
		if(itemMenu)
		{
			Transform buttonRight = itemMenu.transform.Find("Animation/UIPanel (Foreground)/Foreground/UIButton (Right)");
			Transform buttonLeft = itemMenu.transform.Find("Animation/UIPanel (Foreground)/Foreground/UIButton (Left)");
			if(buttonRight)
			{
				buttonRight.gameObject.GetComponent<BoxCollider>().enabled = false;
				buttonRight.gameObject.GetComponentInChildren<UISprite>().color = Color.gray;
			}
			if(buttonLeft)
			{
				buttonLeft.gameObject.GetComponent<BoxCollider>().enabled = false;
				buttonLeft.gameObject.GetComponentInChildren<UISprite>().color = Color.gray;
			}
		}
	}

	public void CompleteMissionsBuildingTutorial()
	{
		// Get our current buildinglot
		Neighborhood neighborhood = Neighborhood.GetById(TUT_NEIGHBORHOOD_ID);
		BuildingLot lot = neighborhood.GetBuildingLot(TUT_BUILDINGLOT_ID);
		// let the lot message us when we're done focused so we can launch the next stage
		lot.SendMessage("OnFocused", gameObject);
		SetStage(TutorialStage.MissionJobs);
	}

	IEnumerator BeginMissionJobsTutorial()
	{
		if (Application.loadedLevelName != TUT_CITY_SCENE_NAME)
		{
			yield break;
		}

		// turn off our tutorial arrow until we get our next dialog
		HideArrow();

		// get our neighborhood data
		Neighborhood neighborhood = Neighborhood.GetById(TUT_NEIGHBORHOOD_ID);
		BuildingLot lot = neighborhood.GetBuildingLot(TUT_BUILDINGLOT_ID);
		lot.enabled = true;
		lot.collider.enabled = false;
		// make sure this lot has a building and that it has it's items locked for the tutorial
		// the items will be unlocked after the zoom has been used a certain amount
		lot.LockItems();

		Neighborhood unlockNeighborhood = Neighborhood.GetById(TUT_UNLOCK_NEIGHBORHOOD_ID);
		unlockNeighborhood.Unlock(Neighborhood.UnlockType.Visual);

		DispatchTutorialMission(TUT_UNLOCK_NEIGHBORHOOD_ID);

		// Disable input cause we're moving the camera
		Camera.main.BroadcastMessage("SetInputEnabled", false);
		yield return new WaitForSeconds(1f);
		
		Camera.main.GetComponentInChildren<UICameraEnableDisable>().SendMessage("SetInputEnabled", true);
		Camera.main.SendMessage("Focus", unlockNeighborhood.transform);

		// Highlight the mission
		ShowMissionProgressOnClick uiMission = FindObjectOfType(typeof(ShowMissionProgressOnClick)) as ShowMissionProgressOnClick;
		uiMission.BroadcastMessage("SetColor", Color.white);

		// turn on our tutorial arrow
		SetArrow(uiMission.transform, new Vector3(0, 35, 0), true);
	}

	IEnumerator ContinueMissionJobsTutorial_1()
	{
		// turn off our tutorial arrow until we get our next dialog
		HideArrow();

		// de-highlight the mission
		ShowMissionProgressOnClick uiMission = FindObjectOfType(typeof(ShowMissionProgressOnClick)) as ShowMissionProgressOnClick;
		if(uiMission)
		{
			uiMission.BroadcastMessage("SetColor", Color.gray);
		}

		// get our neighborhood data
		Neighborhood neighborhood = Neighborhood.GetById(TUT_NEIGHBORHOOD_ID);
		BuildingLot lot = neighborhood.GetBuildingLot(TUT_BUILDINGLOT_ID);
		lot.enabled = true;
		lot.collider.enabled = false;
		// make sure this lot has a building and that it has it's items locked for the tutorial
		// the items will be unlocked after the zoom has been used a certain amount
		lot.LockItems();

		// get our job dispatcher
		JobDispatcher dispatcher = neighborhood.GetComponent<JobDispatcher>();

		// Add our job buildings
		neighborhood.Unlock(Neighborhood.UnlockType.Jobs);

		// dispatch our first job
		if(!dispatcher.Dispatch(JobType.Fire, null))
		{
			Debug.LogError("Error trying to dispatch '" + JobType.Fire.ToString() 
			               + "' minigame for tutorial, Skipping 'MissionJobs' Tutorial");
			CompleteMissionJobsTutorial();
			yield break;
		}

		// disable the mission collider so this doesn't show up in the way
		ShowMissionProgressOnClick showProgress = FindObjectOfType(typeof(ShowMissionProgressOnClick))
			as ShowMissionProgressOnClick;
		// The mission icon's collider is turned off so it cannot catch taps meant for the job
		// launcher.
		showProgress.collider.enabled = false;
		
		yield return 0;

		// Disable input cause we're moving the camera
		Camera.main.BroadcastMessage("SetInputEnabled", false);
		yield return new WaitForSeconds(1f);

		// Focus on our minigame launcher
		LaunchMinigameOnClick launchOnClick = dispatcher.GetComponentInChildren<LaunchMinigameOnClick>();
		
		// Add our custom level loader
		LoadLevelOnClick loadOnClick = launchOnClick.gameObject.AddComponent<LoadLevelOnClick>();
		loadOnClick.levelName = TUT_MISSION_MINIGAME;
		
		Camera.main.SendMessage("Focus", loadOnClick.transform.parent);
		
		// Remove our original launcher so it looks a little nicer
		Object.Destroy(launchOnClick);
		
		// Enable input BEFORE the move so it focuses this way, it remains disabled in the dispatcher
		Camera.main.GetComponentInChildren<UICameraEnableDisable>().SendMessage("SetInputEnabled", true);
		
		// turn on our tutorial arrow
		SetArrow(loadOnClick.transform, new Vector3(0, 70, 0), true);
	}

	public void CompleteMissionJobsTutorial()
	{
		// move onto the next stage
		SetStage(TutorialStage.MinifigShowroom);
	}
	
	IEnumerator BeginMinifigShowroomTutorial()
	{
		if (Application.loadedLevelName != TUT_CITY_SCENE_NAME)
		{
			yield break;
		}
		
		// Unlock the minifig we're going to be revealing
		MissionData mission = MissionController.instance.GetCompletedMission(TUT_MISSION_ID);
		// If the tutorial mission already paid out, its reward flag and minifig unlock are reset
		// so the showroom can reveal the minifig again. A missing completed mission changes
		// nothing.
		if (null != mission && mission.rewarded)
		{
			mission.rewarded = false;
			if (User.instance.GetMinifigUnlocked(mission.minifig))
			{
				User.instance.SetMinifigUnlocked(mission.minifig, false);
			}
		}
		
		yield return 0;
	}

	public void CompleteMinifigShowroomTutorial()
	{
		SetStage(TutorialStage.ShowCustomMinifig);
	}

	IEnumerator BeginShowMinifigTutorial()
	{
		if (Application.loadedLevelName != TUT_CITY_SCENE_NAME)
		{
			yield break;
		}

		Neighborhood neighborhood = Neighborhood.GetById(TUT_NEIGHBORHOOD_ID);

		AgentTutorial agentTutorial = neighborhood.gameObject.AddComponent<AgentTutorial>();
		if (agentTutorial)
		{
			agentTutorial.SendMessage("OnCustomMinifig", SendMessageOptions.DontRequireReceiver);
		}
		RemoveTutorialMission();
		
		yield return 0;
	}

	public void CompleteShowMinifigTutorial()
	{
		SetStage(TutorialStage.VehiclePartCollection);
	}

	IEnumerator BeginVehiclePartCollectionTutorial()
	{
		if (Application.loadedLevelName != TUT_CITY_SCENE_NAME)
		{
			yield break;
		}

		// Unlock all output for the neighborhood
		Neighborhood neighborhood = Neighborhood.GetById(TUT_NEIGHBORHOOD_ID);
		// From this stage on, both tutorial neighbourhoods give out jobs and missions as in normal
		// play.
		neighborhood.Unlock(Neighborhood.UnlockType.Jobs | Neighborhood.UnlockType.Missions);

		// get our neighborhood data
		BuildingLot lot = neighborhood.GetBuildingLot(TUT_BUILDINGLOT_ID);
		lot.enabled = true;
		lot.collider.enabled = false;
		// make sure this lot has a building and that it has it's items locked for the tutorial
		// the items will be unlocked after the zoom has been used a certain amount
		lot.LockItems();

		Neighborhood unlockNeighborhood = Neighborhood.GetById(TUT_UNLOCK_NEIGHBORHOOD_ID);
		unlockNeighborhood.Unlock(Neighborhood.UnlockType.Jobs | Neighborhood.UnlockType.Missions);

		// A part has to be dispatched before the FindObjectOfType call below, which takes
		// whichever VehiclePart it finds first.
		m_partDispatcher.Dispatch(VehicleType.Police);

		// Look for our minigame part drop
		VehiclePart part = FindObjectOfType(typeof(VehiclePart)) as VehiclePart;
		part.gameObject.AddComponent<VehiclePartTutorial>();
		HighlightObject(part.gameObject);
		
		// Disable input and move closer to the part
		Camera.main.SendMessage("SetInputEnabled", false);
		yield return new WaitForSeconds(1f);
		
		// Enable input cause we're moving the camera
		Camera.main.GetComponent<VehiclePartInput>().SetInputEnabled(true);
		Camera.main.SendMessage("Focus", part.transform);
		
		// turn on our tutorial arrow
		SetArrow(part.transform, new Vector3(0, 30, 0), true);
	}

	public void CompleteVehiclePartCollectionTutorial()
	{
		SetStage(TutorialStage.VehicleShowroom);
	}

	IEnumerator BeginVehicleShowroomTutorial()
	{
		if (Application.loadedLevelName != TUT_GARAGE_SCENE_NAME)
		{
			yield break;
		}
		
		// Add in our vehicle showroom tutorial elements
		gameObject.AddComponent<VehicleShowroomTutorial>();

		yield return 0;
	}

	public void CompleteVehicleShowroomTutorial()
	{
		SetStage(TutorialStage.ShowVehicleUnlocked);
	}

	IEnumerator BeginShowVehicleUnlockedTutorial()
	{
		if (Application.loadedLevelName != TUT_CITY_SCENE_NAME)
		{
			yield break;
		}

		// Give the user back their vehicle!
		Neighborhood neighborhood = Neighborhood.GetById(TUT_NEIGHBORHOOD_ID);
		AgentTutorial agentTutorial = neighborhood.gameObject.AddComponent<AgentTutorial>();
		if (agentTutorial)
		{
			agentTutorial.SendMessage("OnVehicleUnlocked", SendMessageOptions.DontRequireReceiver);
		}
		
		yield return 0;
	}
	
	/// <summary>
	/// Completed is saved first, then the highlight overlay is removed, and the same analytics
	/// event as a skip is logged.
	/// </summary>
	public void CompleteShowVehicleUnlockedTutorial()
	{
		// we're done!
		SetStage(TutorialStage.Completed);
		Object.Destroy(m_overlay);

		// Log to analytics
		Dictionary <string, string> logData = new Dictionary<string, string>();
		logData["category"] = "Tutorial";
		logData["action"] = "Completed";
		AnalyticsManager.instance.LogEvent(logData);
	}

	void OnCreateMissionMenu(string id)
	{
		StartCoroutine(WaitAndAttachMissionTutorial());
	}

	/// <summary>
	/// Wait one frame so the mission menu announced by the message has its UIMission in the scene
	/// before the component is attached.
	/// </summary>
	IEnumerator WaitAndAttachMissionTutorial()
	{
		//hack!
		yield return 0;

		UIMission ui = (FindObjectOfType(typeof(UIMission)) as UIMission);

		MissionTutorial missionTutorial = ui.gameObject.AddComponent<MissionTutorial>();
		// In stages other than the two mission stages, MissionTutorial is attached but no tutorial
		// flow is started.
		if (m_stage == TutorialStage.MissionBuildings)
		{
			missionTutorial.SetExitFunction(gameObject, "ContinueMissionBuildingsTutorial_1");
			missionTutorial.StartMissionBuildingsTutorial();
		}
		else if (m_stage == TutorialStage.MissionJobs)
		{
			missionTutorial.SetExitFunction(gameObject, "ContinueMissionJobsTutorial_1");
			missionTutorial.StartMissionJobsTutorial();
		}
	}

	/// <summary>
	/// The mission has the fixed tutorial id, which lets RemoveTutorialMission find it again. It
	/// asks for one Fire minigame and one building, and rewards the tutorial minifig.
	/// </summary>
	void DispatchTutorialMission(string neighborhoodId)
	{
		// Create our tutorial mission
		RemoveTutorialMission();
		MissionData mission = new MissionData();
		mission.id = TUT_MISSION_ID;
		mission.neighborhoodId = neighborhoodId;
		mission.minigames[TUT_MISSION_JOB.ToIndex()] = 1; // fire minigame minigame
		mission.buildings[(int)TUT_MISSION_BUILDING] = 1; // 1 tv_studio building
		mission.minifig = TUT_MISSION_REWARD; // minifig

		MissionController.instance.AddMission(mission);
		MissionController.instance.Dispatch(mission);
	}

	void RemoveTutorialMission()
	{
		// Remove the tutorial mission
		MissionController.instance.RemoveMission(TUT_MISSION_ID);
	}

	/// <summary>
	/// The overlay is created on the main camera when first needed. Every call clears the old
	/// highlights, so only the given object stays lit.
	/// </summary>
	public void HighlightObject(GameObject obj)
	{
		if (null == m_overlay)
		{
			m_overlay = Camera.main.gameObject.GetOrAddComponent<OverlayBlocker>();
		}
		m_overlay.enabled = true;
		m_overlay.Clear();
		if (null != obj)
		{
			m_overlay.AddObject(obj);
		}
	}

	/// <summary>
	/// A null array leaves the overlay on with nothing highlighted, the same as
	/// HighlightObject(null).
	/// </summary>
	public void HighlightObjects(GameObject[] obj)
	{
		if (null == m_overlay)
		{
			m_overlay = Camera.main.gameObject.GetOrAddComponent<OverlayBlocker>();
		}
		m_overlay.enabled = true;
		m_overlay.Clear();
		if (null != obj)
		{
			foreach (GameObject o in obj)
			{
				m_overlay.AddObject(o);
			}
		}
	}
}
