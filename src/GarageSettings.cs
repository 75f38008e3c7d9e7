using UnityEngine;

public class GarageSettings : MonoBehaviour
{
	public float	distance;
	public float	height;
	
	void Awake()
	{
		// Lookups run once in Awake, so panels or platforms created later are never affected.
		cam = Camera.main.GetComponent< GarageCamera >();
		platform = GameObject.FindObjectOfType(typeof(GarageCirclePlatform)) as GarageCirclePlatform;
		swapPlatforms = GameObject.FindObjectsOfType(typeof(UISwap)) as UISwap[];
	}
	
	public void	CameraSettings()
	{
		cam.moving = distance;
	}
	
	public void	PlatformSettings()
	{
		// Negative distance spreads the platforms 10 units from the centre and passes false to every
		// UISwap; zero or positive spreads them 15 units out and passes true.
		platform.InitPositionsSpot(
			distance < 0 ? 10 : 15
		);
		
		foreach (UISwap item in swapPlatforms)
			item.Swap(distance < 0 ? false : true);
	}
	
	private GarageCamera		cam;
	private GarageCirclePlatform	platform;
	private UISwap[]		swapPlatforms;
}
