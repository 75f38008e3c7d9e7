/*
 * Sits beside a Neighborhood and exposes its id, its unlock state and an optional spawnPoint for
 * mission icons. It also keeps one counter per JobType value, indexed through ToIndex.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(Neighborhood))]
public class MissionSpawn : MonoBehaviour
{
    private Neighborhood neighborhood;
    /// <summary>
    /// Sized by the number of JobType values, so every ToIndex result has a slot.
    /// </summary>
    private int[] buildingCounts = new int[System.Enum.GetValues(typeof(JobType)).Length];
    public Transform spawnPoint;

    public string neighborhoodId { get { return neighborhood.neighborhoodId; } }
    public bool IsUnlocked { get { return neighborhood.unlocked; } }

    void Awake()
    {
        neighborhood = gameObject.GetComponent<Neighborhood>();
    }

    void AddBuilding(JobType type)
    {
        buildingCounts[type.ToIndex()] += 1;
    }

    void RemoveBuilding(JobType type)
    {
        buildingCounts[type.ToIndex()] -= 1;
    }

    public int GetNumberBuildings(int index)
    {
        return buildingCounts[index];
    }
}
