using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Each scene's sound (SceneAudio), interactive scenery, animated figures, effects and screen
/// helpers. The City's are under "Scenery", in view of its camera: Door (a click opens or closes
/// it), GarageDoor (dragging it up rolls its panel up its track), FireTruck/Ladder (a click
/// raises or lowers it), Windmill, Stud (a 3D stud kept on the GUI camera's StudAnchor).
/// </summary>
public static class Scenery
{
	public static void City()
	{
		SceneAudio.City();
		GameObject root = new GameObject("Scenery");
		root.transform.position = new Vector3(100f, 20f, 100f);
		root.AddComponent<RenderSettingsConfiguration>().useFog = true;

		GameObject door = Child(root, "Door", new Vector3(-12f, 0f, 0f), typeof(BoxCollider));
		door.GetComponent<BoxCollider>().size = new Vector3(4f, 4f, 4f);
		ClickInteraction click = door.AddComponent<ClickInteraction>();
		click.target = door.AddComponent<RotatableObject>();
		click.easeType = Interpolate.EaseType.EaseInOutQuad;
		Child(door, "Sign", Vector3.up * 3f, typeof(SnapToParent));

		GameObject garage = Child(root, "GarageDoor", Vector3.zero, typeof(BoxCollider));
		garage.GetComponent<BoxCollider>().size = new Vector3(6f, 4f, 4f);
		DragInteraction drag = garage.AddComponent<DragInteraction>();
		drag.target = garage.AddComponent<GarageDoor>();
		Track track = Child(garage, "Track", Vector3.zero, typeof(Track)).GetComponent<Track>();
		track.length = 4f;
		Child(track.gameObject, "Top", Vector3.up * 4f);
		Child(garage, "Panel", Vector3.zero, typeof(Runner)).GetComponent<Runner>().track = track;

		GameObject ladder = Child(Child(root, "FireTruck", new Vector3(12f, 0f, 0f)), "Ladder", Vector3.zero, typeof(BoxCollider), typeof(EaseBetweenAngle), typeof(RotateLadder));
		ladder.GetComponent<BoxCollider>().size = new Vector3(2f, 2f, 8f);
		ladder.GetComponent<EaseBetweenAngle>().AxisRotation = Vector3.right;
		ladder.GetComponent<EaseBetweenAngle>().maxAngle = 60f;
		ladder.GetComponent<EaseBetweenAngle>().click = ladder.GetComponent<EaseBetweenAngle>().drag = true;
		ladder.layer = LayerMask.NameToLayer("3D GUI Object"); // the camera's EaseBetweenAngleInput drives it, not NGUI

		Child(root, "Windmill", new Vector3(0f, 0f, 20f), typeof(MC_AutoRotate)).GetComponent<MC_AutoRotate>().rotation = new Vector3(0f, 0f, 90f);
		GameObject camera = Child(root, "GUI Camera", new Vector3(0f, 0f, -30f), typeof(Camera));
		camera.layer = LayerMask.NameToLayer("GUI");
		Child(root, "Stud", Vector3.zero, typeof(UIWorldObject)).GetComponent<UIWorldObject>().uiObject = Child(camera, "StudAnchor", new Vector3(2f, 1f, 10f));
	}

	/// <summary>The Garage's: "Next" and "Previous" shift the vehicle icons, whose models a camera draws clipped to the panel's frame.</summary>
	public static void Garage()
	{
		SceneAudio.Garage();
		GameObject panel = Host.Find("UI/Garage"), vehicles = Host.Find("UI/Garage/Vehicles");
		vehicles.GetComponent<UIGridShift>().visible = 3;
		Button(panel, "Next", vehicles, "ShiftLeft");
		Button(panel, "Previous", vehicles, "ShiftRight");
		CameraMask mask = new GameObject("IconCamera", typeof(Camera), typeof(CameraMask)).GetComponent<CameraMask>();
		mask.targetCamera = Camera.main;
		mask.target = Child(panel, "Frame", new Vector3(0f, -2f, 10f), typeof(BoxCollider)).GetComponent<BoxCollider>();
		mask.target.size = new Vector3(8f, 2f, 0f);
	}

	public static void Plaza()
	{
		SceneAudio.Plaza();
	}

