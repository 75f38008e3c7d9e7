/*
 * Fills a vehicle icon's progress label; SetProgress(3, 10, category 1) writes 3/10[part1].
 */
using UnityEngine;

public class UIVehicleIcon : MonoBehaviour {
	public UISprite lockedIcon;
	public GameObject UIProgress;
		
	public GameObject position;

    public void SetProgress(int current, int total, VehicleType category) {
        UIProgress.GetComponentInChildren<UILabel>().text = current.ToString() + "/" + total.ToString() + "[part" + ((int)category).ToString() + "]";
    }
}
