/*
 * Logs at start which density bucket the screen is in, from its pixel height and dpi.
 */
using UnityEngine;

public class ResolutionDetection : MonoBehaviour 
{
	void Start()
	{
		// A dpi of exactly 200 matches no branch.
		if(Screen.height <= 800 && Screen.dpi < 200 )
		{
			Debug.Log("this is mdpi type");
			
		}
		else if(Screen.height <=800  && Screen.dpi >200)
		{
			Debug.Log("this is hdpi type");	
		}
		else if( Screen.height > 800 && Screen.dpi >200)
		{
			Debug.Log("this is xhdpi");
		}
	}
}
