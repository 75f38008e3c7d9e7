/*
 * Sells one vehicle customization. SetVehicle stores the vehicle and customization index, looks up
 * the cost and shows it on the label, and a click pays for it and unlocks it. A purchase
 * broadcasts OnChangeVehicle with that index so UIGarage can refresh its lock panel.
 */
using UnityEngine;

[AddComponentMenu("UI2/UIDecals")]
public class UIDecals : MonoBehaviour {
    public Garage garage;

    private int m_price = 0;
    public int Price {
        get { return m_price; }
    }

    public UILabel label;

    private string m_current = "";
    private int m_index = 0;

    private VehicleCategory[] m_vehicleCategory = null;

    void Awake() {
        if (label == null) {
            label = GetComponentInChildren<UILabel>();
        }
    }

    void OnClick() {
        User user = SingletonBehaviour<User>.instance;
        // An equal balance is enough: 150 studs buy at price 150 and leave 0. A short balance only
        // broadcasts UI_NoStud.
        if (user.GetStuds() >= m_price) {
            SingletonBehaviour<VehiclePartController>.instance.UnlockVehicle(m_current, m_index);
            user.RemoveStuds(m_price);
            user.Save();
           Messenger<UIAudio.Audio>.Broadcast("UI_Audio", UIAudio.Audio.UnlockedElement, MessengerMode.DONT_REQUIRE_LISTENER);
           Messenger<int>.Broadcast("OnChangeVehicle", m_index, MessengerMode.DONT_REQUIRE_LISTENER);
        } else {
            Messenger.Broadcast("UI_NoStud", MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    public void SetVehicle(string vehicle, int index) {
        m_current = vehicle;
        m_index = index;
        m_price = SingletonBehaviour<VehiclePartController>.instance.GetCustomizationCost(m_current, m_index);
        label.text = m_price.ToString() + "$";
    }

}
