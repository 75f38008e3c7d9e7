/*
 * Grants a timed speed boost when studs are collected quickly. The first stud opens a
 * delayCollect-second window; if one parent reaches five studs within it, BoostPower sets
 * vehicle.forceMultiplier for delayBoost seconds with motion blur, then restores the saved value.
 * StopBoost cancels all of this early.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
 
public class PhysicsVehicleBoost : PhysicsVehicleComponent {
	private Dictionary<Transform, int> StudList = new Dictionary<Transform, int>();
	
	public float delayCollect = 1.0f;
	public float delayBoost = 3.0f;

	private float timeBoost;

	public float forceMultiplier = 2.0f;
	private float forceMulti = 1.0f;

	private bool studLine;
	private bool boost;

	void Awake () {
		SingletonBehaviour<AudioManager>.instance.AddAudioSource(null, "Audio");
	}

	void OnCollect (Collectable collectable) {
		if(collectable.CompareTag("Stud")) {
			// Counts per parent transform, so all five studs must come from one group rather than
			// five in total.
			if(StudList.ContainsKey(collectable.transform.parent))
				StudList[collectable.transform.parent]++;
			else StudList.Add(collectable.transform.parent,1);
			
			if(!studLine) {
				studLine = true;
				StopCoroutine("BoostCollect");
				StartCoroutine("BoostCollect");
			}

		}
	}

	IEnumerator BoostCollect () {
		float time = 0.0f;

		while(delayCollect > time) {
			time += Time.deltaTime;
			foreach (KeyValuePair<Transform, int> element in StudList) {				
				if(element.Value >= 5) {	
					Messenger<AudioPoliceEmergnecy, string>.Broadcast("Audio", AudioPoliceEmergnecy.Boost,null, MessengerMode.DONT_REQUIRE_LISTENER);
					StudList[element.Key] = 0;

					// If a boost is already running, resetting timeBoost restarts its full
					// duration instead of starting a second coroutine.
					if(!boost) {
						boost = true;
						StartCoroutine(BoostPower());	
					} 
					else timeBoost = 0.0f;
					StudList.Clear();
					studLine = false;
					yield break;
				}
			}

			yield return 0;

		}
		StudList.Clear();
		studLine = false;
	}

	IEnumerator BoostPower () {
		OnBlur(true);
		timeBoost = 0.0f;
		// Saved so the end of the boost and StopBoost can restore the vehicle's own value.
		forceMulti = vehicle.forceMultiplier;
		while( delayBoost > timeBoost ) {
			timeBoost += Time.deltaTime;
			
			vehicle.forceMultiplier = forceMultiplier;
			yield return 0;
		}
		vehicle.forceMultiplier = forceMulti;
		studLine = boost = false;
		OnBlur(false);
	}

	void OnBlur (bool active) {
		if(Camera.main) {
			MotionBlur blur = Camera.main.GetComponent<MotionBlur>();
			if(null != blur) {
				blur.enabled = active;
			}
		}
	}

	public void StopBoost () {
		StopAllCoroutines();
		StudList.Clear();
		// Before any boost has run, forceMulti is still 1.0, so this sets the multiplier to 1.0.
		vehicle.forceMultiplier = forceMulti;
		studLine = boost = false;
		OnBlur(false);
	}
}
