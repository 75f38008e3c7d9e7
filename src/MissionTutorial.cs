using UnityEngine;

/// <summary>
/// Guides the player through the mission menu.
/// </summary>
public class MissionTutorial : MonoBehaviour
{
	public void SetExitFunction(GameObject target, string function)
	{
	}

	public void StartMissionBuildingsTutorial()
	{
	}

	public void StartMissionJobsTutorial()
	{
	}
}
