using UnityEngine;

/// <summary>
/// On the tutorial's neighborhood: shows the player, on its roads, the custom minifig just made in
/// the showroom ("OnCustomMinifig") or the vehicle just unlocked ("OnVehicleUnlocked"); a tap on
/// it moves the tutorial on. With nothing to show, the tutorial moves on at once.
/// </summary>
public class AgentTutorial : MonoBehaviour
{
	private string m_completeFunction;

	void OnCustomMinifig()
	{
		CustomMinifigData[] minifigs = SingletonBehaviour<User>.instance.GetCustomMinifigs();
		Show(minifigs.Length > 0 ? SingletonBehaviour<AgentFactory>.instance.SpawnCustomPedestrian(minifigs[0], GetComponent<Neighborhood>().roads) : null,
			"CompleteShowMinifigTutorial");
	}

	void OnVehicleUnlocked()
	{
		string vehicle = SingletonBehaviour<User>.instance.lastVehicleUnlocked;
		Show(!string.IsNullOrEmpty(vehicle) ? SingletonBehaviour<AgentFactory>.instance.SpawnVehicle(vehicle, GetComponent<Neighborhood>().roads) : null,
			"CompleteShowVehicleUnlockedTutorial");
	}

	void Show(GameObject[] agents, string completeFunction)
	{
		m_completeFunction = completeFunction;
		if (agents == null || agents.Length == 0)
		{
			Complete();
			return;
		}
		GameObject agent = agents[0];
		if (agent.GetComponent<Collider>() == null)
		{
			agent.AddComponent<BoxCollider>();
		}
		UIButtonMessage tap = agent.AddComponent<UIButtonMessage>();
		tap.target = gameObject;
		tap.functionName = "OnTapAgent";

		TutorialController tutorial = SingletonBehaviour<TutorialController>.instance;
		tutorial.HighlightObject(agent);
		tutorial.SetArrow(agent.transform, new Vector3(0, 30, 0), true);
	}

	void OnTapAgent()
	{
		SingletonBehaviour<TutorialController>.instance.HideArrow();
		Complete();
	}

	void Complete()
	{
		SingletonBehaviour<TutorialController>.instance.SendMessage(m_completeFunction);
		Destroy(this);
	}
}
