/*
 * Switches off every listed object when an Enemy-tagged collider enters this trigger.
 */
using UnityEngine;

public class DisableByEnemy : MonoBehaviour
{
	public GameObject[] element;
	
	void OnTriggerEnter (Collider other) {
		if(other.tag == "Enemy")
		{
			for(int i = 0; i < element.Length; ++i)
			{
				element[i].SetActive(false);
			}
		}
	}
	
}
