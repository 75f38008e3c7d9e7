using UnityEngine;

/// <summary>
/// The scenes around the levels: the boot scenes, the loading screen and the debug level list.
/// </summary>
public static class BootScene
{
	/// <summary>A boot scene: the persistent services, its loader and the splash that sends "Preload".</summary>
	public static void Boot<T>() where T : MonoBehaviour
	{
		Scenes.Persistent();
		GameObject boot = new GameObject(typeof(T).Name);
		boot.AddComponent<T>();
		boot.AddComponent<SplashPreload>();
		Scenery.Boot(typeof(T) == typeof(CityHubLoader));
	}

	/// <summary>
	/// "loading": the persistent services and the loading screen as a root object, which SceneManager keeps across the level
	/// load, with the job pictures and its camera's AudioListener.
	/// </summary>
	public static void Loading()
	{
		Scenes.Persistent();
		UILoading loading = new GameObject("Loading").AddComponent<UILoading>();
		GameObject camera = LevelScene.Child(loading.gameObject, "Camera");
		camera.AddComponent<Camera>();
		camera.AddComponent<AudioListener>();
		loading.art = LevelScene.Child(loading.gameObject, "Art").AddComponent<UITexture>();
		loading.jobArt = new Texture[7];
		for (int i = 0; i < loading.jobArt.Length; i++) loading.jobArt[i] = new Texture2D(1024, 768) { name = ((JobType)(1 << i)).ToString() };
		loading.defaultArt = new Texture2D(1024, 768) { name = "City" };
		loading.progress = LevelScene.Child(loading.gameObject, "Progress").AddComponent<UILabel>();
		loading.status = LevelScene.Child(loading.gameObject, "Status").AddComponent<UILabel>();
	}

	/// <summary>"HubTMP": the persistent services and the debug list of the levels, drawn by its camera.</summary>
	public static void HubTMP()
	{
		Scenes.Persistent();
		GameObject hub = new GameObject("HubTMP");
		hub.AddComponent<Camera>();
		hub.AddComponent<HubTMPController>();
	}
}
