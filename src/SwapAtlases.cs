/*
 * Points each reference atlas and font to a prefab chosen for the screen resolution when the
 * object wakes. The prefab is loaded from Resources under GUI/HD or GUI/SD. HD is picked only when
 * the screen width is exactly 2048 pixels. Every other width, wider ones included, uses SD.
 * Because the replacement is set on the referenced atlas, every widget that uses it draws with the
 * chosen textures.
 */
using UnityEngine;

public class SwapAtlases : MonoBehaviour
{
	public UIAtlas atlas_HUD;
	public UIAtlas atlas_GUI;
	public UIAtlas atlas_FontNumeric;
	public UIAtlas atlas_FontHeader;
	public UIAtlas atlas_AnimListIcons;
	public UIAtlas atlas_Logos;
	public UIFont font_Numeric;
	public UIFont font_Header;

	private string _resolution = "SD";

	void Awake()
	{
		SetAtlases();
	}

	private void SetReplacementAtlas(UIAtlas atlas, string textureName)
	{
		// With resolution "HD" and name "HUD", the path becomes "GUI/HD/Atlas_HUD - HD".
		// GetComponent is called straight on the loaded object, so the prefab must exist at that
		// path.
		GameObject obj = Resources.Load("GUI/"+_resolution+"/Atlas_"+textureName+" - "+_resolution) as GameObject;
		atlas.replacement = obj.GetComponent<UIAtlas>();
	}
	
	public void SetAtlases()
	{
		if (Screen.width == 2048)
		{
			_resolution = "HD";
		}
		else
		{
			_resolution = "SD";
		}
		
		SetReplacementAtlas(atlas_HUD, "HUD");
		SetReplacementAtlas(atlas_GUI, "GUI");
		SetReplacementAtlas(atlas_FontNumeric, "FontNumeric");
		SetReplacementAtlas(atlas_FontHeader, "FontHeader");
		SetReplacementAtlas(atlas_AnimListIcons, "AnimListIcons");
		SetReplacementAtlas(atlas_Logos, "Logos");
		
		// Fonts use a path without the "Atlas_" prefix, for example "GUI/SD/FontNumeric - SD".
		GameObject numericPrefab = Resources.Load("GUI/"+_resolution+"/FontNumeric - "+_resolution, typeof(GameObject)) as GameObject;
		font_Numeric.replacement = numericPrefab.GetComponent<UIFont>();
		GameObject headerPrefab = Resources.Load("GUI/"+_resolution+"/FontHeader - "+_resolution, typeof(GameObject)) as GameObject;
		font_Header.replacement = headerPrefab.GetComponent<UIFont>();
    }
}
