/*
 * These steps drive and inspect the City's missions. Sign taps the first matching job sign that
 * stands on a Job. Missions reloads the mission list from the controller's asset and reports each
 * mission's progress. It reads that progress from the active copy first, then the completed copy,
 * then the mission data itself. It then lists the signs, each neighborhood's job building counts,
 * the picker items and, when they are open, the mission menu and reward popup, both read through
 * Shown.
 */
using System;
using System.Collections.Generic;
using Object = UnityEngine.Object;
using UnityEngine;

/// <summary>
/// Steps for the missions and the city jobs.
/// </summary>
public static partial class Steps
{
	/// <summary>Clicks the City's sign of that job wherever it was dispatched (as a tap on it), then runs a frame.</summary>
	public static void Sign(string job)
	{
		foreach (LaunchMinigameOnClick sign in Object.FindObjectsOfType<LaunchMinigameOnClick>())
		{
			// Unlike Launch, the job text must match the enum name's case exactly, and signs whose
			// parent has no Job, such as the picker's grid items, are skipped.
			if (sign.type.ToString() != job || sign.transform.parent.GetComponent<Job>() == null) continue;
			Console.WriteLine("Sign " + sign.transform.parent.GetComponent<Job>().id + " (difficulty " + sign.difficulty + ")");
			Tap(sign.gameObject);
			return;
		}
		// Reached when no sign matched, including when only the case of the job name differs.
		throw new ArgumentException("no " + job + " sign");
	}

	/// <summary>Prints each mission of the data: what its active copy still needs, or that it is done, the signs, the job buildings each neighborhood counts, and the open mission menu.</summary>
	public static void Missions()
	{
		MissionController missions = MissionController.instance;
		foreach (MissionData mission in MissionsLoader.Load(missions.asset))
		{
			// Either copy may be null, and a mission that is neither active nor done prints its
			// own data's counts.
			MissionData active = missions.GetActiveMission(mission.id), done = missions.GetCompletedMission(mission.id);
			List<string> needs = new List<string>();
			for (int i = 0; i < mission.buildings.Length; i++)
				if (mission.buildings[i] > 0) needs.Add((BuildingType)i + " " + (active ?? done ?? mission).buildings[i] + "/" + mission.buildings[i]);
			for (int i = 0; i < mission.minigames.Length; i++)
				if (mission.minigames[i] > 0) needs.Add((JobType)(1 << i) + " " + (active ?? done ?? mission).minigames[i] + "/" + mission.minigames[i]);
			// An active mission without a neighborhood prints "no spawn".
			string state = active != null ? "active at " + (active.neighborhoodId ?? "no spawn") : done != null ? (done.rewarded ? "done, rewarded" : "done") : "waiting";
			Console.WriteLine("Mission " + mission.id + " " + state + ": left " + string.Join(", ", needs) + "; reward " + (mission.minifig != null ? mission.minifig + " or " : "") + mission.studs + " studs");
		}
		List<string> signs = new List<string>(), items = new List<string>();
		foreach (LaunchMinigameOnClick sign in Object.FindObjectsOfType<LaunchMinigameOnClick>())
		{
			if (sign.transform.parent.GetComponent<Job>() != null) signs.Add(sign.type + " at " + sign.transform.parent.GetComponent<Job>().id + " (difficulty " + sign.difficulty + ")");
			else if (sign.transform.parent.GetComponent<UIGrid>() != null) items.Add(sign.name + " " + sign.type + " (difficulty " + sign.difficulty + ")");
		}
		Console.WriteLine("Signs: " + string.Join(", ", signs));
		foreach (MissionSpawn spawn in Object.FindObjectsOfType<MissionSpawn>())
		{
			List<string> counts = new List<string>();
			// Types whose ToIndex is negative have no building slot and are skipped.
			foreach (JobType type in Enum.GetValues(typeof(JobType)))
				if (type.ToIndex() >= 0 && spawn.GetNumberBuildings(type.ToIndex()) > 0) counts.Add(type + " " + spawn.GetNumberBuildings(type.ToIndex()));
			if (counts.Count > 0) Console.WriteLine(spawn.neighborhoodId + " job buildings: " + string.Join(", ", counts));
		}
		if (items.Count > 0) Console.WriteLine("Picker: " + string.Join(", ", items));
		UIMission menu = Object.FindObjectOfType<UIMission>();
		if (menu != null)
		{
			List<string> blocks = new List<string>();
			// A tab counts as checked when its UISwap shows the second object; its text comes from
			// the label on child index 1.
			foreach (GameObject block in menu.tabs)
				blocks.Add((block.GetComponent<UISwap>().second.activeSelf ? "[x] " : "[ ] ") + block.transform.GetChild(1).GetComponent<UILabel>().text + " " + block.GetComponentInChildren<UISlicedSprite>().spriteName);
			Console.WriteLine("Menu " + menu.progressMission.text + ": " + string.Join(", ", blocks) + "; reward " + Shown(menu.target3DModel));
		}
		UIMissionReward reward = Object.FindObjectOfType<UIMissionReward>();
		if (reward != null) Console.WriteLine("Reward popup: " + Shown(reward.target));
	}

	/// <summary>The reward a menu or popup shows: the studs' amount or the minifig's name.</summary>
	static string Shown(Transform target)
	{
		Transform shown = target.GetChild(0);
		UILabel amount = shown.GetComponentInChildren<UILabel>();
		// Unity's bool test on the label picks studs when the first child holds a UILabel, and the
		// child's name otherwise.
		return amount ? amount.text + " studs" : shown.name;
	}
}
