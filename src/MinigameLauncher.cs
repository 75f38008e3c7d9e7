/*
 * Loads the minigame config XML into per-job difficulty lists and launches a random level of a
 * chosen difficulty. Difficulty comes from wins counted per JobType: a CompleteMinigame win adds
 * one when the current level is not the last completed one, and the counts travel with UserData
 * through the User load and save events. Launch records the picked level on the User before
 * loading its scene and bundle. Completion logs score, studs and time to analytics and sends the
 * score.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;

using Random = UnityEngine.Random;

/// <summary>
/// XmlSerializer shape: a Categories root holds Category elements, each named by an attribute and
/// holding Difficulties, whose Difficulty items carry Goal and Reward child elements and a Levels
/// list of Name elements.
/// </summary>
[XmlRoot("Categories")]
public class MinigamesCategoriesLoader
{
	[XmlElement("Category", typeof(MinigameCategoryLoader))]
	public List<MinigameCategoryLoader> Categories = new List<MinigameCategoryLoader>();
}

public class MinigameCategoryLoader
{
    [XmlAttribute("name")]
	public string Category { get; set; }
	
	[XmlArray("Difficulties")]
	[XmlArrayItem("Difficulty", typeof(DifficultyLoader))]
	public List<DifficultyLoader> Difficulties = new List<DifficultyLoader>();
	
}

public class DifficultyLoader
{
    [XmlAttribute("name")]
	public string Difficulty { get; set; }
	public int Goal {get; set;}
	public int Reward {get; set;}
	
	[XmlArray("Levels")]
	[XmlArrayItem("Name")]
	public List<string> Levels = new List<string>();
}

/// <summary>
/// Runtime copy of one difficulty; Levels is the same list object the loader built.
/// </summary>
public class Difficulty
{
	public List<string> Levels {get; set;}
	public int Goal {get; set;}
	public int Reward {get; set;}
}


public static class MinigameLoader
{
    /// <summary>
    /// Returns null when no asset is given; the XmlRootAttribute names the root Categories,
    /// matching the class attribute.
    /// </summary>
    public static MinigamesCategoriesLoader Load (TextAsset asset) 
    {
        if (null != asset)
        {
			using (var reader = new StreamReader(new MemoryStream(asset.bytes)))
			{
	        	var rootAttribute = new XmlRootAttribute();
	            rootAttribute.ElementName = "Categories";
	            rootAttribute.IsNullable = true;
	            var deserializer = new XmlSerializer(typeof(MinigamesCategoriesLoader), rootAttribute);
				return (MinigamesCategoriesLoader)deserializer.Deserialize(reader);
			}
		}
		return null;
    }

}

public class MinigameLauncher : IndestructibleSingletonBehaviour<MinigameLauncher> {

	public TextAsset asset = null;
	
    public Dictionary<string, List<Difficulty>> minigames = null;
	/// <summary>
	/// Win counts indexed by JobType.ToIndex, one slot per JobType value.
	/// </summary>
	int[] wins = new int[Enum.GetValues(typeof(JobType)).Length];

    protected override void Awake() {
        base.Awake();
		
        User.onWillSave += HandleUserWillSave;
        User.onDidLoad += HandleUserDidLoad;
		
		Messenger<JobType, bool>.AddListener("CompleteMinigame", OnCompleteMinigame);
		
		// The lite build replaces the asset assigned in the inspector with the Minigames_lite
		// resource.
		if (GameController.isLite()) asset = Resources.Load("GameData/Minigames_lite", typeof(TextAsset)) as TextAsset;
			
        if (asset != null) {
            InitMiniGameDifficulty();
        } 
		else {
            Debug.LogWarning("TextAsset is missing ?");
        }
    }

    protected override void OnDestroy() {

        User.onWillSave -= HandleUserWillSave;
        User.onDidLoad -= HandleUserDidLoad;
		
		Messenger<JobType, bool>.RemoveListener("CompleteMinigame", OnCompleteMinigame);
		
        base.OnDestroy();
    }
    
	void InitMiniGameDifficulty() {
		
		MinigamesCategoriesLoader minigamesCategories = MinigameLoader.Load(asset);
			
        minigames = new Dictionary<string, List<Difficulty>>();
		// Category names must match JobType.ToString for Launch and GetDifficultyLevel to find
		// them, and a repeated name makes Dictionary.Add throw.
		foreach (MinigameCategoryLoader category in minigamesCategories.Categories) {
			List<Difficulty> difficulties = new List<Difficulty>();

            foreach (DifficultyLoader difficulty in category.Difficulties) {
				
				Difficulty minigameDifficulty = new Difficulty();
				minigameDifficulty.Levels = difficulty.Levels;
				minigameDifficulty.Goal = difficulty.Goal;
				minigameDifficulty.Reward = difficulty.Reward;
				difficulties.Add(minigameDifficulty);
            }
            minigames.Add(category.Category, difficulties);
		}
	}

	/// <summary>
	/// Returns the reward of the first difficulty listing levelName, searched in file order, or 0
	/// for an unknown category or level.
	/// </summary>
	public int GetMinigameReward(string category, string levelName) {
		if (minigames != null && minigames.ContainsKey(category)) {
			foreach (Difficulty difficulty in minigames[category]) {
				foreach (string level in difficulty.Levels) {
					if (level == levelName) return difficulty.Reward;
				}
			}
		}
		return 0;
	}
	
    /// <summary>
    /// Only positive saved counts are copied, so a zero or missing entry keeps the in-memory count,
    /// and extra slots on either side are ignored.
    /// </summary>
    void HandleUserDidLoad(UserData data) {
        if (data.wins != null) {
            for (int i = 0; i < data.wins.Length && i < wins.Length; ++i) {
                if (data.wins[i] > 0) {
                    wins[i] = data.wins[i];
                }
            }
        }
    }

    /// <summary>
    /// Writes only positive counts, leaving the other slots of the save data as they were.
    /// </summary>
    void HandleUserWillSave(UserData data) {
        if (data.wins != null) {
            for (int i = 0; i < wins.Length && i < data.wins.Length; ++i) {
                if (wins[i] > 0) {
                    data.wins[i] = wins[i];
                }
            }
        }
    }
	
	void OnCompleteMinigame(JobType type, bool win) {
		
		if(win) {
			// A win adds to the count only when CurrentIsEqualToLastLevel is false, and then
			// records the current job and level as last completed; Launch clears the last
			// completed level when a level starts.
			if(!SingletonBehaviour<User>.instance.CurrentIsEqualToLastLevel()) {
				wins[type.ToIndex()]++;
				SingletonBehaviour<User>.instance.SetLastCompletedJob(SingletonBehaviour<User>.instance.GetCurrentJob());
				SingletonBehaviour<User>.instance.SetLastCompletedLevel(SingletonBehaviour<User>.instance.GetCurrentLevel());
			}		
		}
		
		SingletonBehaviour<User>.instance.Save();
		
		// Log score to analytics
		Scoring scoring = FindObjectOfType(typeof(Scoring)) as Scoring;
		GameTimer timer = FindObjectOfType(typeof(GameTimer)) as GameTimer;
		StudCounter counter = FindObjectOfType(typeof(StudCounter)) as StudCounter;
		var minigameData = new Dictionary<string, string>();
		minigameData["category"] = type.ToString();
		minigameData["action"] = "Completed";
		minigameData["label"] = "Score";
		minigameData["value"] = scoring.score.ToString();
		SingletonBehaviour<AnalyticsManager>.instance.LogEvent(minigameData);
		minigameData["label"] = "Studs";
		minigameData["value"] = counter.studs.ToString();
		SingletonBehaviour<AnalyticsManager>.instance.LogEvent(minigameData);
		if (timer) {
			int elapsedTime = (int)timer.elapsed;
			minigameData["label"] = "Time";
			minigameData["value"] = elapsedTime.ToString();
			SingletonBehaviour<AnalyticsManager>.instance.LogEvent(minigameData);
		}
		
		// Send score to server
		SingletonBehaviour<LegoAPI>.instance.SendScore(type, scoring.score);
	}

	public bool Launch(JobType type, int difficulty = -1) {
		
		if(difficulty <= -1) {
			difficulty = GetDifficultyLevel(type);
		}
		
		var typeName = type.ToString();
		
		if (!minigames.ContainsKey(typeName)) {
			Debug.LogError("Minigame '" + typeName + "' not loaded in minigame config");
			return false;
		}
		
		var difficulties = minigames[typeName];
		// Clamping keeps an out-of-range request inside the config: asking for level 5 with three
		// difficulties gives index 2.
		difficulty = Mathf.Clamp(difficulty, 0, difficulties.Count - 1);
		// Random.Range with ints excludes its upper bound, so any listed level can be picked and
		// none beyond the list.
		var name = difficulties[difficulty].Levels[Random.Range(0, difficulties[difficulty].Levels.Count)];
				
		// Nothing is saved, loaded or logged for an empty level name.
		if(!String.IsNullOrEmpty(name)) {
			SingletonBehaviour<User>.instance.SetCurrentLevel(name);
			SingletonBehaviour<User>.instance.SetLastCompletedLevel(String.Empty);
			SingletonBehaviour<User>.instance.Save();
					
			SingletonBehaviour<SceneManager>.instance.LoadLevel(name, GetBundleName(type), loadingScreen: true);
			
			var minigameData = new Dictionary<string, string>();
			minigameData["category"] = type.ToString();
			minigameData["action"] = "Launched";
			minigameData["label"] = name;
			SingletonBehaviour<AnalyticsManager>.instance.LogEvent(minigameData);
		}
		return true;
	}
    
	public int GetDifficultyLevel(JobType type) {
		
		var typeName = type.ToString();
		
		if (!minigames.ContainsKey(typeName)) {
			Debug.LogError("Minigame '" + typeName + "' not loaded in minigame config");
			return 0;
		}
		
		var difficulties = minigames[typeName];
		
		// Goals add up as thresholds: with goals 3, 5 and 10 and 4 wins, index 0 ends at 3 and
		// index 1 at 8, so 4 wins return 1; at 8 or more wins the last index, 2, is returned.
		int currentWins = wins[type.ToIndex()];
		int progress = 0;
		
		for(int i = 0; i < difficulties.Count; i++) {
			var d = difficulties[i];
			progress += d.Goal;
			
			if(currentWins < progress || i == difficulties.Count-1) {
				return i;
			}
		}
		
		return 0;
		
	}

	
	
	
	/// <summary>
	/// Asset bundle name passed to SceneManager.LoadLevel with the level; unlisted types get an
	/// empty string.
	/// </summary>
	public static string GetBundleName(JobType type) {
		switch (type) {
		case JobType.Airport:
			return "airport";
		case JobType.CoastGuard:
			return "coast";
		case JobType.Emergency:
			return "emergency";
		case JobType.Fire:
			return "firefighter";
		case JobType.Police:
			return "chase";
		case JobType.Racer:
			return "racer";
		case JobType.Raid:
			return "raid";
		default:
			return String.Empty;
		}
	}
}
