using System;
using Object = UnityEngine.Object;
using UnityEngine;

/// <summary>
/// Steps for the minigames: launch a job, finish its round, pick from the OnGUI lists.
/// </summary>
public static partial class Steps
{
	/// <summary>Launches the job's minigame as a job sign does, then runs frames until its level is up.</summary>
	public static void Launch(string job)
	{
		JobType type = (JobType)Enum.Parse(typeof(JobType), job, true);
		User.instance.CurrentJobType = type;
		MinigameLauncher.instance.Launch(type);
		for (int i = 0; i < 600 && (i == 0 || Object.FindObjectOfType<UILoading>() != null); i++) Engine.Frame();
		Console.WriteLine("Launched " + Application.loadedLevelName + " (difficulty " + MinigameLauncher.instance.GetDifficultyLevel(type) + ")");
	}

	/// <summary>Ends the round as won, as the level's trigger does, and runs frames until its results show.</summary>
	public static void Win()
	{
		Finish(true);
	}

	/// <summary>Ends the round as lost, and runs frames until its results show.</summary>
	public static void Lose()
	{
		Finish(false);
	}

	static void Finish(bool win)
	{
		Messenger<bool>.Broadcast("CompleteLevel", win, MessengerMode.DONT_REQUIRE_LISTENER);
		Results();
	}

	/// <summary>Runs frames until the round's results show (at most a minute), and prints them, or that none came.</summary>
	public static void Results()
	{
		UIPopupController popups = Object.FindObjectOfType<UIPopupController>();
		for (int i = 0; i < 3000 && !popups.resultsWinMenu.activeSelf && !popups.resultsLoseMenu.activeSelf; i++) Engine.Frame();
		if (!popups.resultsWinMenu.activeSelf && !popups.resultsLoseMenu.activeSelf)
		{
			Console.WriteLine("No result in " + Application.loadedLevelName + ": the round has not ended");
			return;
		}
		Console.WriteLine((popups.resultsWinMenu.activeSelf ? "Won " : "Lost ") + Application.loadedLevelName
			+ ": score " + Object.FindObjectOfType<Scoring>().score + ", studs " + Object.FindObjectOfType<StudCounter>().studs
			+ "; the player has " + User.instance.GetStuds() + " studs");
	}

	/// <summary>Picks item N of the OnGUI selection grid shown (HubTMP's level list), then runs a frame.</summary>
	public static void Grid(string item)
	{
		GUI.selectedGridItem = int.Parse(item);
		Engine.Frame();
	}

	/// <summary>Clicks the OnGUI button with that text (HubTMP's Back), then runs a frame.</summary>
	public static void Button(string text)
	{
		GUI.clickedButton = text;
		Engine.Frame();
	}
}
