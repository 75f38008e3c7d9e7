// What this adds to the City (CityScene.Build calls Build):
//   City/NA01/Active/VehicleParts/Spawn1, Spawn2   VehiclePartSpawn, in front of the lots (NC01's too,
//                                         handed to the dispatcher when NC01 unlocks)
//   VehiclePartDispatcher                 its part prefab: VehiclePart with a BoxCollider
//   Main Camera                           + VehiclePartInput
//   UIRoot/Camera/Anchor - Left/Buttons/Redeem Code Button   UIButtonMessage: Show to the popup
//   UIRoot/Camera/Redeem Popup            UIRedeemCodePopup; Window (hidden): Code (UIInput), OK
//                                         (Redeem), Close (Hide), Success and Failure (hidden)
using UnityEngine;

public static class CityParts
{
	public static void Build()
	{
		VehiclePartDispatcher dispatcher = Child(null, "VehiclePartDispatcher").AddComponent<VehiclePartDispatcher>();
		using (Engine.Prefabs())
		{
			dispatcher.partPrefab = new GameObject("VehiclePart", typeof(MeshRenderer), typeof(VehiclePart));
			dispatcher.partPrefab.AddComponent<BoxCollider>().size = new Vector3(4f, 4f, 4f);
		}
		foreach (Neighborhood neighborhood in Object.FindObjectsOfType<Neighborhood>())
		{
			GameObject spawns = Child(neighborhood.activeRoot, "VehicleParts");
			for (int i = 1; i <= 2; i++)
			{
				GameObject spawn = Child(spawns, "Spawn" + i);
				spawn.AddComponent<VehiclePartSpawn>();
				spawn.transform.localPosition = new Vector3(30f * (i - 1), 0f, -25f);
			}
		}
		Camera.main.gameObject.AddComponent<VehiclePartInput>();

		GameObject camera = GameObject.FindWithTag("UIRoot").transform.Find("Camera").gameObject;
		UIRedeemCodePopup popup = Child(camera, "Redeem Popup").AddComponent<UIRedeemCodePopup>();
		popup.window = Child(popup.gameObject, "Window");
		popup.window.SetActive(false);
		popup.input = Child(popup.window, "Code").AddComponent<UIInput>();
		Button(popup.window, "OK", popup, "Redeem");
		Button(popup.window, "Close", popup, "Hide");
		popup.success = Child(popup.window, "Success");
		popup.failure = Child(popup.window, "Failure");
		Button(Path(camera, "Anchor - Left/Buttons"), "Redeem Code Button", popup, "Show");
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject go = GarageScene.Child(parent, name);
		if (parent != null) go.transform.localPosition = Vector3.zero;
		return go;
	}

	static void Button(GameObject parent, string name, UIRedeemCodePopup popup, string function)
	{
		GameObject go = Child(parent, name);
		go.AddComponent<BoxCollider>();
		go.AddComponent<UISprite>();
		UIButtonMessage message = go.AddComponent<UIButtonMessage>();
		message.target = popup.gameObject;
		message.functionName = function;
	}

	/// <summary>The object at that path under parent, made where missing (other parts of the City may share it).</summary>
	static GameObject Path(GameObject parent, string path)
	{
		foreach (string name in path.Split('/'))
		{
			Transform child = parent.transform.Find(name);
			parent = child != null ? child.gameObject : Child(parent, name);
		}
		return parent;
	}
}
