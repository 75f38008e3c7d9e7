using UnityEngine;

/// <summary>
/// In the garage, on the tutorial's object: only the police category and the police vehicle the
/// tutorial's part unlocked (the last of the category unlocked) stay clickable, and the arrow
/// points at it. Selecting it moves the tutorial on, locks the garage and goes back to the city.
/// </summary>
public class VehicleShowroomTutorial : MonoBehaviour
{
	private string m_vehicle;

	void Awake()
	{
		Messenger<string>.AddListener("SelectVehicle", OnSelectVehicle);
	}

	void Start()
	{
		foreach (VehicleData data in SingletonBehaviour<VehiclePartController>.instance.GetVehicleCategories()[(int)VehicleType.Police].vehicles)
		{
			if (data.unlocked)
			{
				m_vehicle = data.name;
			}
		}
		Messenger<VehicleType>.Broadcast("SelectCategory", VehicleType.Police, MessengerMode.DONT_REQUIRE_LISTENER);

		UIGarage garage = FindObjectOfType(typeof(UIGarage)) as UIGarage;
		garage.SetCategorySolo((int)VehicleType.Police);
		garage.SetSolo(m_vehicle);
		foreach (VehicleIcon icon in FindObjectsOfType(typeof(VehicleIcon)) as VehicleIcon[])
		{
			if (icon.vehicle == m_vehicle)
			{
				SingletonBehaviour<TutorialController>.instance.SetArrow(icon.transform, new Vector3(0, 50, 0));
			}
		}
	}

	void OnDestroy()
	{
		Messenger<string>.RemoveListener("SelectVehicle", OnSelectVehicle);
	}

	void OnSelectVehicle(string vehicle)
	{
		if (vehicle != m_vehicle)
		{
			return;
		}
		UIGarage garage = FindObjectOfType(typeof(UIGarage)) as UIGarage;
		garage.LockedAllCategoryIcons();
		garage.LockedAllVehicleIcons();
		SingletonBehaviour<User>.instance.lastVehicleUnlocked = vehicle;
		TutorialController tutorial = SingletonBehaviour<TutorialController>.instance;
		tutorial.HideArrow();
		tutorial.CompleteVehicleShowroomTutorial();
		SingletonBehaviour<SceneManager>.instance.LoadLevel(TutorialController.TUT_CITY_SCENE_NAME, string.Empty, true);
	}
}
