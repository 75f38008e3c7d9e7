/*
 * Keeps the Animator disabled for delay seconds after Start, then enables it and sets its "Type"
 * float to the enum index, e.g. Type3 gives 2 and MoralSupport 6.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CitizenAnimator : MonoBehaviour {

	public float delay;
	public CrowdAnimationType type;
	
	public enum CrowdAnimationType
	{
		Type1,
		Type2,
		Type3,
		Type4,
		Type5,
		Type6,
		MoralSupport
	}
	
	private IEnumerator Start () 
	{
		Animator animator = gameObject.GetComponent<Animator>();
		animator.enabled = false;
		yield return new WaitForSeconds(delay);
		animator.enabled = true;
		animator.SetFloat("Type",(float)type);
	}
}
