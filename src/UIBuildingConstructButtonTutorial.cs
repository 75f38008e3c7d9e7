using UnityEngine;

/// <summary>
/// On the building icon the tutorial asks for: the confirm button is off, so picking the icon
/// builds at once, as the confirm button would.
/// </summary>
public class UIBuildingConstructButtonTutorial : MonoBehaviour
{
	void OnClick()
	{
		UIBuildingConstructButton button = GetComponent<UIBuildingConstructButton>();
		button.target.SendMessage("ConstructBuilding", button.buildingType);
	}
}
