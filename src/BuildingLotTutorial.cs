using UnityEngine;

/// <summary>
/// Waits for the required building (and item) on its lot.
/// </summary>
public class BuildingLotTutorial : MonoBehaviour
{
	public string itemLotId;
	public BuildingType requiredBuildingType;
	public string itemName;
	public string completeFunction;
}
