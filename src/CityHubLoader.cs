/*
 * On each Preload message from Messenger, loads CityHub_mobile through SceneManager, which
 * supplies the bundle mapped to that scene if any.
 */
using UnityEngine;

public class CityHubLoader : MonoBehaviour {
	
	void Awake () {
		Messenger.AddListener("Preload", OnPreload);
	}

	void OnDestroy() {
		Messenger.RemoveListener("Preload", OnPreload);
	}
	
	void OnPreload()
	{
		SingletonBehaviour<SceneManager>.instance.LoadLevel("CityHub_mobile");
	}
	
	void ApplyLODSettings()
	{
		Debug.Log("Quality level" + QualitySettings.GetQualityLevel());
		int quality = (QualitySettings.GetQualityLevel() + 2)  * 100;
		Shader.globalMaximumLOD = quality;
	}
}
