/*
 * Sets up and shows the minigame difficulty picker when SetupMinigame is broadcast. SetJobType
 * asks MinigameLauncher for the job's current difficulty level, hides grid items above it, and
 * fills items 0 up to it with that job's icons, type and difficulty. UpdateGrid shifts the grid
 * left as more items show. LaunchMiniGamePopup either launches the only item at once or shows the
 * popup with a blur and cuts UI camera input, which OnClosePopup later restores. uiRoot, found on
 * enable, must exist before any input method runs.
 */
using UnityEngine;

public class InitLaunchMinigame : MonoBehaviour {

	/// <summary>
	/// Backdrop shown and hidden together with the popup.
	/// </summary>
	public GameObject blur;
	public GameObject miniGamePopup;
	/// <summary>
	/// Found by the UIRoot tag in OnEnable; its Camera child carries the UICamera whose event mask
	/// gates UI input.
	/// </summary>
	GameObject uiRoot;
	/// <summary>
	/// Highest difficulty index offered for the job last set up; LaunchMiniGamePopup reads it to
	/// choose between launching at once and showing the picker.
	/// </summary>
	int diffLevel;
	
	void OnEnable() {
		uiRoot = GameObject.FindGameObjectWithTag("UIRoot");
		// Listens only while enabled, so a disabled picker ignores SetupMinigame broadcasts.
		Messenger<JobType>.AddListener("SetupMinigame", SetJobType);
	}

	void OnDisable() {
		Messenger<JobType>.RemoveListener("SetupMinigame", SetJobType);
	}

	/// <summary>
	/// Moves the grid 0.3 units left for each item beyond the first, so level 2 puts it at x =
	/// -0.6, and keeps its z; any other level leaves the position unchanged. repositionNow then has
	/// the UIGrid lay out its children again.
	/// </summary>
	void UpdateGrid(int difficultyLevel)
	{
		if (difficultyLevel == 0) miniGamePopup.transform.Find("Grid").transform.localPosition = new Vector3(0, 	0, 													   miniGamePopup.transform.Find("Grid").transform.localPosition.z);
		else if (difficultyLevel == 1) miniGamePopup.transform.Find("Grid").transform.localPosition = new Vector3(-0.3f, 0, 									       miniGamePopup.transform.Find("Grid").transform.localPosition.z);
		else if (difficultyLevel == 2) miniGamePopup.transform.Find("Grid").transform.localPosition = new Vector3(-0.6f, 0, 									       miniGamePopup.transform.Find("Grid").transform.localPosition.z);
			
		miniGamePopup.transform.Find("Grid").GetComponent<UIGrid>().repositionNow = true;		
	}
	