	/// <summary>A level's: its sound; the Fire's crowd, a fire fighter without hose and smoke; the race's spectators; the rescue's chopper.</summary>
	public static void Level(JobType type)
	{
		SceneAudio.Level(type);
		SceneAudio.Toggle(Host.Find("Popups/PauseMenu"));
		if (type == JobType.Fire)
		{
			Animated<CitizenAnimator>("Crowd", 0f).type = CitizenAnimator.CrowdAnimationType.Type2;
			Animated<CitizenAnimator>("Crowd", 0.5f).type = CitizenAnimator.CrowdAnimationType.MoralSupport;
			Animated<FirefighterAnimator>("Firefighters", 1f).type = FirefighterAnimator.FirefighterAnimationType.Blocking;
			Effect("Smoke", "Puff", "Cloud").transform.Find("Cloud").GetComponent<ParticleSystem>().duration = 3f;
		}
		if (type == JobType.Racer)
		{
			for (int i = 0; i < 3; i++) Animated<SpectatorAnimator>("Spectators", 0.5f * i).type = (SpectatorAnimator.SpectatorAnimationType)i;
		}
		if (type == JobType.CoastGuard) Child(null, "Chopper", Vector3.zero, typeof(Animator)).AddComponent<ChopperAnimation>().Layer2Weight = 0.5f;
	}

	/// <summary>An effect: its particle systems under an object that goes once they are spent.</summary>
	public static GameObject Effect(string name, params string[] systems)
	{
		GameObject effect = new GameObject(name, typeof(CFX_AutodestructWhenNoChildren), typeof(CFX_ShurikenThreadFix));
		foreach (string system in systems) Child(effect, system, Vector3.zero, typeof(CFX_AutoDestructShuriken));
		return effect;
	}

	/// <summary>
	/// The boot scenes': the splash camera with the splash (for the screen's width; the City's when
	/// it boots the City), the legal line, the video surface; the SD or HD atlases and fonts.
	/// </summary>
	public static void Boot(bool city)
	{
		Localization.instance.Load(Resources.Load("GameData/English") as TextAsset);
		GameObject camera = new GameObject("Splash Camera", typeof(Camera), typeof(ResolutionDetection));
		SplashScreenUpdater splash = Child(camera, "Splash", Vector3.zero, typeof(UITexture)).AddComponent<SplashScreenUpdater>();
		splash.isCity = city;
		foreach (FieldInfo field in typeof(SplashScreenUpdater).GetFields())
			if (field.FieldType == typeof(Texture2D)) field.SetValue(splash, new Texture2D(1, 1) { name = field.Name });
		Child(camera, "Legal", Vector3.zero, typeof(UILabel)).AddComponent<LocalizeLegal>().string_id = "Legal";
		Child(camera, "Video", Vector3.forward * 10f, typeof(VideoPlayer));

		SwapAtlases atlases = new GameObject("Atlases").AddComponent<SwapAtlases>();
		foreach (FieldInfo field in typeof(SwapAtlases).GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
		{
			field.SetValue(atlases, Child(atlases.gameObject, field.Name, Vector3.zero, field.FieldType).GetComponent(field.FieldType));
			string name = field.Name.Substring(field.Name.IndexOf('_') + 1);
			foreach (string resolution in new string[] { "SD", "HD" })
			{
				string asset = (field.FieldType == typeof(UIAtlas) ? "Atlas_" : "Font") + name + " - " + resolution;
				using (Engine.Prefabs()) Resources.Register("GUI/" + resolution + "/" + asset, new GameObject(asset, field.FieldType));
			}
		}
	}

	static T Animated<T>(string group, float delay) where T : MonoBehaviour
	{
		GameObject parent = Host.Find(group) ?? new GameObject(group);
		T figure = Child(parent, group + parent.transform.childCount, Vector3.zero, typeof(Animator)).AddComponent<T>();
		typeof(T).GetField("delay").SetValue(figure, delay);
		return figure;
	}

	static void Button(GameObject parent, string name, GameObject target, string function)
	{
		UIButtonMessage button = Child(parent, name, Vector3.zero, typeof(BoxCollider)).AddComponent<UIButtonMessage>();
		button.target = target;
		button.functionName = function;
	}

	static GameObject Child(GameObject parent, string name, Vector3 position, params Type[] components)
	{
		GameObject child = new GameObject(name, components);
		if (parent != null) child.transform.parent = parent.transform;
		child.transform.localPosition = position;
		return child;
	}
}
