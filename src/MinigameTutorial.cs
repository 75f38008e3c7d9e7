using UnityEngine;

/// <summary>
/// In a tutorial level: winning it moves the city tutorial on past its job stage.
/// </summary>
public class MinigameTutorial : MonoBehaviour
{
	public void CompleteTutorial()
	{
		User user = SingletonBehaviour<User>.instance;
		if (user.GetTutorialStage() == TutorialStage.Jobs) user.SetTutorialStage(TutorialStage.Neighborhoods);
		else if (user.GetTutorialStage() == TutorialStage.MissionJobs) user.SetTutorialStage(TutorialStage.MinifigShowroom);
		user.Save();
	}
}
