/*
 * On click, broadcasts a CreateBuilding message carrying this button's building type, with no
 * listener required.
 */
using UnityEngine;

public class UISelectBuilding : MonoBehaviour 
{
    public UILabel label;
    public BuildingType buildingType;
	
    void OnClick()
    {
        Messenger<BuildingType>.Broadcast("CreateBuilding", buildingType, MessengerMode.DONT_REQUIRE_LISTENER);
    }
}
