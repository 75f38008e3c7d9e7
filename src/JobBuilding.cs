using UnityEngine;

public class JobBuilding : MonoBehaviour {

    void Start()
    {
        Job newJob = this.gameObject.GetComponent<Job>();
        this.SendMessageUpwards("AddBuilding", newJob.availableJobs, SendMessageOptions.DontRequireReceiver);
    }
}
