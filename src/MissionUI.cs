/*
 * ShowMissionProgressOnClick opens a mission menu by broadcasting its id and logs an analytics
 * event. UIMission builds that menu. For each building or minigame the definition requires, it
 * creates a block showing the required count and an icon, marks the block done when the live count
 * has reached 0, and shows a "done/total" tally. It then shows the minifig reward, or the studs
 * when the minifig is missing or already unlocked. SetData has to be called before Start runs.
 */
using System;
using UnityEngine;
using System.IO;
using System.Collections.Generic;


//Mission zone
public class ShowMissionProgressOnClick : UI3DButton {
	public string id;
	
	void OnClick()
	{
		// instantiate the menu
		if (!canceled)
		{
			// A canceled press opens no menu, but the analytics event below is still logged.
			Messenger<string>.Broadcast("CreateMissionMenu", id, MessengerMode.DONT_REQUIRE_LISTENER);
		}
		
		var dimensions = new Dictionary<string, string>();
		dimensions["category"] = "Neighborhoods";	// mandatory
		dimensions["action"] = "MissionClicked";				// mandatory
		dimensions["label"] = id;					// optional
		SingletonBehaviour<AnalyticsManager>.instance.LogEvent(dimensions);
		
	}
}


//Script attach to UI mission
public class UIMission : MonoBehaviour {
	//block progression for each mission
    public GameObject prefab;
	
	//parent of prefab
    public GameObject targetTab;
	
	//label/progress of mission
    public UILabel progressMission;
	
	//3D model 
    public Transform target3DModel;
	
	//the one stud prefab gfx
	public GameObject prefabStud;
	
	//the news minifig icon gfx
	public GameObject minifigIcon;
	
	/// <summary>
	/// The live mission, whose counts go down as progress is made; original holds the full required
	/// counts.
	/// </summary>
	private MissionData data;
	
	//mission
	private MissionData original;

	//count progression
    private int complete;
	
	//slider / ressources
	private GameObject[] m_tabs = null;
	
	//exit button of the mission menu
	private GameObject m_exitButton = null;
	
	//minigame icon sprite names
    enum MinigamesIcon
    {
        /// <summary>
        /// Cast from the minigame index and used as sprite names, so the order must match that
        /// index: index 0 gives "policeChaseIcon".
        /// </summary>
        policeChaseIcon,
        firefightingIcon,
        coastguardIcon,
        airplaneIcon,
        octanIcon,
        GVIcon,
        theifRaidIcon
    }

    public enum BuildingsIcon
    {
        Police_Station,
        Fire_Station,
        Pizza_Shop,
        Museum,
        BikeShop,
        Hospital,
        Hotel,
        School,
        Cinema,
        Service_Station,
        TV_Station,
        TownHall
    }

    public GameObject[] tabs
    {
        get { return m_tabs; }
    }

    //fonction init
	void Start () {

        List<GameObject> tabs = new List<GameObject>();
        // Requires SetData to have run first; with no data, original is null here.
        for (int i = 0; i < original.buildings.Length; ++i)
        {
            if (original.buildings[i] > 0)
            {
                GameObject block = Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
                // Relies on the prefab's second child holding the label and the sprite; the label
                // reads, for example, "2 X".
                block.transform.GetChild(1).GetComponentInChildren<UILabel>().text = original.buildings[i].ToString() + " X";

                block.transform.GetChild(1).GetComponentInChildren<UISlicedSprite>().spriteName = SingletonBehaviour<BuildingController>.instance.GetPrefabName((BuildingType)i);
                block.transform.parent = targetTab.transform;
                block.transform.localScale = Vector3.one;

                Destroy(block.GetComponent<UIPanel>());
                // A count of 0 means the requirement is met: the block swaps to its done state and
                // adds to complete.
                if (data.buildings[i] == 0)
                {
                    block.GetComponentInChildren<UISwap>().Swap(true);
                    ++complete;
                }
                tabs.Add(block);
            }
        }
		
		 for (int i = 0; i < original.minigames.Length; ++i)
        {
            if (original.minigames[i] > 0)
            {
                GameObject block = Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
                block.transform.GetChild(1).GetComponentInChildren<UILabel>().text = original.minigames[i].ToString() + " X";

                block.transform.GetChild(1).GetComponentInChildren<UISlicedSprite>().spriteName = ((MinigamesIcon)i).ToString() ;
                block.transform.parent = targetTab.transform;
                block.transform.localScale = Vector3.one;

                Destroy(block.GetComponent<UIPanel>());
                if (data.minigames[i] == 0)
                {
                    block.GetComponentInChildren<UISwap>().Swap(true);
                    ++complete;
                }
                tabs.Add(block);
            }
        }
		
		//update progress GUI
		progressMission.text = complete.ToString() + "/" + tabs.Count.ToString();
		
		//update list
        for (int i = 0; i < tabs.Count; ++i)
        {
            // Sets each block's y position; the progress text above reads, for example, "1/3". Two
            // blocks sit at y = 50 and y = -50. Otherwise y = -100·(i-1), so 100, 0, -100 for
            // three blocks, and so on down.
            if( tabs.Count == 2 ){
				tabs[i].transform.localPosition = Vector3.up * (100 - 200 * i)*0.5f;		
			}else{
				tabs[i].transform.localPosition = Vector3.up * ((i-1) * 100 - 200 * (i - 1));	
			}
        }

		
		// The same rule that UIMissionController.Reward uses to choose what to pay out.
		if(SingletonBehaviour<MinifigFactory>.instance.Exists(data.minifig) && !SingletonBehaviour<User>.instance.GetMinifigUnlocked(data.minifig))
		{
			CreateMinifig(data.minifig);
		}
		else
		{
			CreateStuds(data.studs);
		}
		
        m_tabs = tabs.ToArray();
		// SetExitButtonEnabled uses this reference, so it only works after Start.
		m_exitButton = GetComponentInChildren<DestroyTargetOnClick>().gameObject;
	}
	
    public void CreateMinifig(string id)
    {
	    GameObject go = SingletonBehaviour<MinifigFactory>.instance.Create(id);
        if (null != go)
        {
            go.transform.parent = target3DModel;
            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = Quaternion.Euler(0, 180, 0);
            // The model is scaled by 100 here, while the reward popup uses 140.
            go.transform.localScale = Vector3.one * 100;

            go.SetLayerRecursively(LayerMask.NameToLayer("3D GUI Object"));
        }
	}
	
	
	public void CreateStuds(int amount)
	{
		GameObject go = Instantiate(prefabStud, target3DModel.position, Quaternion.identity) as GameObject;
        go.transform.parent = target3DModel;
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
        go.GetComponentInChildren<UILabel>().text = amount.ToString(); 
	}
	
    public void SetData(MissionData data, MissionData original)
    {
        this.data = data;
		this.original = original;
    }
	
	
	//return exit btn
	public GameObject exitButton
	{
		get 
		{
			return m_exitButton;
		}
	}


	//event interaction layerBlock
	public void SetExitButtonEnabled( bool e )
	{
		// Turning off the collider blocks clicks, and the button is tinted gray while disabled and
		// white when enabled.
		m_exitButton.collider.enabled = e;
		m_exitButton.BroadcastMessage("SetColor", (e ? Color.white : Color.gray));
	}

}
