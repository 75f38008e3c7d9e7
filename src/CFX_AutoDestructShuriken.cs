/*
 * Every half second after it is enabled, checks whether the particle system and its children are
 * still alive; once they are not, it deactivates or destroys this object and stops checking.
 */
using UnityEngine;
using System.Collections;

[RequireComponent (typeof(ParticleSystem))]
public class CFX_AutoDestructShuriken : MonoBehaviour
{
		public bool OnlyDeactivate;
	
		void OnEnable()
		{
				StartCoroutine ("CheckIfAlive");
		}
	
		IEnumerator CheckIfAlive ()
		{
				while (true) {
						yield return new WaitForSeconds (0.5f);
						if (!particleSystem.IsAlive (true)) {
								if (OnlyDeactivate) {
										gameObject.SetActive (false);
								} else {
										GameObject.Destroy (gameObject);
								}
								break;
						}
				}
		}
}
