/*
 * Creates the sign object for a job type from its prefab and sets the sign's launch difficulty.
 */
using UnityEngine;

public class JobController : SingletonBehaviour<JobController> 
{
	[HideInInspector]
	public GameObject[] signPrefabs;

	public GameObject CreateSign(JobType jobType, int difficulty)
	{
		int prefabIndex = jobType.ToIndex();

		// A type whose slot has no prefab gives null. The sign starts at the origin, and the
		// caller places it.
		if(null != signPrefabs[prefabIndex])
		{
			GameObject jobSign = Instantiate(signPrefabs[prefabIndex], Vector3.zero, Quaternion.identity) as GameObject;

			LaunchMinigameOnClick launcher = jobSign.GetComponent<LaunchMinigameOnClick>();
			launcher.difficulty = difficulty;
			return jobSign;
		}
		return null;
	}
}
