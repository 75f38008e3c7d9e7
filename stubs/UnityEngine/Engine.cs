// Stand-in for the Unity player itself: the host program registers scene builders, loads a
// scene and drives frames through this class. It keeps the live objects, runs the lifecycle
// (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnGUI, OnDisable, OnDestroy,
// OnLevelWasLoaded) and does deferred destroys and scene loads.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Frame first applies a level requested through RequestLoad and then calls Start on behaviours
	/// that have not started. It then runs as many FixedUpdate, physics and fixed-coroutine steps
	/// as the accumulated time allows, followed by Update, update coroutines and timers,
	/// LateUpdate, OnGUI, end-of-frame coroutines and finally the queued destroys. Loops that call
	/// scripts walk copies of the lists, so scripts may create or destroy objects mid-pass. While a
	/// scene builder runs, s_deferDepth holds back Awake and OnEnable; afterwards DoLoad activates
	/// the new objects, picked out by serial numbers above the mark taken before building, and
	/// sends OnLevelWasLoaded with the level index. Destroy requests wait in s_pendingDestroy until
	/// the end of the frame, and DestroyNow sends OnDisable and OnDestroy before marking an object
	/// destroyed.
	/// </summary>
	public static class Engine
	{
		internal static int s_prefabDepth;
		internal static int s_deferDepth;
		static int s_serial;
		static List<GameObject> s_objects = new List<GameObject>();
		static readonly List<KeyValuePair<string, Action>> s_scenes = new List<KeyValuePair<string, Action>>();
		static string s_pendingLevel;
		static AsyncOperation s_pendingOperation;
		static List<Object> s_pendingDestroy = new List<Object>();
		static List<KeyValuePair<Object, float>> s_destroyLater = new List<KeyValuePair<Object, float>>();
		static float s_fixedAccumulator;

		/// <summary>Length of one frame in seconds (before Time.timeScale).</summary>
		public static float frameStep = 0.02f;

		/// <summary>Called at the start of each frame, after a pending scene load (the web page answers here).</summary>
		public static event Action onFrameStart;

		/// <summary>Called by Reset so the stand-ins drop their static state.</summary>
		public static event Action onReset;

		#region host API
		/// <summary>Registers the code that builds a scene; the order of registration is the level index.</summary>
		public static void RegisterScene(string name, Action builder)
		{
			s_scenes.RemoveAll(p => p.Key == name);
			s_scenes.Add(new KeyValuePair<string, Action>(name, builder));
		}

		/// <summary>Loads a scene now, as the player does when it starts.</summary>
		public static void LoadLevel(string name)
		{
			DoLoad(name);
		}

		/// <summary>Runs one frame.</summary>
		public static void Frame()
		{
			if (s_pendingLevel != null)
			{
				string level = s_pendingLevel;
				AsyncOperation op = s_pendingOperation;
				s_pendingLevel = null;
				s_pendingOperation = null;
				DoLoad(level);
				if (op != null)
				{
					op.m_progress = 1f;
					op.m_isDone = true;
				}
			}
			Time.BeginFrame(frameStep);
			if (onFrameStart != null) onFrameStart();
			RunStarts();
			s_fixedAccumulator += Time.deltaTime;
			while (s_fixedAccumulator >= Time.fixedDeltaTime - 1e-6f && Time.fixedDeltaTime > 0f)
			{
				s_fixedAccumulator -= Time.fixedDeltaTime;
				Time.s_inFixed = true;
				ForEachLive("FixedUpdate");
				Physics.Step();
				Coroutines.Run(Coroutines.Phase.Fixed);
				Time.s_inFixed = false;
			}
			ForEachLive("Update");
			Coroutines.Run(Coroutines.Phase.Update);
			ForEachLive("LateUpdate");
			GUI.labels.Clear();
			// OnGUI runs once per frame here, with labels cleared just before it; Unity calls
			// OnGUI several times per frame, once per GUI event such as layout and repaint.
			ForEachLive("OnGUI");
			Coroutines.Run(Coroutines.Phase.EndOfFrame);
			FlushDestroys();
			Input.EndFrame();
		}

		public static void Run(int frames)
		{
			for (int i = 0; i < frames; i++) Frame();
		}

		/// <summary>Runs frames until the given time has passed, unscaled (it ends during a pause too).</summary>
		public static void RunSeconds(float seconds)
		{
			float end = Time.s_unscaledTime + seconds;
			while (Time.s_unscaledTime < end - 1e-5f) Frame();
		}

		/// <summary>Objects created in this scope are templates (prefabs): never in the scene, never called.</summary>
		public static IDisposable Prefabs()
		{
			s_prefabDepth++;
			return new Scope(() => s_prefabDepth--);
		}

		/// <summary>Destroys every object, persistent ones too, and clears time, input and the stand-ins' state.</summary>
		public static void Reset()
		{
			foreach (GameObject go in s_objects.ToArray())
				if (!go.m_destroyed && go.transform.m_parent == null) DestroyNow(go);
			s_objects = new List<GameObject>();
			s_pendingDestroy = new List<Object>();
			s_destroyLater = new List<KeyValuePair<Object, float>>();
			s_pendingLevel = null;
			s_pendingOperation = null;
			s_fixedAccumulator = 0f;
			Coroutines.Clear();
			Time.Reset();
			Input.Reset();
			Physics.Reset();
			Application.s_loadedLevelName = string.Empty;
			Application.s_loadedLevel = -1;
			if (onReset != null) onReset();
		}

		sealed class Scope : IDisposable
		{
			Action m_end;
			public Scope(Action end) { m_end = end; }
			public void Dispose()
			{
				if (m_end != null) m_end();
				m_end = null;
			}
		}
		#endregion

		#region registry
		internal static void Register(GameObject go)
		{
			go.m_serial = ++s_serial;
			if (!go.m_prefab) s_objects.Add(go);
		}

		internal static IEnumerable<GameObject> LiveObjects()
		{
			foreach (GameObject go in s_objects.ToArray())
				if (!go.m_destroyed) yield return go;
		}

		internal static List<Object> FindAll(Type type)
		{
			List<Object> found = new List<Object>();
			bool wantObject = type == typeof(GameObject) || type == typeof(Object);
			foreach (GameObject go in LiveObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (wantObject) found.Add(go);
				if (type == typeof(GameObject)) continue;
				foreach (Component c in go.m_components)
					if (type.IsInstanceOfType(c) && !c.m_destroyed) found.Add(c);
			}
			return found;
		}
		#endregion

		#region lifecycle
		static bool IsTemplate(GameObject go)
		{
			return go.m_prefab;
		}

		internal static void Activate(MonoBehaviour b)
		{
			if (b.m_destroyed || IsTemplate(b.m_gameObject)) return;
			if (!b.m_awoken)
			{
				b.m_awoken = true;
				Messages.Callback(b, "Awake");
				if (b.m_destroyed) return;
			}
			if (b.m_enabled && !b.m_onEnabled && b.m_gameObject.activeInHierarchy)
			{
				b.m_onEnabled = true;
				Messages.Callback(b, "OnEnable");
			}
		}

		static void Deactivate(MonoBehaviour b)
		{
			if (!b.m_onEnabled) return;
			b.m_onEnabled = false;
			Messages.Callback(b, "OnDisable");
		}

		static List<GameObject> Subtree(GameObject root, bool activeOnly)
		{
			List<GameObject> list = new List<GameObject>();
			CollectSubtree(root, activeOnly, list);
			return list;
		}

		static void CollectSubtree(GameObject go, bool activeOnly, List<GameObject> list)
		{
			list.Add(go);
			foreach (Transform child in go.transform.m_children.ToArray())
				if (!activeOnly || child.m_gameObject.m_activeSelf) CollectSubtree(child.m_gameObject, activeOnly, list);
		}

		static void ActivateObjects(List<GameObject> objects)
		{
			foreach (GameObject go in objects)
			{
				foreach (Component c in go.m_components.ToArray())
				{
					MonoBehaviour b = c as MonoBehaviour;
					if (b != null && go.activeInHierarchy) Activate(b);
				}
			}
		}

		internal static void ActivateTree(GameObject root)
		{
			if (s_deferDepth > 0) return;
			ActivateObjects(Subtree(root, true));
		}

		internal static void DeactivateTree(GameObject root)
		{
			foreach (GameObject go in Subtree(root, true))
			{
				Coroutines.StopAll(go);
				foreach (Component c in go.m_components.ToArray())
				{
					MonoBehaviour b = c as MonoBehaviour;
					if (b != null) Deactivate(b);
					else if (c is AudioSource) ((AudioSource)c).Stop();
				}
			}
		}

		internal static void EnabledChanged(MonoBehaviour b)
		{
			if (IsTemplate(b.m_gameObject) || b.m_destroyed || s_deferDepth > 0) return;
			if (!b.m_gameObject.activeInHierarchy) return;
			if (b.m_enabled) Activate(b);
			else Deactivate(b);
		}

		internal static void ParentChanged(GameObject go, bool wasActive)
		{
			if (IsTemplate(go)) return;
			bool isActive = go.activeInHierarchy;
			if (wasActive == isActive) return;
			if (isActive) ActivateTree(go);
			else DeactivateTree(go);
		}

		static List<MonoBehaviour> LiveBehaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in s_objects.ToArray())
			{
				if (go.m_destroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.m_components)
				{
					MonoBehaviour b = c as MonoBehaviour;
					if (b != null && !b.m_destroyed && b.m_enabled && b.m_awoken) list.Add(b);
				}
			}
			return list;
		}

		static void RunStarts()
		{
			for (int pass = 0; pass < 10; pass++)
			{
				bool any = false;
				foreach (MonoBehaviour b in LiveBehaviours())
				{
					if (b.m_started || b.m_destroyed || !b.m_enabled || !b.m_gameObject.activeInHierarchy) continue;
					b.m_started = true;
					any = true;
					Messages.Callback(b, "Start");
				}
				if (!any) break;
			}
		}

		static void ForEachLive(string method)
		{
			foreach (MonoBehaviour b in LiveBehaviours())
			{
				if (!b.m_started || b.m_destroyed || !b.m_enabled || !b.m_gameObject.activeInHierarchy) continue;
				Messages.Callback(b, method);
			}
		}

		/// <summary>Sends an engine message (OnTriggerEnter...) to the active object's scripts, enabled or not.</summary>
		internal static void SendCallback(GameObject go, string method, object arg)
		{
			if (go == null || !go.activeInHierarchy) return;
			foreach (Component c in go.m_components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && !b.m_destroyed && b.m_awoken) Messages.Callback(b, method, arg);
			}
		}
		#endregion

		#region destroy
		internal static void DestroyDeferred(Object obj)
		{
			if (obj == null || s_pendingDestroy.Contains(obj)) return;
			s_pendingDestroy.Add(obj);
		}

		internal static void DestroyLater(Object obj, float t)
		{
			s_destroyLater.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		static void FlushDestroys()
		{
			foreach (KeyValuePair<Object, float> p in s_destroyLater.ToArray())
			{
				if (Time.time >= p.Value - 1e-5f)
				{
					s_destroyLater.Remove(p);
					DestroyDeferred(p.Key);
				}
			}
			while (s_pendingDestroy.Count > 0)
			{
				Object[] batch = s_pendingDestroy.ToArray();
				s_pendingDestroy.Clear();
				foreach (Object o in batch) DestroyNow(o);
			}
			s_objects.RemoveAll(go => go.m_destroyed);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				DestroyTree(go);
				return;
			}
			Component c = obj as Component;
			if (c == null)
			{
				obj.m_destroyed = true;
				return;
			}
			if (c is Transform)
			{
				DestroyTree(c.m_gameObject);
				return;
			}
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null)
			{
				Deactivate(b);
				Coroutines.StopAll(b);
				if (b.m_awoken) Messages.Callback(b, "OnDestroy");
			}
			c.m_destroyed = true;
			c.m_gameObject.m_components.Remove(c);
		}

		static void DestroyTree(GameObject root)
		{
			if (root.m_destroyed) return;
			List<GameObject> all = Subtree(root, false);
			foreach (GameObject go in all)
			{
				Coroutines.StopAll(go);
				foreach (Component c in go.m_components.ToArray())
				{
					MonoBehaviour b = c as MonoBehaviour;
					if (b == null || b.m_destroyed) continue;
					Deactivate(b);
					if (b.m_awoken) Messages.Callback(b, "OnDestroy");
				}
			}
			foreach (GameObject go in all)
			{
				go.m_destroyed = true;
				foreach (Component c in go.m_components) c.m_destroyed = true;
			}
			Transform parent = root.transform.m_parent;
			if (!ReferenceEquals(parent, null)) parent.m_children.Remove(root.transform);
			root.transform.m_parent = null;
		}
		#endregion

		#region scenes
		internal static void RequestLoad(string name, AsyncOperation op)
		{
			s_pendingLevel = name;
			s_pendingOperation = op;
		}

		static void DoLoad(string name)
		{
			int index = s_scenes.FindIndex(p => p.Key == name);
			if (index < 0)
			{
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (GameObject go in s_objects.ToArray())
				if (!go.m_destroyed && go.transform.m_parent == null && !go.m_dontDestroy) DestroyNow(go);
			s_pendingDestroy.RemoveAll(o => o == null);
			s_objects.RemoveAll(go => go.m_destroyed);

			Application.s_loadedLevelName = name;
			Application.s_loadedLevel = index;
			int mark = s_serial;
			s_deferDepth++;
			try
			{
				s_scenes[index].Value();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
			finally
			{
				s_deferDepth--;
			}
			List<GameObject> created = s_objects.FindAll(go => go.m_serial > mark && !go.m_destroyed);
			ActivateObjects(created);
			foreach (GameObject go in s_objects.ToArray())
			{
				if (go.m_destroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.m_components.ToArray())
				{
					MonoBehaviour b = c as MonoBehaviour;
					if (b != null && b.m_awoken && !b.m_destroyed) Messages.Callback(b, "OnLevelWasLoaded", index);
				}
			}
		}
		#endregion
	}
}
