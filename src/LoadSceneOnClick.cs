/*
 * On click, loads levelName through SceneManager; an empty name does nothing.
 */
using UnityEngine;

public class LoadSceneOnClick : MonoBehaviour
{
    public string levelName;

	void OnClick()
	{
        if (!string.IsNullOrEmpty(levelName))
        {
	        SingletonBehaviour<SceneManager>.instance.LoadLevel(levelName);
        }
	}
}
