using UnityEngine;
using System.Collections;

/// <summary>
/// Guides the player through the mission menu it sits on, in the two mission stages: the arrow
/// shows the need of the stage (the building, then the job), then the exit button, which is held
/// off meanwhile. Leaving the menu sends the exit function to its target. Attached to every
/// mission menu; it does nothing until a Start method is called.
/// </summary>
public class MissionTutorial : MonoBehaviour
{
	const float READ_SECONDS = 2f;

	private GameObject m_target;
	private string m_function;

	public void SetExitFunction(GameObject target, string function)
	{
		m_target = target;
		m_function = function;
	}

	public void StartMissionBuildingsTutorial()
	{
		StartCoroutine(Guide(GetComponent<UIMission>().tabs[0]));
	}

	public void StartMissionJobsTutorial()
	{
		GameObject[] tabs = GetComponent<UIMission>().tabs;
		StartCoroutine(Guide(tabs[tabs.Length - 1]));
	}

	IEnumerator Guide(GameObject need)
	{
		UIMission ui = GetComponent<UIMission>();
		TutorialController tutorial = SingletonBehaviour<TutorialController>.instance;
		UIButtonMessage exit = ui.exitButton.AddComponent<UIButtonMessage>();
		exit.target = gameObject;
		exit.functionName = "OnExit";

		ui.SetExitButtonEnabled(false);
		tutorial.HighlightObject(need);
		tutorial.SetArrow(need.transform, new Vector3(0, 50, 0));
		yield return new WaitForSeconds(READ_SECONDS);

		ui.SetExitButtonEnabled(true);
		tutorial.HighlightObject(ui.exitButton);
		tutorial.SetArrow(ui.exitButton.transform, new Vector3(0, 50, 0));
	}

	void OnExit()
	{
		m_target.SendMessage(m_function);
	}
}
