using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The vehicle showroom ("Garage"): the turning platform with its three spots, the camera, the
/// garage UI (category and vehicle icons, the variant badges, the buy overlay, the arrows) and the
/// vehicle factory with a blank model for every vehicle and variant of the Vehicles data.
/// </summary>
public static class GarageScene
{
	public static void Build()
	{
		Scenes.Persistent();

		GameObject camera = Child(null, "Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.AddComponent<GarageCamera>();

		// Created before the Garage, so its listeners reset the spots before the Garage places them.
		GameObject platform = Child(null, "Platform");
		Transform[] targets = new Transform[3];
		for (int i = 0; i < targets.Length; i++)
		{
			targets[i] = Child(platform, "Target" + i).transform;
			targets[i].gameObject.AddComponent<DragObject>();
			targets[i].gameObject.AddComponent<PlatformsOrientation>();
		}
		platform.AddComponent<GarageCirclePlatform>().targets = targets;
		UISwap floor = platform.AddComponent<UISwap>();
		floor.first = Child(platform, "Short");
		floor.second = Child(platform, "Long");

		// The UI before the Garage, so UIGarage has its categories when the Garage selects one.
		GameObject ui = Child(null, "UI");
		ui.AddComponent<Camera>().depth = 1f;
		ui.camera.orthographic = true;
		ui.camera.nearClipPlane = -10f;
		ui.AddComponent<UICamera>();
		GameObject panel = Child(ui, "Garage");
		UIGarage garageUI = panel.AddComponent<UIGarage>();
		garageUI.gridCategories = Child(panel, "Categories").AddComponent<UIGrid>();
		GameObject vehicles = Child(panel, "Vehicles");
		garageUI.gridVehicules = Child(vehicles, "Grid").AddComponent<UIGrid>();
		vehicles.AddComponent<UIGridShift>().grid = garageUI.gridVehicules;
		garageUI.UILocked = Child(panel, "Locked");
		garageUI.UILocked.AddComponent<BoxCollider>();
		garageUI.UILocked.AddComponent<UIDecals>().label = Child(garageUI.UILocked, "Price").AddComponent<UILabel>();
		GameObject badges = Child(panel, "Badges");
		for (int i = 0; i < 3; i++)
		{
			Child(badges, "Custom" + i).AddComponent<UICustom>().type = (UICustom.Custom)i;
		}
		Arrow(ui, "Left", -1);
		Arrow(ui, "Right", 1);
		Child(ui, "Back").AddComponent<BoxCollider>().gameObject.AddComponent<LoadSceneOnClick>().levelName = "City";

		using (Engine.Prefabs())
		{
			GameObject category = Child(null, "Category");
			category.AddComponent<UICategoryIcon>().categoryIcon = Child(category, "Icon").AddComponent<UISprite>();
			Child(category, "Selected").AddComponent<UISprite>();
			category.AddComponent<UICheckbox>();
			category.AddComponent<CategoryIcon>();
			category.AddComponent<BoxCollider>();
			garageUI.prefabsCategory = category;

			GameObject icon = Child(null, "VehicleIcon");
			UIVehicleIcon vehicleIcon = icon.AddComponent<UIVehicleIcon>();
			vehicleIcon.lockedIcon = Child(icon, "Background").AddComponent<UISprite>();
			Child(icon, "Selected").AddComponent<UISprite>();
			Child(Child(icon, "LiteVersion"), "LiteVersion").AddComponent<UISprite>().enabled = false;
			vehicleIcon.UIProgress = Child(icon, "Progress");
			Child(vehicleIcon.UIProgress, "Label").AddComponent<UILabel>();
			vehicleIcon.UIProgress.SetActive(false);
			vehicleIcon.position = Child(icon, "Model");
			icon.AddComponent<UICheckbox>();
			icon.AddComponent<VehicleIcon>();
			icon.AddComponent<UIPanel>();
			icon.AddComponent<BoxCollider>();
			garageUI.prefabVehicule = icon;
		}

		Garage garage = Child(null, "Garage").AddComponent<Garage>();
		garage.target = targets;

		CreateVehicleFactory();
		Child(null, "LiteVersionController").AddComponent<LiteVersionController>();
		Scenery.Garage();
		CityTutorial.Garage();
	}

	static void Arrow(GameObject ui, string name, int step)
	{
		UIArrowGarage arrow = Child(ui, name).AddComponent<UIArrowGarage>();
		arrow.val = step;
		arrow.angle = 120 * step;
		arrow.gameObject.AddComponent<BoxCollider>();
	}

	/// <summary>
	/// The vehicle factory, with a blank model for each vehicle and variant the Vehicles data names:
	/// a body (12 long in the Fire and GreatVehicle categories, 6 in the others) and a shadow; planes
	/// fly and coast guard vehicles sail.
	/// </summary>
	public static VehicleFactory CreateVehicleFactory()
	{
		List<GameObject> prefabs = new List<GameObject>();
		VehicleCategory[] categories = VehiclePartController.Load();
		using (Engine.Prefabs())
		{
			for (int i = 0; i < categories.Length; i++)
			{
				VehicleType type = (VehicleType)i;
				foreach (VehicleData data in categories[i].GetCombinedVehicleList())
				{
					List<string> names = data.customs.ConvertAll(c => c.name);
					names.Insert(0, data.name);
					foreach (string name in names)
					{
						GameObject vehicle = Child(null, name);
						bool isLong = type == VehicleType.Fire || type == VehicleType.GreatVehicle;
						vehicle.AddComponent<MeshRenderer>().localBounds = new Bounds(Vector3.up, new Vector3(4, 2, isLong ? 12 : 6));
						Child(vehicle, "shadow").AddComponent<MeshRenderer>();
						vehicle.AddComponent<Vehicle>().type = type == VehicleType.Airport ? Vehicle.Type.Fly : type == VehicleType.CoastGuard ? Vehicle.Type.Water : Vehicle.Type.Land;
						prefabs.Add(vehicle);
					}
				}
			}
		}
		VehicleFactory factory = Child(null, "VehicleFactory").AddComponent<VehicleFactory>();
		factory.prefabs = prefabs.ToArray();
		return factory;
	}

	/// <summary>
	/// A new object under parent (a root when parent is null).
	/// </summary>
	public static GameObject Child(GameObject parent, string name)
	{
		GameObject obj = new GameObject(name);
		if (parent != null) obj.transform.parent = parent.transform;
		return obj;
	}
}
