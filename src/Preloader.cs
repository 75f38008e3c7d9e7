/*
 * Registers the same dependency bundles and maps CGR_01 to the coast bundle; on Preload it loads
 * CGR_01 from coast without the loading-screen scene.
 */
using UnityEngine;

public class Preloader : MonoBehaviour {
	
	void Awake () {
		Messenger.AddListener("Preload", OnPreload);
	}

	void OnDestroy() {
		Messenger.RemoveListener("Preload", OnPreload);
	}
	
	void Start ()
	{
		SingletonBehaviour<SceneManager>.instance.SetDependencies(new string[] { "core", "buildings", "vehicles", "characters", "props" });
		SingletonBehaviour<SceneManager>.instance.SetBundleForScene("CGR_01", "coast");
	}
	
	void OnPreload()
	{
		SingletonBehaviour<SceneManager>.instance.LoadLevel("CGR_01", "coast", false);
	}
	
	public string FirstBundleName()
	{
		return "coast";
	}
	
	public string FirstSceneName()
	{
		return "CGR_01";
	}
}
