/*
 * When clicked, it broadcasts SetupMinigame with this job type for InitLaunchMinigame to handle.
 */
using UnityEngine;

public class ShowMiniGamePopup : MonoBehaviour {
		
	public JobType type;
	
	void OnClick() {
		Messenger<JobType>.Broadcast("SetupMinigame", this.type);
	}	
}
