/*
 * Sizes this object to fill the parent camera's view, keeps the name passed to PlayVideo, and
 * draws the loaded level name on screen. Start needs a Camera on the parent transform.
 */
using UnityEngine;

public class VideoPlayer : MonoBehaviour 
{
	public float distance = 10.0f;
	public float depth = 4.0f;
	
	
	private Vector3 ViewPort;
	private Vector3 BottomLeft;
	private Vector3 TopRight;
	
	GameObject UIroot;
	
	string videoName;
	
	void Start() 
	{
		// With distance 10 and depth 4, the viewport corners are taken 8 units out, and the x and
		// y scale become the width and height of the view at that depth. Start changes the
		// distance field itself.
		distance = distance - ( depth * 0.5f );
		ViewPort.Set( 0.0f, 0.0f, distance );
		BottomLeft = transform.parent.gameObject.GetComponent<Camera>().ViewportToWorldPoint( ViewPort );
		ViewPort.Set( 1.0f, 1.0f, distance );
		TopRight = transform.parent.gameObject.GetComponent<Camera>().ViewportToWorldPoint( ViewPort );
		transform.localScale = new Vector3(-BottomLeft.x + TopRight.x, -BottomLeft.y + TopRight.y, depth );
		
	}
	
	public void PlayVideo( string name )
	{
		videoName = name;
		Debug.Log("Playing video"+name);
		
		string filepath = Application.streamingAssetsPath +"/"+ name + ".m4v";
		
	}
	
	string GetVideoNameSuffix()
	{
		string[] videoSplit =  videoName.Split('_');
		return videoSplit[1];
	}
	
	void OnGUI() 
	{
		// Draws the current scene name in a 200 by 100 box, 10 pixels from the top left corner, on
		// every GUI pass.
		GUI.Label(new Rect(10, 10, 200, 100), Application.loadedLevelName); 
	}
}
