/*
 * Shows the cargo panel and hides the timer when any CargoHold exists in the scene, and does the
 * reverse otherwise.
 */
using UnityEngine;

public class UIResultsInfo : MonoBehaviour {
    public GameObject timer;
    public GameObject cargo;

    void Start()
    {
        CargoHold hold = FindObjectOfType(typeof(CargoHold)) as CargoHold;
        if (null != hold)
        {
            cargo.SetActive(true);
            timer.SetActive(false);
        }
        else
        {
            cargo.SetActive(false);
            timer.SetActive(true);
        }
    }
}
