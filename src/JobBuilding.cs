using UnityEngine;

public class JobBuilding : MonoBehaviour {

    void Start()
    {
        Job newJob = this.gameObject.GetComponent<Job>();
        // The message climbs the whole parent chain. Ancestors without an AddBuilding method are
        // allowed.
        this.SendMessageUpwards("AddBuilding", newJob.availableJobs, SendMessageOptions.DontRequireReceiver);
    }

    // The building's job leaves its neighborhood's count and its dispatcher's nodes with the model
    // (the lot builds the model again as the City starts).
    void OnDestroy()
    {
        Job job = this.gameObject.GetComponent<Job>();
        this.SendMessageUpwards("RemoveBuilding", job.availableJobs, SendMessageOptions.DontRequireReceiver);
        JobDispatcher dispatcher = transform.GetComponentInParents<JobDispatcher>();
        if (dispatcher != null) dispatcher.RemoveJob(job);
    }
}