	void SetJobType(JobType type) {	
	
		// The level sets how many items show: 0 gives a single item, 2 gives items 0 to 2.
		diffLevel = SingletonBehaviour<MinigameLauncher>.instance.GetDifficultyLevel(type);
		
		// The items above this job's difficulty are hidden: another job may have shown them.
		Transform grid = miniGamePopup.transform.Find("Grid");
		// Child index i must be the object named item i, because hiding goes by index while the
		// setup below goes by name.
		for(int i = diffLevel + 1; i < grid.childCount; i++)
		{
			grid.GetChild(i).gameObject.SetActive(false);
		}
		
		// Every case follows one pattern with a different sprite pair; a JobType not listed here
		// leaves the items as they were but still reaches LaunchMiniGamePopup.
		switch(type) {
			case JobType.Airport:
			
			for(int i = 0; i <= diffLevel; i++)
			{
				// MakePixelPerfect after each sprite change resizes the widget to the new sprite's
				// native size.
				miniGamePopup.transform.Find("Grid/item" + i + "/Animation/icon").GetComponent<UISprite>().spriteName = "airplaneIcon";
				miniGamePopup.transform.Find("Grid/item" + i + "/Animation/icon").GetComponent<UISprite>().MakePixelPerfect();
				miniGamePopup.transform.Find("Grid/item" + i + "/Animation/iconBG").GetComponent<UISprite>().spriteName = "airplaneBG";
				miniGamePopup.transform.Find("Grid/item" + i + "/Animation/iconBG").GetComponent<UISprite>().MakePixelPerfect();
				
				miniGamePopup.transform.Find("Grid/item" + i ).GetComponent<LaunchMinigameOnClick>().type = type;				
				miniGamePopup.transform.Find("Grid/item" + i ).gameObject.SetActive(true);	
				// Setting difficulty also picks the star sprite: item 0 shows 1Star and item 1
				// shows 2Stars.
				miniGamePopup.transform.Find("Grid/item" + i ).GetComponent<LaunchMinigameOnClick>().difficulty = i;
			}
			
			// Offsets by the top level shown, so diffLevel 2 with three items moves the grid to x
			// = -0.6.
			UpdateGrid(diffLevel);
			break;
			
			case JobType.CoastGuard:			
			
			for(int i = 0; i <= diffLevel; i++)
			{
				miniGamePopup.transform.Find("Grid/item" + i + "/Animation/icon").GetComponent<UISprite>().spriteName = "coastguardIcon";
				miniGamePopup.transform.Find("Grid/item" + i + "/Animation/icon").GetComponent<UISprite>().MakePixelPerfect();
				miniGamePopup.transform.Find("Grid/item" + i + "/Animation/iconBG").GetComponent<UISprite>().spriteName = "coastguardBG";
				miniGamePopup.transform.Find("Grid/item" + i + "/Animation/iconBG").GetComponent<UISprite>().MakePixelPerfect();		
			
				miniGamePopup.transform.Find("Grid/item" + i ).GetComponent<LaunchMinigameOnClick>().type = type;
				miniGamePopup.transform.Find("Grid/item" + i ).gameObject.SetActive(true);
				miniGamePopup.transform.Find("Grid/item" + i ).GetComponent<LaunchMinigameOnClick>().difficulty = i;			
			}
			
			UpdateGrid(diffLevel);
			break;
			
			case JobType.Emergency:			
			
			for(int i = 0; i <= diffLevel; i++)
			{
				miniGamePopup.transform.Find("Grid/item" + i + "/Animation/icon").GetComponent<UISprite>().spriteName = "GVIcon";
				miniGamePopup.transform.Find("Grid/item" + i + "/Animation/icon").GetComponent<UISprite>().MakePixelPerfect();
				miniGamePopup.transform.Find("Grid/item" + i + "/Animation/iconBG").GetComponent<UISprite>().spriteName = "GVBG";
				miniGamePopup.transform.Find("Grid/item" + i + "/Animation/iconBG").GetComponent<UISprite>().MakePixelPerfect();
				
				miniGamePopup.transform.Find("Grid/item" + i ).gameObject.SetActive(true);
				miniGamePopup.transform.Find("Grid/item" + i ).GetComponent<LaunchMinigameOnClick>().type = type;	
				miniGamePopup.transform.Find("Grid/item" + i ).GetComponent<LaunchMinigameOnClick>().difficulty = i;		
			}
			
			UpdateGrid(diffLevel);			
			break;
			
			case JobType.Fire:			
			
			for(int i = 0; i <= diffLevel; i++)
			{
				miniGamePopup.transform.Find("Grid/item" + i + "/Animation/icon").GetComponent<UISprite>().spriteName = "firefightingIcon";
				miniGamePopup.transform.Find("Grid/item" + i + "/Animation/icon").GetComponent<UISprite>().MakePixelPerfect();
				miniGamePopup.transform.Find("Grid/item" + i + "/Animation/iconBG").GetComponent<UISprite>().spriteName = "firefightingBG";
				miniGamePopup.transform.Find("Grid/item" + i + "/Animation/iconBG").GetComponent<UISprite>().MakePixelPerfect();
			
				miniGamePopup.transform.Find("Grid/item" + i ).gameObject.SetActive(true);
				miniGamePopup.transform.Find("Grid/item" + i ).GetComponent<LaunchMinigameOnClick>().type = type;	
				miniGamePopup.transform.Find("Grid/item" + i ).GetComponent<LaunchMinigameOnClick>().difficulty = i;					
			}
			
			UpdateGrid(diffLevel);
			break;
					
			case JobType.Police:
			
			for(int i = 0; i <= diffLevel; i++)
			{
				miniGamePopup.transform.Find("Grid/item" + i + "/Animation/icon").GetComponent<UISprite>().spriteName = "policeChaseIcon";
				miniGamePopup.transform.Find("Grid/item" + i + "/Animation/icon").GetComponent<UISprite>().MakePixelPerfect();
				miniGamePopup.transform.Find("Grid/item" + i + "/Animation/iconBG").GetComponent<UISprite>().spriteName = "policeBG";
				miniGamePopup.transform.Find("Grid/item" + i + "/Animation/iconBG").GetComponent<UISprite>().MakePixelPerfect();
			
				miniGamePopup.transform.Find("Grid/item" + i ).gameObject.SetActive(true);
				miniGamePopup.transform.Find("Grid/item" + i ).GetComponent<LaunchMinigameOnClick>().type = type;	
				miniGamePopup.transform.Find("Grid/item" + i ).GetComponent<LaunchMinigameOnClick>().difficulty = i;			
			}
				
			UpdateGrid(diffLevel);
			break;
			
			case JobType.Racer:
			
			for(int i = 0; i <= diffLevel; i++)
			{
				miniGamePopup.transform.Find("Grid/item" + i + "/Animation/icon").GetComponent<UISprite>().spriteName = "octanIcon";
				miniGamePopup.transform.Find("Grid/item" + i + "/Animation/icon").GetComponent<UISprite>().MakePixelPerfect();
				miniGamePopup.transform.Find("Grid/item" + i + "/Animation/iconBG").GetComponent<UISprite>().spriteName = "airplaneBG";
				miniGamePopup.transform.Find("Grid/item" + i + "/Animation/iconBG").GetComponent<UISprite>().MakePixelPerfect();
			
				miniGamePopup.transform.Find("Grid/item" + i ).gameObject.SetActive(true);
				miniGamePopup.transform.Find("Grid/item" + i ).GetComponent<LaunchMinigameOnClick>().type = type;
				miniGamePopup.transform.Find("Grid/item" + i ).GetComponent<LaunchMinigameOnClick>().difficulty = i;				
			}
			
			UpdateGrid(diffLevel);
			break;			
				
			case JobType.Raid:
			
			for(int i = 0; i <= diffLevel; i++)
			{
				miniGamePopup.transform.Find("Grid/item" + i + "/Animation/icon").GetComponent<UISprite>().spriteName = "theifRaidIcon";
				miniGamePopup.transform.Find("Grid/item" + i + "/Animation/icon").GetComponent<UISprite>().MakePixelPerfect();
				miniGamePopup.transform.Find("Grid/item" + i + "/Animation/iconBG").GetComponent<UISprite>().spriteName = "policeBG"; 
				miniGamePopup.transform.Find("Grid/item" + i + "/Animation/iconBG").GetComponent<UISprite>().MakePixelPerfect();	
				
				miniGamePopup.transform.Find("Grid/item" + i ).gameObject.SetActive(true);
				miniGamePopup.transform.Find("Grid/item" + i ).GetComponent<LaunchMinigameOnClick>().type = type;
				miniGamePopup.transform.Find("Grid/item" + i ).GetComponent<LaunchMinigameOnClick>().difficulty = i;				
			}	
			
			UpdateGrid(diffLevel);
			break;	
		}
		
		// Runs after the switch even for an unmatched job, using the diffLevel just stored.
		LaunchMiniGamePopup();
		
	}
	
