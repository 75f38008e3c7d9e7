/*
 * When NGUI sends a click, loads a fixed scene through the shared SceneManager singleton.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Examples/Load Level On Click")]
public class LoadLevelOnClickMobile : MonoBehaviour
{
    public string levelName;

    void OnClick()
    {
        // Overwrites any value set in the Inspector on every click.
        levelName = "CityHub_mobile";
        SingletonBehaviour<SceneManager>.instance.LoadLevel(levelName, string.Empty, true);
    }
}
