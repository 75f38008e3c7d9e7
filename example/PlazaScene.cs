using UnityEngine;

/// <summary>
/// The minifig customisation scene ("Plaza"): three figures on the 3D GUI layer in front of the
/// camera, the pointer's interaction (UIInteraction), the editor with its part buttons, the confirm
/// buttons, and the minifig factory.
/// </summary>
public static class PlazaScene
{
	public static void Build()
	{
		Scenes.Persistent();

		GameObject camera = GarageScene.Child(null, "Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.AddComponent<UICamera>(); // the highlight over the hovered figure takes the tap
		camera.transform.position = new Vector3(0, 1, -10);

		GameObject figures = GarageScene.Child(null, "Figures");
		CustomMinifig[] custom = new CustomMinifig[3];
		for (int i = 0; i < custom.Length; i++)
		{
			GameObject figure = GarageScene.Child(figures, "Figure" + i);
			figure.transform.position = new Vector3(3 * (i - 1), 1, 0);
			figure.layer = LayerMask.NameToLayer("3D GUI Object");
			figure.AddComponent<BoxCollider>().size = new Vector3(1, 2, 1);
			custom[i] = figure.AddComponent<CustomMinifig>();
		}

		GameObject ui = GarageScene.Child(null, "UI");
		ui.AddComponent<Camera>().depth = 1f;
		ui.camera.orthographic = true;
		ui.camera.nearClipPlane = -10f;
		ui.AddComponent<UICamera>();
		GameObject interaction = GarageScene.Child(ui, "Interaction");
		GarageScene.Child(interaction, "Highlight");
		interaction.AddComponent<UIInteraction>();
		interaction.AddComponent<BoxCollider>();

		GameObject editor = GarageScene.Child(ui, "Custom");
		UICustomMinifig customUI = editor.AddComponent<UICustomMinifig>();
		customUI.figures = custom;
		customUI.defaults = new string[] { "citizenA", "citizenB", "citizenC" };
		foreach (string part in new string[] { "hat", "head", "torso", "legs" })
		{
			Button(editor, part, editor, "Change");
		}

		GameObject confirm = GarageScene.Child(ui, "Confirm");
		UIConfirm confirmUI = confirm.AddComponent<UIConfirm>();
		confirmUI.valid = Button(confirm, "Valid", confirm, "Valid");
		confirmUI.cancel = Button(confirm, "Cancel", confirm, "Cancel");
		GarageScene.Child(ui, "Back").AddComponent<BoxCollider>().gameObject.AddComponent<LoadSceneOnClick>().levelName = "City";

		CreateMinifigFactory();
		GarageScene.Child(null, "LiteVersionController").AddComponent<LiteVersionController>();
		Scenery.Plaza();
		CityTutorial.Plaza();
	}

	static GameObject Button(GameObject parent, string name, GameObject target, string function)
	{
		GameObject button = GarageScene.Child(parent, name);
		button.AddComponent<BoxCollider>();
		UIButtonMessage message = button.AddComponent<UIButtonMessage>();
		message.target = target;
		message.functionName = function;
		return button;
	}

	/// <summary>
	/// The minifig factory, with a blank model for each minifig id: an Animator and a box for each
	/// part (hat, head, torso, legs).
	/// </summary>
	public static MinifigFactory CreateMinifigFactory()
	{
		string[] ids = { "citizenA", "citizenB", "citizenC", "policeA", "firefighterA", "raceCarDriver" };
		GameObject[] prefabs = new GameObject[ids.Length];
		using (Engine.Prefabs())
		{
			for (int i = 0; i < ids.Length; i++)
			{
				prefabs[i] = GarageScene.Child(null, ids[i]);
				prefabs[i].AddComponent<Animator>();
				string[] parts = { "legs", "torso", "head", "hat" };
				for (int j = 0; j < parts.Length; j++)
				{
					GameObject part = GarageScene.Child(prefabs[i], parts[j]);
					part.transform.localPosition = new Vector3(0, 0.5f * j, 0);
					part.AddComponent<MeshRenderer>();
				}
			}
		}
		MinifigFactory factory = GarageScene.Child(null, "MinifigFactory").AddComponent<MinifigFactory>();
		factory.prefabs = prefabs;
		return factory;
	}
}
