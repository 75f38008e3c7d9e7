/*
 * Serializable mission record whose minigames and buildings arrays hold outstanding counts per
 * JobType and BuildingType; a mission is complete once no entry is positive. Clone copies it, and
 * Update resizes buildings to the current BuildingType count.
 */
using System;
using System.Xml.Serialization;
	
[Serializable]
[XmlType("Description")]
public class MissionData
{	
    /// <summary>
    /// Arrays start zeroed and sized to the current enum counts; deserialized data may replace them
    /// with arrays of another length.
    /// </summary>
    public MissionData ()
    {
    	minigames = new int [Enum.GetValues(typeof(JobType)).Length];
    	buildings = new int [Enum.GetValues(typeof(BuildingType)).Length];	
    }

    [XmlElement("Id")]
    public string id {get;set;}
    
    [XmlElement("NeighborhoodId")]
    public string neighborhoodId {get;set;}
    
    [XmlArray("Minigames")]
    public int [] minigames {get;set;}
    
    [XmlArray("Buildings")]
    public int [] buildings {get;set;}
    
    [XmlElement("Rewarded")]
    public bool rewarded {get;set;}
    
    [XmlElement("Minifig")]
    public string minifig {get;set;}
    
    [XmlElement("Studs")]
    public int studs {get;set;}

    /// <summary>
    /// Zero and negative entries both count as done.
    /// </summary>
    public bool IsComplete () {
    	foreach (int missionCount in minigames) {
    		if (missionCount > 0)
    			return false;
    	}
    	foreach (int missionCount in buildings) {
    		if (missionCount > 0)
    			return false;
    	}
    	return true;
    }
    
    /// <summary>
    /// Counts positive entries, not their sum: minigames {2, 0, 1} and buildings {0, 3} give 3.
    /// </summary>
    public int GetMissionsCount () {
    	int count = 0;
    	foreach (int missionCount in minigames) {
    		if (missionCount > 0)
    			count++;
    	}
    	foreach (int missionCount in buildings) {
    		if (missionCount > 0)
    			count++;
    	}
    	return count;
    }
    
    public MissionData Clone () {
    	MissionData clone = new MissionData();
    	clone.id = id;
    	clone.neighborhoodId = neighborhoodId;
    	clone.rewarded = rewarded;
    	clone.minifig = minifig;
    	clone.studs = studs;
    	// minigames keeps the source length, unlike buildings below.
    	clone.minigames = new int[minigames.Length];
    	for (int i = 0; i < minigames.Length; i++) {
    		clone.minigames[i] = minigames[i];
    	}
    	// Sized to the current BuildingType count, so a shorter stored array is padded with zeros
    	// and a longer one loses its extra entries, as in Update.
    	clone.buildings = new int[Enum.GetValues(typeof(BuildingType)).Length];
    	for (int i = 0; i < buildings.Length && i < clone.buildings.Length; i++) {
    		clone.buildings[i] = buildings[i];
    	}
		return clone;
    }
    
    /// <summary>
    /// A stored buildings array of 4 entries with 6 BuildingType values becomes 6 entries ending in
    /// two zeros; an array of matching length is left as it is.
    /// </summary>
    public void Update () {
    	if (buildings.Length != Enum.GetValues(typeof(BuildingType)).Length) {
    		int[] newBuildingMissions = new int[Enum.GetValues(typeof(BuildingType)).Length];
    		for (int i = 0; i < buildings.Length && i < newBuildingMissions.Length; i++) {
    			newBuildingMissions[i] = buildings[i];
    		}
    		buildings = newBuildingMissions;
    	}   	
	}
}
