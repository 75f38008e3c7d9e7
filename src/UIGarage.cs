/*
 * Runs the garage selection screen, with one category button per VehicleType and one icon with a
 * posed 3D model for each vehicle of the shown category. The Messenger events SelectCategory,
 * SelectVehicle and OnChangeVehicle drive it; Awake registers them and OnDestroy removes them. A
 * category change rebuilds the vehicle icons and selects that category's default vehicle. A
 * vehicle choice refreshes its progress label, then the lock panel and the badges.
 * m_vehicleCategories, iconeCategory and VehicleType share one index, and m_icones maps names to
 * the icons built now.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("UI2/UIGarage")]
public class UIGarage : MonoBehaviour {
    public UIGrid gridVehicules;
    public UIGrid gridCategories;
    public Object prefabsCategory;
    public GameObject prefabVehicule;
	/// <summary>
	/// Used on Custom Vehicles
	/// </summary>
    public GameObject UILocked;

    // Private
    private VehicleType currentCategory;
    private string currentVehicle;
    private UIDecals m_decals = null;
    private VehicleCategory[] m_vehicleCategories= null;
    private UICustom[] m_customBadge=null;

    private Dictionary<string, VehicleIcon> m_icones = new Dictionary<string, VehicleIcon>();
    private List<CategoryIcon> iconeCategory = new List<CategoryIcon>();
    
    private void Awake(){
		Messenger<VehicleType>.AddListener("SelectCategory", OnSelectCategory);
		Messenger<string>.AddListener("SelectVehicle", OnSelectVehicle);
		Messenger<int>.AddListener("OnChangeVehicle", OnChangeVehicle);
        // UILocked must carry a UIDecals, which OnChangeVehicle fills in when a locked
        // customization is chosen.
        m_decals = UILocked.GetComponent<UIDecals>();
    }

	private void Start () {
        currentCategory = SingletonBehaviour<User>.instance.garage.category;
        currentVehicle = SingletonBehaviour<User>.instance.garage.vehicle;
        // With no saved vehicle the category's default is selected, as the Garage shows it.
        if (string.IsNullOrEmpty(currentVehicle)) {
            currentVehicle = SingletonBehaviour<VehiclePartController>.instance.GetDefaultVehicleForCategory(currentCategory);
        }
        m_vehicleCategories = SingletonBehaviour<VehiclePartController>.instance.GetVehicleCategories();
        m_customBadge = (UICustom[])FindObjectsOfType(typeof(UICustom));
        
        // Organiza a lista por tipo do Badge
        for (int i = 0; i < m_customBadge.Length; i++) {
            for (int x = 0; x < m_customBadge.Length; x++) {
                if (m_customBadge[i].type < m_customBadge[x].type) {
                    UICustom badge = m_customBadge[i];
                    m_customBadge[i] = m_customBadge[x];
                    m_customBadge[x] = badge;
                }
            }
        }
        
        // Category buttons come first because Locked, reached through OnSelectVehicle, indexes
        // iconeCategory. The vehicle icons must exist before OnSelectIcon checks one.
        CreateCategoryMenu();
        CreateVehicleMenu(m_vehicleCategories[(int)currentCategory]);

        gridVehicules.Reposition();

        OnSelectIcon(currentVehicle);
        OnSelectVehicle(currentVehicle);
	}

    /// <summary>
    /// Checks only the icon keyed by the name and unchecks all the others; with no matching key,
    /// every icon ends unchecked.
    /// </summary>
    private void OnSelectIcon(string name) {
        gameObject.GetComponentInChildren<UIGridShift>().Reset();
        // A null or empty name falls back to the category default for the highlight.
        if (string.IsNullOrEmpty(name)) {
            name = SingletonBehaviour<VehiclePartController>.instance.GetDefaultVehicleForCategory(currentCategory);
        }

        foreach (KeyValuePair<string, VehicleIcon> icone in m_icones) {
            if (icone.Key == name) {
                icone.Value.gameObject.GetComponent<UICheckbox>().isChecked = true;
            } else {
                icone.Value.gameObject.GetComponent<UICheckbox>().isChecked = false;
            }
        }
    }

	/// <summary>
	/// Buttons are made in VehicleType order, so iconeCategory[i] belongs to VehicleType i.
	/// </summary>
	private void CreateCategoryMenu() {
		// Cria o Icone para cada Categoria de veículos
		for(int i = 0; i<System.Enum.GetValues(typeof(VehicleType)).Length; i++){
			GameObject button = Instantiate(prefabsCategory) as GameObject;
			// The sprite comes from the MinigamesIcon member with the same number, so both enums
			// must keep one order.
			button.GetComponent<UICategoryIcon>().categoryIcon.spriteName = ((MinigamesIcon)i).ToString();
			button.GetComponent<UICheckbox>().radioButtonRoot = gridCategories.transform;
			button.transform.parent = gridCategories.transform;
			button.transform.localScale = Vector3.one;
			button.transform.localPosition = Vector3.zero;
			// Adiciona a categoria no Icone
			CategoryIcon ic = button.GetComponent<CategoryIcon>();
            ic.vehicleType = ((VehicleType)i);
			iconeCategory.Add(ic);
		}

		gridCategories.Reposition();
	}

	/// <summary>
	/// Old icons are removed first because CreateVehicleMenu adds to m_icones with Dictionary.Add,
	/// which throws on a name already present. The previous vehicle is replaced by the new
	/// category's default.
	/// </summary>
	private void OnSelectCategory(VehicleType type) {
		DestroyVehicleMenu();

        currentCategory = type;
        currentVehicle = SingletonBehaviour<VehiclePartController>.instance.GetDefaultVehicleForCategory(type);
		CreateVehicleMenu(m_vehicleCategories[(int)currentCategory]);

        gridVehicules.Reposition();

        OnSelectIcon(currentVehicle);
        OnSelectVehicle(currentVehicle);
	}

	/// <summary>
	/// OnChangeVehicle(0) shows the base vehicle, which never opens the lock panel.
	/// </summary>
	private void OnSelectVehicle(string vehicle) {
		currentVehicle = vehicle;

        Locked(currentVehicle);
        OnChangeVehicle(0);
    }
    /// <summary>
    /// Index 0 means the base vehicle and index n means customs[n-1]. For an unlocked vehicle, the
    /// lock panel opens only if that customization is locked. Badge x shows exactly when
    /// customs[x-1] is locked, and badge 0 never shows. Example: with customs unlocked and locked
    /// and index 2, the panel opens priced for index 2 and only badge 2 shows. A locked vehicle
    /// hides the panel and every badge.
    /// </summary>
    private void OnChangeVehicle(int index) {
        VehicleCategory category = m_vehicleCategories[(int)currentCategory];
        if (category == null) {
            return;
        }
        List<VehicleData> list = category.GetCombinedVehicleList();
        for (int i = 0; i < list.Count; i++) {
            if (list[i].name == currentVehicle) {
                if (list[i].unlocked) {
                    if (index > 0 && !list[i].customs[index - 1].unlocked) {
                        UILocked.SetActive(true);
                        m_decals.SetVehicle(currentVehicle, index);
                    } else {
                        UILocked.SetActive(false);
                    }

                    for (int x = 0; x < m_customBadge.Length; x++) {
                        // The vehicle needs at least as many customs as badges minus one, or
                        // customs[x - 1] runs past the list.
                        if (x != 0 && !list[i].customs[x - 1].unlocked) {
                            m_customBadge[x].gameObject.SetActive(true);
                        } else {
                            m_customBadge[x].gameObject.SetActive(false);
                        }
                    }
                } else {
                    UILocked.SetActive(false);

                    for (int x = 0; x < m_customBadge.Length; x++) {
                        m_customBadge[x].gameObject.SetActive(false);
                    }
                }
            }
        }
    }
    
	/// <summary>
	/// Every vehicle in the combined list gets an icon. Locked vehicles also get a black
	/// VehicleLocker, and their sprites turn grey except Selected and, in the lite build,
	/// LiteVersion.
	/// </summary>
	private void CreateVehicleMenu(VehicleCategory category) {
        if (category == null) {
            return;
        }
        List<VehicleData> vehicles = category.GetCombinedVehicleList();

        Dictionary<string, bool> liteVehicles = new Dictionary<string, bool>();
        if (GameController.isLite()) {
            liteVehicles = SingletonBehaviour<LiteVersionController>.instance.GetVehicles;
        }
        for (int i = 0; i < vehicles.Count; i++) {
            GameObject obj = Create3DGUIObject(vehicles[i].name);  // Create a mesh for the icon
            // Desbloqueado?
			if(vehicles[i].unlocked == false){
                obj.AddComponent<VehicleLocker>().SetLocked(Color.black);
				// Check if required for lite version
				if (GameController.isLite()) {
					// For locked vehicles in the lite build, the LiteVersion sprite is hidden for
					// names that LiteVersionController lists and shown for the rest.
					Transform liteVersionLockUI = obj.transform.FindChild("LiteVersion/LiteVersion");
					if (liteVehicles.ContainsKey(vehicles[i].name)) {
						liteVersionLockUI.GetComponentInChildren<UISprite>().enabled = false;
					} else {
						liteVersionLockUI.GetComponentInChildren<UISprite>().enabled = true;
					}
				}


                UISprite[] sprites = obj.GetComponentsInChildren<UISprite>();
                foreach (UISprite sk in sprites) {
                    if (GameController.isLite()) {
                        if (sk.name != "Selected" && sk.name != "LiteVersion") {
                            sk.color = Color.gray;
                        }
                    } else {
                        if (sk.name != "Selected") {
                            sk.color = Color.gray;
                        }
                    }
                }
            }
		}
	}

	/// <summary>
	/// Builds an icon holding a scaled, posed model of the named vehicle and registers it in
	/// m_icones. When VehicleFactory returns null, the icon is built without a model.
	/// </summary>
	private GameObject Create3DGUIObject(string name) {
		GameObject obj = Instantiate(prefabVehicule) as GameObject;
		UIVehicleIcon ic = obj.GetComponent<UIVehicleIcon>();
		GameObject meshVehicle = VehicleFactory.instance.Create(name);
		if(meshVehicle){
			MeshRenderer[] renderers = meshVehicle.GetComponentsInChildren<MeshRenderer>();
			meshVehicle.transform.position = Vector3.zero;
			meshVehicle.transform.rotation = Quaternion.identity;
			Bounds b = new Bounds(Vector3.zero, Vector3.zero);
			for(int i = 0; i<renderers.Length; i++){
                // Shadow renderers are left out so they do not enlarge the measured size.
                if (renderers[i].name.ToLower().Contains("shadow")) continue;
				b.Encapsulate(renderers[i].bounds);
			}

			// Fits the model within about 100 units across and 75 high. Example: bounds of 4 by 2
			// by 8 (x, y, z) give min(100/8, 75/2) = min(12.5, 37.5) = 12.5.
			float scale = Mathf.Min( 100.0f / Mathf.Max(b.size.x, b.size.z), 75.0f / b.size.y );
			meshVehicle.transform.parent = ic.position.transform;
			meshVehicle.transform.forward *= -1;
			meshVehicle.transform.localPosition = Vector3.up * 10;
			meshVehicle.transform.localRotation = Quaternion.identity;
			// After the rotation reset, the model turns 225 degrees about world Y and then -30
			// degrees about world X for a tilted view.
			meshVehicle.transform.Rotate(new Vector3(0,225,0), Space.World);
			meshVehicle.transform.Rotate(new Vector3(-30,0,0), Space.World);
            // UIInteraction raycasts against this layer to detect hover.
            meshVehicle.SetLayerRecursively(LayerMask.NameToLayer("3D GUI Object"));
			meshVehicle.transform.localScale = Vector3.one * scale;
			meshVehicle.SetActive(true);
		}

		obj.GetComponent<UICheckbox>().radioButtonRoot = gridVehicules.transform;
		obj.transform.parent = gridVehicules.transform;
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localScale = Vector3.one;
		
		
		VehicleIcon vi = obj.GetComponent<VehicleIcon>();
		vi.vehicle = name;

		Destroy(obj.GetComponent<UIPanel>());
		m_icones.Add(name, vi);

		return obj;
	}

	/// <summary>
	/// DestroyImmediate removes the icons at once, so the Reposition that follows a rebuild sees
	/// only the new ones.
	/// </summary>
	private void DestroyVehicleMenu() {
		foreach(KeyValuePair<string, VehicleIcon> icon in m_icones) {
			DestroyImmediate(icon.Value.gameObject);
		}

		m_icones.Clear();
	}

    /// <summary>
    /// Marks the current category's button as starting checked. If the category has a current
    /// vehicle, its icon shows the progress label, with the category count and that vehicle's cost,
    /// only when it is also the selected vehicle; other icons are left untouched.
    /// </summary>
    private void Locked(string vehicle) {

        iconeCategory[(int)currentCategory].GetComponent<UICheckbox>().startsChecked = true;

        if (m_vehicleCategories[(int)currentCategory].GetCurrent() != null) {
            string name = m_vehicleCategories[(int)currentCategory].GetCurrent().name;
		    foreach(KeyValuePair<string, VehicleIcon> icon in m_icones) {
				UIVehicleIcon ic = icon.Value.GetComponent<UIVehicleIcon>();
                if (ic != null) {
                    if (icon.Key == name) {
                        if (icon.Key == vehicle) {
                            ic.UIProgress.SetActive(true);
                            ic.SetProgress(m_vehicleCategories[(int)currentCategory].count, m_vehicleCategories[(int)currentCategory].GetCurrent().cost, currentCategory);
                        } else {
                            ic.UIProgress.SetActive(false);
                        }
                    } 
                }
		    }
		}
	}  

    /// <summary>
    /// Only icons whose vehicle the controller reports as unlocked stay clickable. The rest lose
    /// their collider and turn grey except the Selected sprite, and no method here undoes the grey.
    /// </summary>
    public void SetSolo() {
		foreach(KeyValuePair<string, VehicleIcon> icon in m_icones) {
            var unlocked = SingletonBehaviour<VehiclePartController>.instance.IsUnlocked(icon.Key);
            icon.Value.GetComponent<BoxCollider>().enabled = unlocked;
            if (!unlocked) {
                UISprite[] sprites = icon.Value.GetComponentsInChildren<UISprite>();
                foreach (UISprite sk in sprites) {
                    if (sk.name != "Selected") {
                        sk.color = Color.gray;
                    }
                }
            }
		}
    }
    /// <summary>
    /// Disables every vehicle icon and greys all its sprites except Selected.
    /// </summary>
    public void LockedAllVehicleIcons() {
        foreach(KeyValuePair<string, VehicleIcon> icon in m_icones) {
            icon.Value.GetComponent<BoxCollider>().enabled = false;
            UISprite[] sprites = icon.Value.GetComponentsInChildren<UISprite>();
            foreach (UISprite sk in sprites) {
                if (sk.name != "Selected") {
                    sk.color = Color.gray;
                }
            }
        }
    }
    /// <summary>
    /// Only the named vehicle's icon stays clickable; all others are disabled and greyed even if
    /// unlocked. An unknown name disables them all.
    /// </summary>
    public void SetSolo(string vehicle) {
		foreach(KeyValuePair<string, VehicleIcon> icon in m_icones) {
			var unlocked = vehicle == icon.Key;
			icon.Value.GetComponent<BoxCollider> ().enabled = unlocked;
			if(!unlocked){
				UISprite[] sprites = icon.Value.GetComponentsInChildren<UISprite>();
				foreach (UISprite sk in sprites) {
					if (sk.name != "Selected") {
						sk.color = Color.gray;
					}
				}
			}
		}
    }

	/// <summary>
	/// For an index below the category count, disables every category button, the named one
	/// included, and greys all but that one. It loops over m_vehicleCategories but indexes
	/// iconeCategory, so their lengths must match.
	/// </summary>
	public void SetCategorySolo(int category) {
		if(m_vehicleCategories.Length > category) {
			for(int i = 0; i < m_vehicleCategories.Length; i++) {
				iconeCategory[i].gameObject.collider.enabled = false;

				if(category != i) {
					for(int j = 0; j < iconeCategory[i].GetComponentsInChildren<UISprite>().Length; j++) {
						if(iconeCategory[i].GetComponentsInChildren<UISprite>()[j].name != "Selected") {
							iconeCategory[i].GetComponentsInChildren<UISprite>()[j].color = Color.gray;
						}
					}
				}
			}
		}
	}

    public void LockedAllCategoryIcons() {
        for (int i = 0; i < iconeCategory.Count; i++) {
            iconeCategory[i].gameObject.collider.enabled = false;
            UISprite[] sprites = iconeCategory[i].GetComponentsInChildren<UISprite>();
            foreach (UISprite sk in sprites) {
                if (sk.name != "Selected") {
                    sk.color = Color.gray;
                }
            }
        }
    }
	
    /// <summary>
    /// Removes the three handlers that Awake added.
    /// </summary>
    void OnDestroy() {
        Messenger<VehicleType>.RemoveListener("SelectCategory", OnSelectCategory);
        Messenger<string>.RemoveListener("SelectVehicle", OnSelectVehicle);
        Messenger<int>.RemoveListener("OnChangeVehicle", OnChangeVehicle);
    }

    /// <summary>
    /// The i-th member names the sprite of VehicleType i.
    /// </summary>
    private enum MinigamesIcon {
        smallPoliceIcon,
        smallFirefighterIcon,
        smallCoastguardIcon,
        smallAirplaneIcon,
        smallGVIcon,
    }
}
