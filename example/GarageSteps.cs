using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's steps in the garage and the Plaza.
/// </summary>
public static partial class Steps
{
	/// <summary>Clicks the garage's category button of that VehicleType.</summary>
	public static void Category(string type)
	{
		ClickWhere<CategoryIcon>(icon => icon.vehicleType.ToString() == type);
	}

	/// <summary>Clicks the garage's icon of that vehicle.</summary>
	public static void Vehicle(string name)
	{
		ClickWhere<VehicleIcon>(icon => icon.vehicle == name);
	}

	static void ClickWhere<T>(Predicate<T> match) where T : Component
	{
		T target = Array.Find(UnityEngine.Object.FindObjectsOfType<T>(), match);
		if (target == null) throw new ArgumentException("no such " + typeof(T).Name);
		Tap(target.gameObject);
	}

	/// <summary>Clicks the garage's buy overlay, telling when the game answers "UI_NoStud".</summary>
	public static void Buy()
	{
		Callback noStud = () => Console.WriteLine("UI_NoStud: not enough studs");
		Messenger.AddListener("UI_NoStud", noStud);
		Tap(Host.Find("UI/Garage/Locked"));
		Messenger.RemoveListener("UI_NoStud", noStud);
	}

	/// <summary>Drags the pointer that many pixels sideways over ten frames (the shown model spins).</summary>
	public static void Spin(string pixels)
	{
		Input.SetMouseButton(0, true);
		MovePointer(new Vector3(float.Parse(pixels), 0, 0));
		Input.SetMouseButton(0, false);
		Engine.Frame();
	}

	/// <summary>Prints what the garage shows: icons, the vehicle, the buy overlay, badges, zoom, front spot.</summary>
	public static void Showroom()
	{
		List<string> icons = new List<string>();
		foreach (UIVehicleIcon icon in UnityEngine.Object.FindObjectsOfType<UIVehicleIcon>())
		{
			string name = icon.GetComponent<VehicleIcon>().vehicle;
			if (icon.lockedIcon.color == Color.gray) name += " (grey)";
			if (icon.UIProgress.activeSelf) name += " " + icon.UIProgress.GetComponentInChildren<UILabel>().text;
			icons.Add(name);
		}
		global::Garage garage = UnityEngine.Object.FindObjectOfType<global::Garage>();
		GameObject model = garage.objects[(int)garage.currentCategory][garage.currentVehicle][0];
		GameObject locked = Host.Find("UI/Garage/Locked");
		List<string> badges = new List<string>();
		foreach (UICustom badge in UnityEngine.Object.FindObjectsOfType<UICustom>()) badges.Add(badge.type.ToString());
		Transform front = Array.Find(garage.target, t => t.GetComponent<DragObject>().enabled);
		Console.WriteLine("Garage " + garage.currentCategory + ": " + string.Join(", ", icons));
		Console.WriteLine("Shown " + garage.currentVehicle + (model.renderer.sharedMaterial.color == Color.black ? " (dark)" : string.Empty)
			+ ", buy overlay " + (locked.activeSelf ? locked.GetComponentInChildren<UILabel>().text : "hidden")
			+ ", locked badges [" + string.Join(", ", badges) + "], zoom " + Camera.main.GetComponent<GarageCamera>().zoom.ToString("0.0")
			+ ", front " + front.name + " at " + front.position + " turned " + front.localEulerAngles.y.ToString("0"));
	}

	/// <summary>"PATH[,DX,DY]": puts the pointer on the object at that path (DX,DY pixels off it), as the camera sees it, then runs a frame.</summary>
	public static void Point(string value)
	{
		string[] v = value.Split(',');
		Input.mousePosition = Camera.main.WorldToScreenPoint(Host.Find(v[0]).transform.position);
		if (v.Length == 3) Input.mousePosition += new Vector3(float.Parse(v[1]), float.Parse(v[2]), 0f);
		Engine.Frame();
	}

	/// <summary>Prints the Plaza's figures, each as hat/head/torso/legs.</summary>
	public static void Figures()
	{
		foreach (CustomMinifig figure in UnityEngine.Object.FindObjectsOfType<CustomMinifig>())
		{
			CustomMinifigData d = figure.data;
			Console.WriteLine(figure.name + ": " + d.hat + "/" + d.head + "/" + d.torso + "/" + d.legs);
		}
	}
}
