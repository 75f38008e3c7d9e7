/*
 * Keeps the listed behaviours enabled only while a collider tagged triggerTag is inside this
 * trigger. One frame after Start it disables them unless an enter event has already arrived, so an
 * agent spawned inside range stays active.
 */
using UnityEngine;
using System.Collections;

public class DisableBehavioursOnTrigger : MonoBehaviour
{
		public Behaviour[] behaviours;
		public string triggerTag;
	
		private bool m_enabled;
	
		private IEnumerator Start()
		{
				yield return 0;
				if (!m_enabled) {
						for (int i = 0; i < behaviours.Length; i++) {
								behaviours[i].enabled = false;
						}
				}
		}
	
		void OnTriggerEnter(Collider other)
		{
				if (other.CompareTag(triggerTag)) {
						for (int i = 0; i < behaviours.Length; i++) {
								behaviours[i].enabled = true;
						}
						m_enabled = true;
				}
		}
	
		void OnTriggerExit(Collider other)
		{
				if (other.CompareTag(triggerTag)) {
						for (int i = 0; i < behaviours.Length; i++) {
								behaviours[i].enabled = false;
						}
						m_enabled = false;
				}
		}
}
