// What the tutorial adds (CityTutorial.City from CityScene.Build, Garage and Plaza from theirs,
// Level for the two tutorial levels):
//   City
//     Tutorial                          TutorialController (prefabLotMask, prefabBadge); made after the rest of the City but the lite controller, which reads its stage
//     UIRoot/Camera/TutorialArrow       UITutorialArrow (Arrow: UISprite), hidden until a step shows it
//     UIRoot/Camera/Tutorial            tag Tutorial (hidden outside the tutorial): Avatar
//                                       (UITutorialAvatar), Skip (UIButtonMessage "SkipTutorial" to UIRoot,
//                                       where the tutorial adds UICityTutorial)
//     UIRoot/Camera/Anchor - Left/Buttons/Minifig Button   LoadSceneOnClick "Plaza", ShowroomTutorial
//     UIRoot/Camera/BuildingMenu, ItemMenu: Animation/UIPanel (Foreground)/Foreground/UIButton (Left),
//                                       UIButton (Right) (BoxCollider, Sprite), the menus' scroll arrows
//   Garage, Plaza                       Tutorial (TutorialController), UI/TutorialArrow; Plaza: UI/Confirm
//                                       + ShowroomTutorial
//   Chase_CityTutorial, Firefighter_CityTutorial   + MinigameTutorial on Round; the results' City
//                                       buttons load "City" (LoadSceneOnClick), where the tutorial goes on
using UnityEngine;

public static class CityTutorial
{
	public static void City()
	{
		Transform camera = GameObject.FindWithTag("UIRoot").transform.Find("Camera");
		foreach (string menu in new string[] { "BuildingMenu", "ItemMenu" })
		{
			GameObject foreground = Path(camera.Find(menu).gameObject, "Animation/UIPanel (Foreground)/Foreground");
			foreach (string side in new string[] { "Left", "Right" })
			{
				GameObject arrow = GarageScene.Child(foreground, "UIButton (" + side + ")");
				arrow.AddComponent<BoxCollider>();
				GarageScene.Child(arrow, "Sprite").AddComponent<UISprite>();
			}
		}
		GameObject ui = GarageScene.Child(camera.gameObject, "Tutorial");
		ui.tag = "Tutorial";
		GarageScene.Child(ui, "Avatar").AddComponent<UITutorialAvatar>();
		GameObject skip = GarageScene.Child(ui, "Skip");
		skip.AddComponent<BoxCollider>();
		UIButtonMessage message = skip.AddComponent<UIButtonMessage>();
		message.target = camera.parent.gameObject;
		message.functionName = "SkipTutorial";
		GameObject showroom = GarageScene.Child(Path(camera.gameObject, "Anchor - Left/Buttons"), "Minifig Button");
		showroom.AddComponent<BoxCollider>();
		showroom.AddComponent<LoadSceneOnClick>().levelName = "Plaza";
		showroom.AddComponent<ShowroomTutorial>();
		Controller(camera.gameObject);
	}

	public static void Garage()
	{
		Controller(Host.Find("UI"));
	}

	public static void Plaza()
	{
		Host.Find("UI/Confirm").AddComponent<ShowroomTutorial>();
		Controller(Host.Find("UI"));
	}

	/// <summary>A tutorial level: its win moves the tutorial on, and its City buttons go back to the tutorial's City.</summary>
	public static void Level(GameObject round)
	{
		round.AddComponent<MinigameTutorial>();
		foreach (LoadLevelOnClickMobile city in Host.Find("Popups").GetComponentsInChildren<LoadLevelOnClickMobile>(true))
		{
			GameObject button = city.gameObject;
			Object.DestroyImmediate(city);
			button.AddComponent<LoadSceneOnClick>().levelName = TutorialController.TUT_CITY_SCENE_NAME;
		}
	}

	/// <summary>The arrow under the UI and the tutorial's controller, made after the rest of the scene.</summary>
	static void Controller(GameObject ui)
	{
		GameObject arrow = GarageScene.Child(ui, "TutorialArrow");
		arrow.AddComponent<UITutorialArrow>();
		GarageScene.Child(arrow, "Arrow").AddComponent<UISprite>();
		TutorialController tutorial = GarageScene.Child(null, "Tutorial").AddComponent<TutorialController>();
		using (Engine.Prefabs())
		{
			tutorial.prefabLotMask = GarageScene.Child(null, "LotMask");
			tutorial.prefabBadge = GarageScene.Child(null, "Badge");
		}
	}

	/// <summary>The object at that path under parent, made where missing.</summary>
	static GameObject Path(GameObject parent, string path)
	{
		foreach (string name in path.Split('/'))
		{
			Transform child = parent.transform.Find(name);
			parent = child != null ? child.gameObject : GarageScene.Child(parent, name);
		}
		return parent;
	}
}
