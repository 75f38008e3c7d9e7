using UnityEngine;

/// <summary>
/// On the part the tutorial drops: once it is collected, the tutorial moves on and the player is
/// taken to the garage to see the vehicle it unlocked.
/// </summary>
public class VehiclePartTutorial : MonoBehaviour
{
	void OnCollected()
	{
		TutorialController tutorial = SingletonBehaviour<TutorialController>.instance;
		tutorial.HideArrow();
		tutorial.CompleteVehiclePartCollectionTutorial();
		SingletonBehaviour<SceneManager>.instance.LoadLevel(TutorialController.TUT_GARAGE_SCENE_NAME, string.Empty, true);
	}
}
