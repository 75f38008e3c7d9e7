using UnityEngine;

/// <summary>
/// The scene builders: each makes in code the objects its scene's scripts look up, from the
/// game's own classes, with blank placeholders for art.
/// </summary>
public static class Scenes
{
	/// <summary>The save format given to the User object the scenes create.</summary>
	public static UserSaveFormat format = UserSaveFormat.Prefs;

	public static void Register()
	{
		Engine.RegisterScene("ServiceFail", Online.ServiceFail);
		Engine.RegisterScene("City", CityScene.Build);
		Engine.RegisterScene("CityHub_mobile", CityScene.Build);
		Engine.RegisterScene("loading", BootScene.Loading);
		Engine.RegisterScene("PreloaderMobile", BootScene.Boot<PreLoaderMobile>);
		Engine.RegisterScene("CityHubLoader", BootScene.Boot<CityHubLoader>);
		Engine.RegisterScene("Preloader", BootScene.Boot<Preloader>);
		Engine.RegisterScene("HubTMP", BootScene.HubTMP);
		LevelScene.Register();
		Engine.RegisterScene("Garage", GarageScene.Build);
		Engine.RegisterScene("Plaza", PlazaScene.Build);
		// The boot scenes leave within the start's first frames: what their screen helpers chose is
		// printed as they hand over.
		Messenger.AddListener("Preload", Steps.Display);
	}

	/// <summary>
	/// The services every scene holds; a second copy destroys itself once the first survives.
	/// </summary>
	public static void Persistent()
	{
		new GameObject("LegoAPI", typeof(LegoAPI), typeof(LegoLoggedIn));
		new GameObject("VehiclePartController").AddComponent<VehiclePartController>(); // takes the user's vehicles as User loads them
		User user = new GameObject("User").AddComponent<User>();
		user.format = format;
		new GameObject("SceneManager").AddComponent<SceneManager>();
		new GameObject("MinigameLauncher").AddComponent<MinigameLauncher>().asset = Resources.Load("GameData/Minigames") as TextAsset;
		new GameObject("MissionController").AddComponent<MissionController>().asset = Resources.Load("GameData/Missions") as TextAsset;
	}
}
