/*
 * Shows a full-screen, one-column list of minigame buttons and loads the chosen scene
 * asynchronously, then offers a Back button that reloads the HubTMP scene. A change in the grid
 * selection starts LoadMiniGame, which sets _loadStarted at once so the grid is hidden. When
 * loading ends it sets _loadComplete, which shows Back. The object survives scene loads and
 * destroys itself once the hub has loaded again.
 */
using UnityEngine;
using System.Collections;

public class HubTMPController : MonoBehaviour 
{
	// UI related
	private bool _loadStarted = false;
	private bool _loadComplete = false;
	private float _offset = 40;
	
	// Levels
	private string[] _levelLabels = new string[]
	{
		"Airplane Landing",
		"Police Chase",
		"Chopper Rescue",
		"Emergency Call",
		"Fire Fighter",
		"Racer",
		"Thief Raid"
	};
	
	/// <summary>
	/// Parallel to _levelLabels: the button at index i loads the scene at index i, so both arrays
	/// need the same order and length.
	/// </summary>
	private string[] _levelNames = new string[]
	{
		"Airplane_4_Events_022_M",
		"Chase_01_M",
		"CGR_01",
		"Emergency_01",
		"Firefighter_01_M",
		"Track_03_road_Mobile",
		"Thief_Raid_Flag_Easy"
	};
	
	/// <summary>
	/// Both start at -1, so nothing is selected and nothing loads until a button is pressed.
	/// </summary>
	private int _gridIndex = -1;
	private int _oldIndex = -1;
	
	
	//Start
	void Start()
	{
		Object.DontDestroyOnLoad(this.gameObject);
	}
	
	void OnGUI()
	{
		if(!_loadStarted)
		{
			// The grid is inset by _offset on every side; on an 800x480 screen the rect is
			// 40,40,720,400.
			_gridIndex = GUI.SelectionGrid( new Rect(_offset, _offset, Screen.width - (_offset*2), Screen.height - (_offset*2)), _gridIndex, _levelLabels, 1);
			
			if(_oldIndex != _gridIndex)
			{
				Debug.Log("load level");
				
				StartCoroutine(LoadMiniGame(_gridIndex));
			}
			
			_oldIndex = _gridIndex;
		}
		else
		{
			if(_loadComplete)
			{
				if(GUI.Button( new Rect(10, 20, 100, 20), "Back"))
				{
					Debug.Log("Back to menu");
					
					StartCoroutine(LoadMainMenu());
				}
			}
		}	
	}
	
	//Back to main menu
	private IEnumerator LoadMainMenu()
	{
		_loadComplete = false;
		
		var loading = Application.LoadLevelAsync("HubTMP");
		yield return loading;
		
		while(!loading.isDone)
		{ 
			yield return 0;
		}
		
		// Destroy controller
		Destroy(this.gameObject);
	}

	//Load minigame
	private IEnumerator LoadMiniGame(int levelIndex)
	{
		_loadStarted = true;
		
		// Disable camera
		gameObject.GetComponent<Camera>().enabled = false;
		
		var loading = Application.LoadLevelAsync(_levelNames[levelIndex]);
		yield return loading;
		
		while(!loading.isDone)
		{ 
			yield return 0;
		}
		
		_loadComplete = true;
		
	}
}
