using System;
using System.Globalization;
using UnityEngine;

public static partial class Steps
{
	/// <summary>
	/// Prints each runner (traffic, pedestrians, planes, boats, the random car, garage door panels):
	/// its model, its track and place on it, its speed, "paused" when far from the view; then the
	/// lights of each intersection (L, S, R: the open exits of each approach joint).
	/// </summary>
	public static void Agents()
	{
		Runner[] runners = UnityEngine.Object.FindObjectsOfType<Runner>();
		Console.WriteLine(runners.Length + " runners");
		foreach (Runner runner in runners)
		{
			Transform model = runner.transform.childCount > 0 ? runner.transform.GetChild(0) : null;
			if (model != null && model.name == "Model" && model.childCount > 0) model = model.GetChild(0);
			string name = runner.name.Replace("(Clone)", "") + (model != null && model.name != "Disabler" ? " " + model.name : "");
			Movement movement = runner.GetComponent<Movement>();
			string speed = movement == null ? "" : string.Format(CultureInfo.InvariantCulture, ", speed {0:0.0}{1}", movement.maxSpeed, movement.enabled ? "" : " (paused)");
			Vector3 p = runner.transform.position;
			string place = runner.track == null ? "off the tracks" : string.Format(CultureInfo.InvariantCulture, "{0} {1:0.0}/{2:0.0}", runner.track.name, runner.track.GetDistance(runner.index, runner.current), runner.track.length);
			Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "  {0}: {1} at ({2:0.0}, {3:0.0}, {4:0.0}){5}", name, place, p.x, p.y, p.z, speed));
		}
		foreach (TrafficIntersection intersection in UnityEngine.Object.FindObjectsOfType<TrafficIntersection>())
		{
			string lights = "";
			foreach (TrackJoint joint in intersection.orderedJoints)
			{
				lights += " " + joint.name + " " + (joint.open[0] ? "L" : "-") + (joint.open[1] ? "S" : "-") + (joint.open[2] ? "R" : "-");
			}
			Console.WriteLine("  lights:" + lights);
		}
	}

	/// <summary>Prints the city events shown and where.</summary>
	public static void Events()
	{
		foreach (CityEventSpawn spawn in UnityEngine.Object.FindObjectsOfType<CityEventSpawn>())
		{
			Transform shown = spawn.transform.childCount > 0 ? spawn.transform.GetChild(0) : null;
			Console.WriteLine("  " + spawn.transform.parent.parent.parent.name + " event: " + (shown != null ? shown.name.Replace("(Clone)", "") : "none"));
		}
	}
}
