using UnityEngine;

/// <summary>
/// The minifig showroom stage. In the city it sits on the showroom's button and points at it. In
/// the showroom (on its confirm buttons) it reveals the tutorial mission's minifig, which the city
/// held back, and points at a figure, then at Valid, whose "Next" moves the tutorial on and goes
/// back to the city. It does nothing at other stages.
/// </summary>
public class ShowroomTutorial : MonoBehaviour
{
	void Awake()
	{
		Messenger<GameObject>.AddListener("Interaction", OnInteraction);
	}

	void OnDestroy()
	{
		Messenger<GameObject>.RemoveListener("Interaction", OnInteraction);
	}

	void Start()
	{
		TutorialController tutorial = SingletonBehaviour<TutorialController>.instance;
		if (tutorial.stage != TutorialStage.MinifigShowroom)
		{
			return;
		}
		if (Application.loadedLevelName == TutorialController.TUT_CITY_SCENE_NAME)
		{
			tutorial.HighlightObject(gameObject);
			tutorial.SetArrow(transform, new Vector3(0, 50, 0));
			return;
		}
		User user = SingletonBehaviour<User>.instance;
		user.SetMinifigUnlocked(TutorialController.TUT_MISSION_REWARD, true);
		user.lastMinifigUnlocked = TutorialController.TUT_MISSION_REWARD;
		user.Save();
		CustomMinifig figure = FindObjectOfType(typeof(CustomMinifig)) as CustomMinifig;
		tutorial.SetArrow(figure.transform, new Vector3(0, 60, 0), true);
	}

	void OnInteraction(GameObject figure)
	{
		if (SingletonBehaviour<TutorialController>.instance.stage == TutorialStage.MinifigShowroom)
		{
			SingletonBehaviour<TutorialController>.instance.SetArrow(GetComponent<UIConfirm>().valid.transform, new Vector3(0, 50, 0));
		}
	}

	void Next()
	{
		TutorialController tutorial = SingletonBehaviour<TutorialController>.instance;
		if (tutorial.stage != TutorialStage.MinifigShowroom)
		{
			return;
		}
		tutorial.HideArrow();
		tutorial.CompleteMinifigShowroomTutorial();
		SingletonBehaviour<SceneManager>.instance.LoadLevel(TutorialController.TUT_CITY_SCENE_NAME, string.Empty, true);
	}
}
