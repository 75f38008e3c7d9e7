/*
 * Holds a player's saved progress and maps a save format to a file extension. UserData is the
 * XmlSerializer root, written as the "User" element. Its constructor gives every collection an
 * empty value, which any elements read from a save then replace.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

public static class UserSaveFormatExtensions
{
	/// <summary>
	/// Prefs gives an empty extension. Any value without its own case falls back to ".xml".
	/// </summary>
	public static string GetExtension(this UserSaveFormat format)
	{
		switch (format)
		{
		case UserSaveFormat.Xml:
			return ".xml";
		case UserSaveFormat.Json:
			return ".json";
		case UserSaveFormat.Prefs:
			return string.Empty;
		default:
			return ".xml";
		}
	}
}

[XmlRootAttribute("User")]
public class UserData
{
	public int score;
	
	/// <summary>
	/// XmlSerializer calls this parameterless constructor before reading, so any element missing
	/// from a save keeps the default set here, for example a tutorialStage of Intro.
	/// </summary>
	public UserData()
	{
		studs = 0;
		neighborhoodKeys = new List<string>();
		neighborhoodValues = new List<bool>();
		buildingItemLots = new List<BuildingItemLot>();
		buildingKeys = new List<string>();
		buildingValues = new List<int>();
		missions = new List<MissionData>();
		completed = new List<MissionData>();
		tutorialStage = TutorialStage.Intro;
		// Both arrays get one slot per JobType member, indexed by the enum's integer value.
		minigameTutorial = new bool[System.Enum.GetValues(typeof(JobType)).Length];
		wins = new int[System.Enum.GetValues(typeof(JobType)).Length];
		lastCompletedJob = string.Empty;
		lastCompletedLevel = string.Empty;
		minifigKeys = new List<string>();
		minifigValues = new List<bool>();
		customMinifigs = new CustomMinifigData[0] ;
		activePromos = new List<string>();
		
		promoKeys = new List<string>();
		promoValues = new List<bool>();
		
		// Sized from the VehicleType count, with every slot left at its default until filled.
		vehicleCategories = new VehicleCategory[System.Enum.GetValues(typeof(VehicleType)).Length];
		
		liteVehicles = new List<LiteVehicle>();
	}
	
	public int studs { get; set; }
	public List<string> neighborhoodKeys { get; set; }
	public List<bool> neighborhoodValues { get; set; }
	public List<BuildingItemLot> buildingItemLots { get; set; }
	public List<string> buildingKeys { get; set; }
	public List<int> buildingValues { get; set; }
	public List<MissionData> missions { get; set; }
	public List<MissionData> completed { get; set; }
	public TutorialStage tutorialStage { get; set; }
	public bool[] minigameTutorial { get; set; }
	public int[] wins { get; set; }
	public string lastCompletedJob { get; set; }
	public string lastCompletedLevel { get; set; }
	public List<string> minifigKeys { get; set; }
	public List<bool> minifigValues { get; set; }
	public CustomMinifigData[] customMinifigs { get; set; }
	public VehicleCategory[] vehicleCategories { get; set; }
	public List<LiteVehicle> liteVehicles { get; set; }

	public List<string> activePromos { get; set; }
	public List<string> promoKeys { get; set; }
	public List<bool> promoValues { get; set; }
}
