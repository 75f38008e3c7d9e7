/*
 * Registers the dependency bundles and the city bundle for CityHub_mobile, then on the Preload
 * message drops to quality level 0 and loads that scene.
 */
using UnityEngine;

public class PreLoaderMobile : MonoBehaviour {
	
	void Awake () {
		Messenger.AddListener("Preload", OnPreload);
	}

	void OnDestroy() {
		Messenger.RemoveListener("Preload", OnPreload);
	}
	
	void Start ()
	{
		SingletonBehaviour<SceneManager>.instance.SetDependencies(new string[] { "core", "buildings", "vehicles", "characters", "props" });
		SingletonBehaviour<SceneManager>.instance.SetBundleForScene("CityHub_mobile", "city");
	}
	
	void OnPreload()
	{
		Debug.Log("operationg system: " + SystemInfo.operatingSystem); 	
		
		QualitySettings.SetQualityLevel(0);
		
		ApplyLODSettings();
		
		SingletonBehaviour<SceneManager>.instance.LoadLevel("CityHub_mobile");
	}
	
	void ApplyLODSettings()
	{
		Debug.Log("Quality level" + QualitySettings.GetQualityLevel());
		// At level 0, set by OnPreload, this gives (0 + 2) * 100 = 200.
		Shader.globalMaximumLOD = (QualitySettings.GetQualityLevel() + 2) * 100;
	}
}
