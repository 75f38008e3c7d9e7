// What the City holds (the other parts add theirs from their own files, one call each in Build):
//   City                                  root of the neighborhoods (not kept between scenes)
//     NA01   Neighborhood (unlocked), JobDispatcher (empty jobType/numberMissions)
//       Active                            activeRoot: Lots/NA01_1, Lots/NA01_2 (BuildingLot), Tower (tag Building)
//       Locked                            lockedRoot (empty)
//     NC01   Neighborhood (locked, costs NC01 of NeighborhoodCost), JobDispatcher
//       Active                            activeRoot, inactive: Lots/NC01_1, Lots/NC01_2
//       Locked/UINeighborhood             UINeighborhood; Unlock (UIButtonMessage, OnClick), Cost (UINeighborhoodCost)
//   Main Camera                           tag MainCamera: Camera, UICamera (lots, item spots), CameraZoom,
//                                         EaseBetweenAngleInput (the ladder), TopDownBoundingArea, BuildingFader
//     3D GUI Camera                       UICamera, UICameraEnableDisable (3D buttons over the city)
//   UIRoot                                tag UIRoot
//     Camera                              UICamera for the menus
//       BuildingMenu                      UIBuildingMenu: Grid ("0) Remove", "1) School"...), Confirm, Unselect
//       ItemMenu                          UIItemMenu: Grid (one icon per item name), Confirm, Unselect
//   BuildingController, NeighborhoodController, ItemController, PromoController, AudioManager
// The lots of a neighborhood get their ids (NA01_1...) in hierarchy order; each building model
// (prefab per BuildingType, low-poly and rig) has an ItemLot at L1; the police and fire stations'
// also carry their Job and JobBuilding.
using System;
using UnityEngine;

/// <summary>
/// The city ("City", and "CityHub_mobile" for the mobile loaders).
/// </summary>
public static class CityScene
{
	public static void Build()
	{
		Scenes.Persistent();
		Online.Build();
		BuildControllers();
		Scenery.City();
		GameObject city = new GameObject("City");
		Neighborhood(city, "NA01", true, new Vector3(-60f, 0f, -20f));
		Neighborhood(city, "NC01", false, new Vector3(20f, 0f, -20f));
		BuildCamera();
		BuildMenus();
		CityParts.Build();
		CityMissions.Build(city);
		CityTraffic.Build(city);
		CityTutorial.City();
		CityLite.Build();
		SceneAudio.Toggle(Host.Find("UIRoot/Camera/Anchor - Left/Buttons"));
	}

	static GameObject Child(GameObject parent, string name, params Type[] components)
	{
		GameObject go = new GameObject(name, components);
		if (parent != null)
		{
			go.transform.parent = parent.transform;
			go.transform.localPosition = Vector3.zero;
		}
		return go;
	}

	/// <summary>A neighborhood with two lots under its active root, or its unlock button when locked.</summary>
	static void Neighborhood(GameObject city, string id, bool unlocked, Vector3 position)
	{
		GameObject go = Child(city, id);
		go.transform.position = position;
		Neighborhood neighborhood = go.AddComponent<Neighborhood>();
		neighborhood.neighborhoodId = id;
		neighborhood.unlocked = unlocked;
		neighborhood.roads = new Road[0];
		neighborhood.events = new CityEventSpawn[0];
		JobDispatcher jobs = go.AddComponent<JobDispatcher>();
		jobs.jobType = new System.Collections.Generic.List<JobType>();
		jobs.numberMissions = new System.Collections.Generic.List<int>();

		neighborhood.activeRoot = Child(go, "Active");
		neighborhood.activeRoot.SetActive(unlocked);
		GameObject lots = Child(neighborhood.activeRoot, "Lots");
		for (int i = 1; i <= 2; i++)
		{
			GameObject lot = Child(lots, id + "_" + i, typeof(BoxCollider), typeof(BuildingLot));
			lot.transform.localPosition = new Vector3(30f * (i - 1), 0f, 0f);
			lot.GetComponent<BoxCollider>().size = new Vector3(24f, 16f, 16f);
		}
		if (unlocked)
		{
			GameObject tower = Child(neighborhood.activeRoot, "Tower", typeof(MeshRenderer));
			tower.tag = "Building";
			tower.transform.localPosition = new Vector3(15f, 0f, 40f);
			tower.GetComponent<MeshRenderer>().localBounds = new Bounds(new Vector3(0f, 30f, 0f), new Vector3(20f, 60f, 20f));
		}

		neighborhood.lockedRoot = Child(go, "Locked");
		if (!unlocked)
		{
			GameObject ui = Child(neighborhood.lockedRoot, "UINeighborhood");
			UIButtonMessage button = Child(ui, "Unlock", typeof(BoxCollider), typeof(UISprite)).AddComponent<UIButtonMessage>();
			button.trigger = UIButtonMessage.Trigger.OnClick;
			ui.AddComponent<UINeighborhood>().unlockButton = button;
			Child(ui, "Cost", typeof(UILabel), typeof(UINeighborhoodCost));
		}
	}

