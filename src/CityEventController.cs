using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The city events of the unlocked neighborhoods: each spawn it is given shows one of the event
/// models, picked at random, once.
/// </summary>
public class CityEventController : SingletonBehaviour<CityEventController>
{
	public GameObject[] events;

	private List<CityEventSpawn> m_spawns = new List<CityEventSpawn>();

	public void AddSpawns(CityEventSpawn[] spawns)
	{
		foreach(CityEventSpawn spawn in spawns)
		{
			// A neighborhood can be unlocked twice (tutorial); its spawns keep their one event.
			if(m_spawns.Contains(spawn) || events.Length == 0)
			{
				continue;
			}
			m_spawns.Add(spawn);
			GameObject obj = Instantiate(events[Random.Range(0, events.Length)], spawn.transform.position, spawn.transform.rotation) as GameObject;
			obj.transform.parent = spawn.transform;
		}
	}
}
