using UnityEngine;

public class LocalizeLegal : MonoBehaviour 
{
	
	public string string_id;
	
	//Text update for the localisation
	void Start () 
	{
		UILabel label = gameObject.GetComponent<UILabel>();
		// Requires a UILabel on the same object.
		label.text = Localization.instance.Get(string_id);
	}
	
}
