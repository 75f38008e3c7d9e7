/*
 * Keeps the Animator disabled for delay seconds after Start, then enables it with its "Type" float
 * set to the enum index, from Type1 0 to Type3 2.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpectatorAnimator : MonoBehaviour {

	public float delay;
	public SpectatorAnimationType type;
	
	public enum SpectatorAnimationType
	{
		Type1,
		Type2,
		Type3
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
