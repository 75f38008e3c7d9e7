/*
 * Drives one city lot. One frame after Start, it reads the building type saved for the lot's id,
 * spawns the low-poly model and its item spots, and dispatches one of the model's jobs at random.
 * Selecting the lot locks the camera and opens the building menu, whose buttons preview types
 * through SetVisibleBuilding and build through ConstructBuilding. Construction is a coroutine that
 * reverses the old rig's animation, plays the new rig's, swaps in the low-poly model, saves the
 * type and raises onChange. Three type fields track the built, menu-selected and displayed types,
 * with NUM_TYPES meaning empty. m_onConstruction blocks purchases and previews during a build.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class BuildingLot : Lot
{
    /// <summary>
    /// Construction animation time scale used while the lot is not selected, so an unwatched build
    /// finishes quickly; UnlockCamera also uses it as the bounding area's smoothing.
    /// </summary>
    const float ANIM_FAST_SPEED = 10;
    const float ANIM_NORM_SPEED = 1;

	private AudioSource m_audio = null;
    public event BuildingLotChangedDelegate onChange;

    /// <summary>
    /// True for the whole Construct coroutine; while it is set, ConstructBuilding does nothing and
    /// SetVisibleBuilding shows no preview.
    /// </summary>
    private bool m_onConstruction = false;

    /// <summary>
    /// LockCamera requests this zoom, and adds or subtracts targetAngle (in degrees) from the
    /// lot-facing yaw.
    /// </summary>
    public float targetZoom = 0.8f;
    public float targetAngle = 15f;

    private float m_zoom = 0.5f;

    /// <summary>
    /// Active is the built and saved type, selected is the one picked in the menu, and visible is
    /// the model now in the container; NUM_TYPES in any of them means an empty lot.
    /// </summary>
    private BuildingType m_typeActive = BuildingType.NUM_TYPES;
    private BuildingType m_typeSelected = BuildingType.NUM_TYPES;
    private BuildingType m_typeVisible = BuildingType.NUM_TYPES;

    /// <summary>
    /// Item spots of the current low-poly model, keyed by the ids CreateBuilding assigns ("L1",
    /// "L2", ...); every CreateBuilding call clears and refills it.
    /// </summary>
    private Dictionary<string, ItemLot> m_items = new Dictionary<string, ItemLot>();
    
    public BuildingType buildingType
    {
        get { return m_typeActive; }
    }
    public bool IsOnConstruction
    {
        get { return m_onConstruction; }
    }
    protected override void Awake()
    {
        base.Awake();
    }
    protected override void Start()
    {
        base.Start();
        StartCoroutine(LateStart());
    }
    IEnumerator LateStart()
    {
        // Init runs one frame after Start, and only if the component is still enabled by then.
        yield return 0;
        if (enabled)
        {
            Init();   
        }
    }
    private void Init()
    {
        m_typeActive = string.IsNullOrEmpty(id) ? BuildingType.NUM_TYPES : SingletonBehaviour<User>.instance.GetBuildingType(id);
        m_typeSelected = m_typeActive;


        if (m_typeActive != BuildingType.NUM_TYPES)
        {
            // CreateBuilding must run first because it fills m_items, which CreateItems uses to
            // place the saved items on their spots; spots still empty are then hidden.
            GameObject building = CreateBuilding(m_typeActive, BuildingCategory.LowPoly);
            CreateItems();
            HideEmptyItems();

            if (null == building)
            {
                Debug.LogError("Failure when trying to instantiate building prefab of type '" + m_typeActive + "', make sure it is added to the JobFactory");
            }

            // If the prefab failed to load, building is null: the error is logged and the lot has
            // no job to dispatch.
            BuildingJob[] buildingJobs = null != building ? building.GetComponentsInChildren<BuildingJob>() : new BuildingJob[0];
            if (buildingJobs.Length > 0)
            {
                // The integer Random.Range excludes its upper bound, so with 3 jobs the index is
                // 0, 1 or 2.
                int index = UnityEngine.Random.Range(0, buildingJobs.Length);
                buildingJobs[index].DispatchJob(this);
            }
            
        }
        else
        {
            CreateEmptyLot();
        }

        if (onChange != null)
        {
            onChange(this);
        }

        SingletonBehaviour<MissionController>.instance.UpdateBuildingsForNeighborhood();
    }

    /// <summary>
    /// Reached by SendMessage from UIConfirmConstruction. It does nothing if the type is already
    /// built or a build is running, and if PurchaseBuilding refuses, only the UI_NoStud message
    /// goes out. On success the active model is restored first, so Construct reads the tag of the
    /// built building rather than a preview; then the lot's saved items are removed and the build
    /// starts.
    /// </summary>
    private void ConstructBuilding(BuildingType type)
    {
        if (m_typeActive != type && !m_onConstruction)
        {
            if (SingletonBehaviour<BuildingController>.instance.PurchaseBuilding(type))
            {
                SetActiveVisible();
                SingletonBehaviour<ItemController>.instance.RemoveAllItemsFromLot(id);
                OnConstruct(type);
            }
            else
            {
                Messenger.Broadcast("UI_NoStud", MessengerMode.DONT_REQUIRE_LISTENER);
            }
        }
    }

    public override void OnSelectLot()
    {
        base.OnSelectLot();
        LockCamera();
        UIBuildingMenu.Show();
        UIBuildingMenu.SetTarget(gameObject);
        
        ConstructionAnimation anim = m_modelContainer.GetComponentInChildren<ConstructionAnimation>();
        if (anim)
        {
            anim.timeScale = ANIM_NORM_SPEED;
        }

        ShowEmptyItems();
        m_selected = true;
        collider.enabled = false;
    }
    public override void OnUnselectLot(bool swap)
    {
        base.OnUnselectLot(swap);
        SetActiveVisible();
        
        // Only when swap is true are the camera unlocked and the lot menu hidden.
        if (swap)
        {
            UnlockCamera();
            UILotMenu.Hide();
        }

        ConstructionAnimation anim = m_modelContainer.GetComponentInChildren<ConstructionAnimation>();
        if (anim)
        {
            anim.timeScale = ANIM_FAST_SPEED;
        }

        StartCoroutine(WaitAndHideEmptyItems());
        m_selected = false;
        SingletonBehaviour<MissionController>.instance.UpdateBuildingsForNeighborhood();
        collider.enabled = true;
    }

    /// <summary>
    /// Construct is started by name because StopCoroutine with a string only stops coroutines
    /// started that way; this lets a new purchase cut off a running build and its animation.
    /// </summary>
    void OnConstruct(BuildingType buildingType)
    {
        StopCoroutine("Construct");
        ConstructionAnimation anim = m_modelContainer.GetComponentInChildren<ConstructionAnimation>();
        if (anim)
        {
            anim.Stop();
        }
        StartCoroutine("Construct", buildingType);
    }

    IEnumerator Construct(BuildingType buildingType)
    {
        m_onConstruction = true;
        m_typeSelected = buildingType;

        ConstructionAnimation constructionAnimation = null;
        // Tag of the model now shown, which ConstructBuilding has set back to the active type.
        BuildingTag tag = m_modelContainer.GetComponentInChildren<BuildingTag>();
        if (tag)
        {
            if (tag.type != buildingType)
            {
                // The low-poly model is swapped for the old type's rig, marked purchased and
                // skipped to its end, so the reverse play below starts from the finished building.
                if (tag.category == BuildingCategory.LowPoly)
                {
                    CreateBuilding(tag.type, BuildingCategory.Rig);
                    constructionAnimation = m_modelContainer.GetComponentInChildren<ConstructionAnimation>();
                    tag = m_modelContainer.GetComponentInChildren<BuildingTag>();
                    if (null != tag)
                    {
                        tag.purchased = true;
                    }
                    if (constructionAnimation)
                    {
                        constructionAnimation.SkipToEnd();
                    }
                }


                constructionAnimation = m_modelContainer.GetComponentInChildren<ConstructionAnimation>();
                if (constructionAnimation)
                {
                    Messenger<CityAudio.Audio, string>.Broadcast("Audio", CityAudio.Audio.RewindBrick, null, MessengerMode.DONT_REQUIRE_LISTENER);	
                    constructionAnimation.timeScale = m_selected ? ANIM_NORM_SPEED : ANIM_FAST_SPEED;
                    yield return constructionAnimation.StartCoroutine("PlayReversed");
                }
            }
            else if (tag.category == BuildingCategory.LowPoly)
            {
                // we're all done, no need to create a building instance
                yield break;    
            }
        }

        // Any real type is built as a rig and animated; the analytics event is logged only when
        // that rig has a ConstructionAnimation.
        if (buildingType != BuildingType.NUM_TYPES)
        {
            CreateBuilding(buildingType, BuildingCategory.Rig);
            tag = m_modelContainer.GetComponentInChildren<BuildingTag>();

            constructionAnimation = m_modelContainer.GetComponentInChildren<ConstructionAnimation>();
            if (constructionAnimation)
            {
				Messenger<CityAudio.Audio, string>.Broadcast("Audio", CityAudio.Audio.Contruction, null, MessengerMode.DONT_REQUIRE_LISTENER);
                constructionAnimation.timeScale = m_selected ? ANIM_NORM_SPEED : ANIM_FAST_SPEED;

                Dictionary<string, string> data = new Dictionary<string, string>();
                data["category"] = "Building";
                data["action"] = "Constructed";
                data["label"] = buildingType.ToString();
                SingletonBehaviour<AnalyticsManager>.instance.LogEvent(data);

                yield return constructionAnimation.StartCoroutine("Play");
            }

            Messenger<CityAudio.Audio, string>.Broadcast("Audio", CityAudio.Audio.Contruction, "Stop", MessengerMode.DONT_REQUIRE_LISTENER);
           

            // The rig is then replaced by the low-poly model, which rebuilds m_items; its empty
            // spots stay visible only if the lot is still selected.
            GameObject building = CreateBuilding(buildingType, BuildingCategory.LowPoly);
            if (!m_selected)
            {
                HideEmptyItems();
            }
            else
            {
                ShowEmptyItems();
            }

            BuildingJob[] buildingJobs = null != building ? building.GetComponentsInChildren<BuildingJob>() : new BuildingJob[0];
            if (buildingJobs.Length > 0)
            {
                int index = UnityEngine.Random.Range(0, buildingJobs.Length);
                buildingJobs[index].DispatchJob(this);
            }

            SendMessage("OnCompleteConstruction", buildingType, SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            Messenger<CityAudio.Audio, string>.Broadcast("Audio", CityAudio.Audio.Contruction, "Stop", MessengerMode.DONT_REQUIRE_LISTENER);
           
            CreateEmptyLot();
            // No building (the Remove icon): the lot goes empty.
            buildingType = BuildingType.NUM_TYPES;
        }
        // The active type changes only after the animations end; it is then stored for the lot's
        // id and saved.
        m_typeActive = buildingType;

        if (onChange != null)
        {
            onChange(this);
        }

        SingletonBehaviour<User>.instance.SetBuildingType(id, buildingType);
        SingletonBehaviour<User>.instance.Save();

        if (!m_selected)
        {
            SingletonBehaviour<MissionController>.instance.UpdateBuildingsForNeighborhood();
        }

        m_onConstruction = false;
    }

    /// <summary>
    /// Sent by UIBuildingConstructButton on click; it records the menu choice that
    /// SetSelectedVisible shows again when the pointer leaves a button.
    /// </summary>
    public void SetSelectedBuilding(BuildingType type)
    {
        m_typeSelected = type;
    }
    /// <summary>
    /// Menu preview, sent on hover; nothing happens if the type is already shown or a build is
    /// running. Previewing the built type restores its saved items, while any other type gets its
    /// spots' colliders disabled and its empty spots hidden.
    /// </summary>
    public void SetVisibleBuilding(BuildingType type)
    {
        if (type == m_typeVisible)
        {
            return;
        }

        if (!m_onConstruction)
        {   
            if (type != BuildingType.NUM_TYPES)
            {
                CreateBuilding(type, BuildingCategory.LowPoly);
                if (type == m_typeActive)
                {
                    CreateItems();
                }
                else
                {
                    LockItems();
                    HideEmptyItems();
                }
            }
            else
            {
                CreateEmptyLot();
            }
        }
    }
    public void SetSelectedVisible()
    {
        SetVisibleBuilding(m_typeSelected);
    }
    public void SetActiveVisible()
    {
        SetVisibleBuilding(m_typeActive);
    }
    /// <summary>
    /// Places each item saved for this lot on the spot with the matching id; a spotID missing from
    /// m_items makes the dictionary indexer throw KeyNotFoundException.
    /// </summary>
    public void CreateItems()
    {
        List<BuildingItem> itemList = SingletonBehaviour<ItemController>.instance.GetItemListForLot(id);
        for (int i = 0 ; i < itemList.Count ; ++i)
        {
            m_items[itemList[i].spotID].Init(itemList[i].name);
        }
    }
    IEnumerator WaitAndHideEmptyItems()
    {
        yield return 0;
        HideEmptyItems();
    }
    public void HideEmptyItems() 
    {
        foreach (KeyValuePair<string, ItemLot> pair in m_items)
        {
            if (pair.Value.empty)
            {
                pair.Value.SetItemHidden(true);
            }
        }
    }
    public void ShowEmptyItems()
    {
        foreach (KeyValuePair<string, ItemLot> pair in m_items)
        {
            if (pair.Value.empty)
            {
                pair.Value.SetItemHidden(false);
            }
        }
    }
    public void LockItems()
    {
        foreach (KeyValuePair<string, ItemLot> pair in m_items)
        {
            pair.Value.collider.enabled = false;
        }
    }
    public void UnlockItems()
    {
        foreach (KeyValuePair<string, ItemLot> pair in m_items)
        {
            pair.Value.collider.enabled = true;
        }
    }

    void LockCamera()
    {
        Camera.main.SendMessage("Focus", transform);
        Camera.main.SendMessage("SetZoom", targetZoom);
        m_zoom = Camera.main.GetComponent<CameraZoom>().zoom;

        // Yaw of the lot's backward direction: a lot facing +Z gives 180, which the step below
        // turns into 165 or 195 with targetAngle 15.
        float angle = Quaternion.LookRotation(-transform.forward).eulerAngles.y;

        Vector3 cameraForward = Camera.main.transform.forward;
        cameraForward.y = 0;

        // The offset goes toward the side chosen by AngleDirection: -1 adds targetAngle, and any
        // other result subtracts it.
        float pointOfView = MathUtil.AngleDirection(transform.forward, cameraForward, Vector3.up);
        if (pointOfView == -1)
        {
            angle += targetAngle;
        }
        else
        {
            angle -= targetAngle;
        }

        Camera.main.SendMessage("SetRotation", angle);


        // Camera input, UI controls and the bounding area stay off until UnlockCamera turns them
        // back on, with camera input returning after a delay.
        Camera.main.BroadcastMessage("SetInputEnabled", false);

        GameObject uiRoot = GameObject.FindWithTag("UIRoot");
        if (uiRoot)
        {
            uiRoot.BroadcastMessage("SetControlsEnabled", false, SendMessageOptions.DontRequireReceiver);
        }

        TopDownBoundingArea boundingArea = FindObjectOfType(typeof(TopDownBoundingArea)) as TopDownBoundingArea;
        if (boundingArea)
        {
            boundingArea.enabled = false;
        }
    }
    /// <summary>
    /// Restores the remembered zoom and a fixed 45-degree yaw, re-enables the bounding area and UI
    /// controls, and gives camera input back through UnfocusAfterSeconds after 0.35 seconds.
    /// </summary>
    void UnlockCamera()
    {
        Camera.main.SendMessage("SetZoom", m_zoom);
        Camera.main.SendMessage("SetRotation", 45f);


        TopDownBoundingArea boundingArea = FindObjectOfType(typeof(TopDownBoundingArea)) as TopDownBoundingArea;
        if (boundingArea)
        {
            boundingArea.smooth = ANIM_FAST_SPEED;
            boundingArea.enabled = true;
        }

        GameObject uiRoot = GameObject.FindWithTag("UIRoot");
        if (uiRoot)
        {
            uiRoot.BroadcastMessage("SetControlsEnabled", true, SendMessageOptions.DontRequireReceiver);
        }

        StartCoroutine("UnfocusAfterSeconds", 0.35f);

        if (boundingArea)
        {
            boundingArea.smooth = 0f;
        }
    }
    /// <summary>
    /// An OnFocused message within those 0.35 seconds cancels the pending unfocus, so camera input
    /// stays off.
    /// </summary>
    void OnFocused(GameObject obj)
    {
        StopCoroutine("UnfocusAfterSeconds");
    }
    IEnumerator UnfocusAfterSeconds(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        Camera.main.SendMessage("OnUnfocus", null);
        Camera.main.BroadcastMessage("SetInputEnabled", true);
    }
    /// <summary>
    /// Replaces the container's model with the given type and category, aligned to the container's
    /// parent rotation; m_typeVisible is set even if the controller returned no model. Children are
    /// destroyed immediately so that the ItemLot search below cannot also find the old model's
    /// spots.
    /// </summary>
    public GameObject CreateBuilding(BuildingType buildingType, BuildingCategory category)
    {
        m_modelContainer.DestroyAllChildrenImmediate();
        m_items.Clear();

        GameObject model = SingletonBehaviour<BuildingController>.instance.CreateBuilding(buildingType, category);
        if (model != null)
        {
            model.transform.parent = m_modelContainer;
            model.transform.localPosition = Vector3.zero;
            model.transform.rotation = m_modelContainer.transform.parent.rotation;
        }
        else
        {
            Debug.LogWarning("Failed to instantiate building of type: " + buildingType + "/" + category);
        }
        
        if (category == BuildingCategory.LowPoly)
        {
            // Only low-poly models get spots. They are searched across this whole lot and numbered
            // in search order, so three spots become L1, L2, L3, the ids that saved spotIDs are
            // matched against.
            ItemLot[] itemList = GetComponentsInChildren<ItemLot>();
            for (int i = 0 ; i < itemList.Length ; ++i)
            {
                itemList[i].id = "L" + (i + 1).ToString();
                m_items.Add(itemList[i].id, itemList[i]);
            }
        }
        
        m_typeVisible = buildingType;

        return model;
    }
    GameObject CreateEmptyLot()
    {
        m_modelContainer.DestroyAllChildrenImmediate();
        GameObject model = SingletonBehaviour<BuildingController>.instance.CreateEmptyLot();
        if (model != null)
        {
            model.transform.parent = m_modelContainer;
            model.transform.localPosition = Vector3.zero;
            model.transform.rotation = m_modelContainer.transform.parent.rotation;
        }
        
        m_typeVisible = BuildingType.NUM_TYPES;
        
        
        return model;
    }
    /// <summary>
    /// Editor-only marker: a red 24 by 16 by 16 box in the lot's local space, centred 8 units up so
    /// it rests on the lot's origin; it is skipped in play mode.
    /// </summary>
    void OnDrawGizmos()
    {
        if (Application.isPlaying)
        {
            return;
        }
        Gizmos.matrix = Matrix4x4.TRS(transform.position, transform.rotation, transform.lossyScale);
        Gizmos.color = new Color(1, 0, 0, 1);
        Gizmos.DrawWireCube(new Vector3(0, 8, 0), new Vector3(24, 16, 16));
        Gizmos.color = new Color(1, 0, 0, 0.2f);
        Gizmos.DrawCube(new Vector3(0, 8, 0), new Vector3(24, 16, 16));
    }
}
