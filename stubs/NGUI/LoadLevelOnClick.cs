// Stand-in for NGUI's LoadLevelOnClick example script: a click loads the named level.
using UnityEngine;

public class LoadLevelOnClick : MonoBehaviour
{
	public string levelName;

	void OnClick()
	{
		if (!string.IsNullOrEmpty(levelName)) Application.LoadLevel(levelName);
	}
}
