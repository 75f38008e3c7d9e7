using System;
using System.Collections.Generic;
using Object = UnityEngine.Object;
using UnityEngine;

/// <summary>
/// Steps for the lite edition.
/// </summary>
public static partial class Steps
{
	/// <summary>
	/// Prints what the player may use in this scene: the building and item icons that take clicks
	/// (with the lite sign on the others), the neighborhoods, the redeem button and the unlocked
	/// vehicles in the City; the vehicles behind the lite sign in the Garage; the figures that take
	/// clicks in the Plaza.
	/// </summary>
	public static void Limits()
	{
		UIBuildingMenu buildings = Object.FindObjectOfType<UIBuildingMenu>();
		if (buildings != null)
		{
			List<string> open = new List<string>(), signed = new List<string>();
			foreach (UIBuildingConstructButton icon in buildings.GetComponentsInChildren<UIBuildingConstructButton>())
			{
				Transform sign = icon.transform.Find("LiteVersion/LiteVersion");
				if (icon.collider.enabled) open.Add(icon.name);
				else if (sign.GetComponent<UISprite>().enabled) signed.Add(icon.name);
			}
			Console.WriteLine("Building menu: " + string.Join(", ", open) + "; lite sign on " + string.Join(", ", signed));
			List<string> items = new List<string>();
			foreach (UIButtonMessage icon in Object.FindObjectOfType<UIItemMenu>().GetComponentsInChildren<UIButtonMessage>())
				if (icon.collider.enabled) items.Add(icon.name);
			Console.WriteLine("Item menu: " + string.Join(", ", items));
			foreach (Neighborhood n in Neighborhood.GetAll())
			{
				Transform ui = n.lockedRoot.transform.Find("UINeighborhood");
				string state = n.activeRoot.activeSelf ? "open" : "locked";
				if (ui != null && ui.Find("UILocked/Unlockable/Animation/LiteVersion").GetComponent<UISprite>().enabled) state += ", lite sign";
				if (ui != null && ui.GetComponent<UINeighborhood>().unlockButton.gameObject.activeInHierarchy) state += ", unlock button";
				Console.WriteLine(n.neighborhoodId + ": " + state);
			}
			Console.WriteLine("Redeem Code Button: " + (Host.Find("UIRoot/Camera/Anchor - Left/Buttons/Redeem Code Button") != null ? "shown" : "gone"));
			List<string> vehicles = new List<string>();
			foreach (VehicleCategory category in VehiclePartController.instance.GetVehicleCategories())
				foreach (VehicleData data in category.GetCombinedVehicleList())
					if (data.unlocked) vehicles.Add(data.name);
			Console.WriteLine("Unlocked vehicles: " + string.Join(", ", vehicles));
		}
		List<string> marked = new List<string>();
		foreach (VehicleIcon icon in Object.FindObjectsOfType<VehicleIcon>())
			if (icon.transform.Find("LiteVersion/LiteVersion").GetComponent<UISprite>().enabled) marked.Add(icon.vehicle);
		if (Object.FindObjectOfType<UIGarage>() != null) Console.WriteLine("Lite sign on " + string.Join(", ", marked));
		List<string> figures = new List<string>();
		foreach (CustomMinifig figure in Object.FindObjectsOfType<CustomMinifig>())
			if (figure.collider.enabled) figures.Add(figure.name);
		if (Object.FindObjectOfType<UICustomMinifig>() != null) Console.WriteLine("Figures that take clicks: " + string.Join(", ", figures));
	}
}
