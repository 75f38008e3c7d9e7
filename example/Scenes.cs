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
	}

	/// <summary>
	/// The services every scene holds; a second copy destroys itself once the first survives.
	/// </summary>
	public static void Persistent()
	{
		new GameObject("LegoAPI", typeof(LegoAPI), typeof(LegoLoggedIn));
		User user = new GameObject("User").AddComponent<User>();
		user.format = format;
		new GameObject("SceneManager").AddComponent<SceneManager>();
	}
}
