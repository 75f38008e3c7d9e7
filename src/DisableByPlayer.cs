/*
 * Switches off every listed object when a Player-tagged collider enters this trigger.
 */
using UnityEngine;

public class DisableByPlayer : MonoBehaviour
{
	public GameObject[] element;
	
	void OnTriggerEnter (Collider other) {
		if(other.tag == "Player")
		{
			for(int i = 0; i < element.Length; ++i)
			{
				element[i].SetActive(false);
			}
		}
	}
	
}