	static void BuildControllers()
	{
		BuildingController buildings = Child(null, "BuildingController").AddComponent<BuildingController>();
		buildings.asset = Resources.Load("GameData/BuildingsCost", typeof(TextAsset)) as TextAsset;
		NeighborhoodController neighborhoods = Child(null, "NeighborhoodController").AddComponent<NeighborhoodController>();
		neighborhoods.asset = Resources.Load("GameData/NeighborhoodCost", typeof(TextAsset)) as TextAsset;
		ItemController items = Child(null, "ItemController").AddComponent<ItemController>();
		items.asset = Resources.Load("GameData/Items", typeof(TextAsset)) as TextAsset;
		Child(null, "PromoController", typeof(PromoController));
		Child(null, "AudioManager", typeof(AudioManager));

		int count = (int)BuildingType.NUM_TYPES;
		buildings.buildingPrefabs = new GameObject[count];
		buildings.constructionPrefabs = new GameObject[count];
		using (Engine.Prefabs())
		{
			buildings.emptyLot = Child(null, "EmptyLot");
			for (int i = 0; i < count; i++)
			{
				BuildingType type = (BuildingType)i;
				GameObject model = Child(null, type.ToString(), typeof(MeshRenderer));
				Child(model, "L1", typeof(BoxCollider), typeof(MeshRenderer), typeof(ItemLot)).transform.localPosition = new Vector3(8f, 0f, 6f);
				if (type == BuildingType.PoliceStation || type == BuildingType.FireStation)
				{
					JobType job = type == BuildingType.PoliceStation ? JobType.Police : JobType.Fire;
					model.AddComponent<BuildingJob>().job = job;
					model.AddComponent<Job>().availableJobs = job;
					model.AddComponent<JobBuilding>(); // counts the station in its neighborhood's MissionSpawn
				}
				buildings.buildingPrefabs[i] = model;

				GameObject rig = Child(null, type + "_rig");
				GameObject bricks = Child(rig, "Bricks");
				for (int b = 0; b < 4; b++)
				{
					Child(bricks, "Brick" + b, typeof(MeshRenderer)).transform.localPosition = new Vector3(0f, 2f * b, 0f);
				}
				rig.AddComponent<ConstructionAnimation>().root = bricks.transform;
				buildings.constructionPrefabs[i] = rig;
			}
			items.itemPrefabs = new GameObject[] { Child(null, "prefab_bicycle", typeof(MeshRenderer)), Child(null, "prefab_portaloo", typeof(MeshRenderer)) };
		}
	}

	static void BuildCamera()
	{
		GameObject go = Child(null, "Main Camera", typeof(Camera), typeof(UICamera), typeof(EaseBetweenAngleInput), typeof(CameraZoom));
		go.tag = "MainCamera";
		go.transform.rotation = Quaternion.Euler(45f, 45f, 0f);
		go.AddComponent<TopDownBoundingArea>().area = new Bounds(new Vector3(-80f, 0f, -60f), new Vector3(240f, 0f, 200f));
		BuildingFader fader = go.AddComponent<BuildingFader>();
		fader.radius = 30f;
		fader.transparentShader = Shader.Find("Transparent/Diffuse");
		fader.transparentGrayscaleShader = Shader.Find("Transparent/Grayscale");
		Child(go, "3D GUI Camera", typeof(Camera), typeof(UICamera), typeof(UICameraEnableDisable));
		foreach (UICamera ui in go.GetComponentsInChildren<UICamera>()) ui.eventReceiverMask = ~(1 << LayerMask.NameToLayer("3D GUI Object"));
	}

	static void BuildMenus()
	{
		GameObject buildingIcon, itemIcon;
		using (Engine.Prefabs())
		{
			buildingIcon = Child(null, "BuildingIcon", typeof(BoxCollider), typeof(UICheckbox), typeof(UI3DButton)); // UI3DButton takes the menu's "SetColor"
			buildingIcon.AddComponent<UIBuildingConstructButton>().sprite = Child(buildingIcon, "Sprite").AddComponent<UISprite>();
			Child(buildingIcon, "Cost", typeof(UILabel));
			itemIcon = Child(null, "ItemIcon", typeof(BoxCollider), typeof(UIButtonMessage));
			Child(itemIcon, "Sprite", typeof(UISprite));
			Child(itemIcon, "Cost", typeof(UILabel));
		}

		GameObject root = Child(null, "UIRoot");
		root.tag = "UIRoot";
		GameObject camera = Child(root, "Camera", typeof(Camera), typeof(UICamera));
		camera.GetComponent<Camera>().depth = 1f;
		camera.GetComponent<Camera>().orthographic = true;
		camera.GetComponent<Camera>().nearClipPlane = -10f;
		Menu<UIBuildingMenu>(camera, "BuildingMenu", UIConfirmConstruction.ConfirmType.Building).buildingIcon = buildingIcon;
		Menu<UIItemMenu>(camera, "ItemMenu", UIConfirmConstruction.ConfirmType.Item).itemIcon = itemIcon;
	}

	static T Menu<T>(GameObject parent, string name, UIConfirmConstruction.ConfirmType type) where T : UILotMenu
	{
		GameObject go = Child(parent, name);
		T menu = go.AddComponent<T>();
		Child(go, "Grid", typeof(UIGrid));
		menu.confirm = Child(go, "Confirm", typeof(BoxCollider), typeof(UISprite)).AddComponent<UIConfirmConstruction>();
		menu.confirm.type = type;
		menu.unselect = Child(go, "Unselect", typeof(BoxCollider), typeof(UISprite)).AddComponent<UILotInputUnselect>();
		return menu;
	}
}