	void LaunchMiniGamePopup() {
			
		// With one difficulty there is nothing to choose, so item 0's OnClick plays the launch
		// sound, disables its collider and launches after half a second, and the popup never
		// shows.
		if (diffLevel == 0)
			miniGamePopup.transform.Find("Grid/item0").gameObject.GetComponent<LaunchMinigameOnClick>().OnClick();
		else {
			miniGamePopup.SetActive(true);
			blur.SetActive(true);
			
			DisableInputs();
			// A mask of zero matches no layer, so this camera sends events to no object while the
			// popup shows; it replaces the value DisableInputs just set.
			uiRoot.transform.Find("Camera").gameObject.GetComponent<UICamera>().eventReceiverMask = 0;
		}
	}
	
	/// <summary>
	/// Undoes LaunchMiniGamePopup's visible changes and restores input to the GUI layer.
	/// </summary>
	void OnClosePopup() {
		miniGamePopup.SetActive(false);
		blur.SetActive(false);
		
		EnableInputs();
	}
	
	void EnableInputs() {
		// After this, only objects on the GUI layer receive events from this camera.
		uiRoot.transform.Find("Camera").gameObject.GetComponent<UICamera>().eventReceiverMask = 1 << LayerMask.NameToLayer("GUI");
	}
	
	void DisableInputs() {
		uiRoot.transform.Find("Camera").gameObject.GetComponent<UICamera>().eventReceiverMask = 1 << LayerMask.NameToLayer("Nothing");
	}
	
}
