// What this adds to the City (CityScene.Build calls Build last):
//   LiteVersionController                 the lite edition's restrictions (nothing in the full one)
//   City/NC01/Locked/UINeighborhood/UILocked/Unlockable/Animation/LiteVersion   the lite sign (UISprite, off);
//                                         in lite the unlock button and price sit beside it as Button and Cost
//   the building icons' template          LiteVersion/LiteVersion (UISprite, off): the icon's lite sign
using UnityEngine;

public static class CityLite
{
	public static void Build()
	{
		foreach (UINeighborhood ui in Object.FindObjectsOfType<UINeighborhood>())
		{
			GameObject animation = Child(Child(Child(ui.gameObject, "UILocked"), "Unlockable"), "Animation");
			Child(animation, "LiteVersion").AddComponent<UISprite>().enabled = false;
			if (!GameController.isLite()) continue;
			Move(ui.unlockButton.transform, animation, "Button");
			Move(ui.transform.Find("Cost"), animation, "Cost");
		}
		using (Engine.Prefabs())
		{
			GameObject icon = Object.FindObjectOfType<UIBuildingMenu>().buildingIcon;
			Child(Child(icon, "LiteVersion"), "LiteVersion").AddComponent<UISprite>().enabled = false;
		}
		Child(null, "LiteVersionController").AddComponent<LiteVersionController>();
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject go = GarageScene.Child(parent, name);
		go.transform.localPosition = Vector3.zero;
		return go;
	}

	static void Move(Transform t, GameObject parent, string name)
	{
		t.parent = parent.transform;
		t.name = name;
	}
}
