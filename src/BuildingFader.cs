/*
 * Attaches a fade behaviour to every tagged building under each neighborhood's active and locked
 * roots, then fades those buildings as this object's position comes near them. Start collects the
 * buildings, and RegisterFader lets other code add faders later; both hand over the same two
 * transparent shaders. Each frame, destroyed faders are dropped, inactive ones are skipped, and
 * the rest get an alpha from their squared distance or have their fade cleared.
 */
using UnityEngine;
using System.Collections.Generic;

public class BuildingFader : MonoBehaviour {
	public Shader transparentShader;
	public Shader transparentGrayscaleShader;
	private Transform m_transform;
	public float radius = 5f;
	private List<FadeWhenNearCamera> m_faders = new List<FadeWhenNearCamera>();

	private void Start() {
		Neighborhood[] neighborhoods = FindObjectsOfType(typeof(Neighborhood)) as Neighborhood[];
		List<GameObject> buildings = new List<GameObject>();
		for( int i = 0; i < neighborhoods.Length; ++i )
		{
			buildings.AddRange(GetBuildingsInRoot(neighborhoods[i].activeRoot));
			buildings.AddRange(GetBuildingsInRoot(neighborhoods[i].lockedRoot));
		}
		
		for(int i = 0; i < buildings.Count; ++i)
		{
			FadeWhenNearCamera fader = buildings[i].AddComponent<FadeWhenNearCamera>();
			fader.shader = transparentShader;
			fader.grayscaleShader = transparentGrayscaleShader;
			m_faders.Add(fader);
		}
		
		m_transform = transform;
	}
	
	public void RegisterFader( FadeWhenNearCamera fader )
	{
		fader.shader = transparentShader;
		fader.grayscaleShader = transparentGrayscaleShader;
		m_faders.Add(fader);
	}

	GameObject[] GetBuildingsInRoot( GameObject root )
	{
		// The root is switched on only while its children are searched, then set back to its
		// earlier active state.
		bool wasInactive = !root.activeSelf;
		root.SetActive(true);
		GameObject[] results = GameObjectExtensions.FindChildrenWithTag(root, "Building");
		root.SetActive(!wasInactive);
		return results;
	}

	// Update is called once per frame
	private void Update () {
		for(int i = 0; i < m_faders.Count; ++i)
		{
			if(null == m_faders[i])
			{
				// Decrementing i makes the next pass check the fader that shifted into this slot.
				m_faders.RemoveAt(i--);
				continue;
			}
			if(!m_faders[i].gameObject.activeInHierarchy)
				continue;
			float dist = m_faders[i].bounds.SqrDistance(m_transform.position);
			float range = radius*radius;
			
			if(dist < range)
			{
				// Alpha grows with squared distance: radius 5 gives range 25, so a building 3
				// units away gets 9/25 = 0.36.
				float alpha = Mathf.Clamp(dist, 0f, range) / range;
				m_faders[i].SetFade(alpha);
			}
			else
			{
				m_faders[i].ClearFade();
			}
		}
	}
}
