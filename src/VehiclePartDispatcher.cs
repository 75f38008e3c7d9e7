using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Drops vehicle parts on the spawns of the unlocked neighborhoods: while enabled, a part of a
/// random type every interval seconds on a free spawn (one without a part).
/// </summary>
public class VehiclePartDispatcher : MonoBehaviour
{
	public GameObject partPrefab;
	public float interval = 30f;

	private List<VehiclePartSpawn> m_spawns = new List<VehiclePartSpawn>();
	private float m_time = 0f;

	void Update()
	{
		m_time += Time.deltaTime;
		if (m_time >= interval)
		{
			m_time = 0f;
			Dispatch((VehicleType)Random.Range(0, System.Enum.GetValues(typeof(VehicleType)).Length));
		}
	}

	public void AddSpawns(VehiclePartSpawn[] spawns)
	{
		foreach (VehiclePartSpawn spawn in spawns)
		{
			if (!m_spawns.Contains(spawn))
			{
				m_spawns.Add(spawn);
			}
		}
	}

	/// <summary>
	/// Puts a part of that type on a free spawn at once, enabled or not; false when none is free.
	/// </summary>
	public bool Dispatch(VehicleType type)
	{
		List<VehiclePartSpawn> free = m_spawns.FindAll(spawn => spawn.GetComponentInChildren<VehiclePart>() == null);
		if (free.Count == 0)
		{
			return false;
		}
		Transform at = free[Random.Range(0, free.Count)].transform;
		GameObject part = Instantiate(partPrefab, at.position, at.rotation) as GameObject;
		part.transform.parent = at;
		part.GetComponent<VehiclePart>().type = type;
		return true;
	}
}
