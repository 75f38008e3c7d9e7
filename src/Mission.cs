/*
 * Holds one mission's data tagged with its neighborhood, and on completion hands it to
 * MissionController and destroys itself.
 */
using UnityEngine;

public class Mission : MonoBehaviour 
{
	public MissionData data;
	
	public void Initialize (string neighborhoodId, MissionData data) {
		this.data = data;
		this.data.neighborhoodId = neighborhoodId;
	}

	public void CompleteMission () {		
		SingletonBehaviour<MissionController>.instance.CompleteMission(this.data);
		Destroy(gameObject);
	}
}
