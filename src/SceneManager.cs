using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SceneManager : IndestructibleSingletonBehaviour<SceneManager>
{
	/// <summary>
	/// Each call to SetDependencies replaces the whole array. Nothing is merged.
	/// </summary>
	string[] m_dependencies = new string[] {}; // bundles to load before this scene	
	Dictionary<string,string> m_sceneBundles = new Dictionary<string, string>() ; // which bundle to load for each scene
	
	public void SetDependencies(string[] dependencies)
	{
		m_dependencies = dependencies;
	}

	public void SetBundleForScene(string scene, string bundle)
	{
		if(m_sceneBundles.ContainsKey(scene))
		{
			m_sceneBundles[scene] = bundle;
		}else{
			m_sceneBundles.Add(scene,bundle);
		}
	}
	
	
	/// <summary>
	/// An empty bundle falls back to the bundle registered for the scene. The name is used only in
	/// the status text.
	/// </summary>
	public void LoadLevel(string level, string bundle = "", bool loadingScreen = true)
	{		
		if(string.IsNullOrEmpty(bundle) && m_sceneBundles.ContainsKey(level))
		{
			bundle = m_sceneBundles[level];
		}
		
		StartCoroutine(LoadLevelRoutine(level, bundle, loadingScreen));
	}

	public void ShowLoading(bool show)
	{
		GameObject _root = GameObject.FindGameObjectWithTag("UI");
		if(_root != null)
		{
			_root.SetActive(show);
		}
	}
	
	IEnumerator LoadLevelRoutine(string level, string bundle = "", bool loadingScreen = true)
	{
		string previouslevel = Application.loadedLevelName;
		// load loading screen
		if(loadingScreen)
		{
			// The loading scene replaces the current one, so previouslevel is read beforehand to
			// pick the loading art.
			Application.LoadLevel("loading");			
			yield return 0;	
		}
		UILoading loading = FindObjectOfType(typeof(UILoading)) as UILoading;
		
		// set loading screen
		if(loading)
		{
			JobType job = Job.GetTypeFromLevelName(level);
			
			if(job == JobType.Invalid)
				loading.SetLoading(previouslevel);
			else
				loading.SetLoading(job);
		}
		
		// wait for it to load completely
		yield return new WaitForEndOfFrame();
		
		// replace loading screens camera with new level actual camera
		if (loading)
		{
			AudioListener listener = loading.GetComponentInChildren<AudioListener>();
			
			if(null != listener)
			{
				// The loading scene's listener is removed before the object survives the load, so
				// the new level does not get a second AudioListener.
				Destroy(listener);
			}
			DontDestroyOnLoad(loading.gameObject);
		}
		// load new lvl
		AsyncOperation async = Application.LoadLevelAsync(level);
		while(!async.isDone)
		{
			if(loading)
			{
				// Progress is mapped into 0.5 to 1.0, so async progress 0.4 shows 0.7.
				loading.SetProgress(async.progress * 0.5f + 0.5f);
				loading.SetStatus("loading " + bundle);
			}
			yield return 0;
		}
		
		if(loading)
		{
			loading.SetProgress(1.0f);
		}
		
		// wait for it to load completely
		yield return new WaitForEndOfFrame();
		
		yield return 0;
		
		// remove loading screen
		if(loading)
		{
			// The loading object is kept across the load by DontDestroyOnLoad, so it has to be
			// destroyed explicitly here.
			Destroy(loading.gameObject);
		}
	}
}
