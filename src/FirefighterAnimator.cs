/*
 * Holds the Animator off for delay seconds after Start, then enables it with settings chosen by
 * whether a HoseSimple is among its children; each frame it sets "Pressure" to 1.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FirefighterAnimator : MonoBehaviour {

	public float delay;
	public FirefighterAnimationType type;
	
	private Animator m_animator;
	private HoseSimple m_hose;
	
	public enum FirefighterAnimationType
	{
		Leader,
		Blocking,
		MoralSupport
	}
	
	private IEnumerator Start () 
	{
		m_animator = gameObject.GetComponent<Animator>();
		m_hose = gameObject.GetComponentInChildren<HoseSimple>();
		
		m_animator.enabled = false;
		yield return new WaitForSeconds(delay);
		m_animator.enabled = true;
	
		
		// Without a hose it loops the animation chosen by Type; with one, it sets Hose, clears
		// Loop and leaves Type unset.
		if(null == m_hose)
		{
			m_animator.SetBool("Hose", false);
			m_animator.SetBool("Loop", true);
			m_animator.SetFloat("Type",(float)type);
		}
		else
		{
			m_animator.SetBool("Hose", true);	
			m_animator.SetBool("Loop", false);
		}
	}
	
	void Update()
	{
		m_animator.SetFloat("Pressure",1);
	}
}
