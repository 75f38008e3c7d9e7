// Stand-in for the engine's message dispatch: finds a script method by name on the most derived
// type (any access level), calls it with no argument or with the one value given, and logs an
// exception from the call instead of letting it stop the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	internal static class Messages
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> s_cache = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();

		/// <summary>The most derived method of that name, or null.</summary>
		internal static MethodInfo Find(Type type, string name)
		{
			KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, name);
			MethodInfo found;
			if (s_cache.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(Flags))
				{
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					if (found == null || m.GetParameters().Length < found.GetParameters().Length) found = m;
				}
				if (found != null) break;
			}
			s_cache[key] = found;
			return found;
		}

		/// <summary>Calls the method on the behaviour; an IEnumerator result starts a coroutine.</summary>
		internal static bool Call(MonoBehaviour b, string name, object value, bool hasValue)
		{
			MethodInfo m = Find(b.GetType(), name);
			if (m == null) return false;
			ParameterInfo[] ps = m.GetParameters();
			object[] args;
			if (ps.Length == 0) args = new object[0];
			else if (ps.Length == 1)
			{
				object v = hasValue ? value : null;
				if (v != null && !ps[0].ParameterType.IsInstanceOfType(v))
				{
					try { v = ps[0].ParameterType.IsEnum ? Enum.ToObject(ps[0].ParameterType, v) : Convert.ChangeType(v, ps[0].ParameterType); }
					catch (Exception)
					{
						Debug.LogError("Failed to call function " + name + " of class " + b.GetType().Name + ": wrong parameter type");
						return true;
					}
				}
				if (v == null && ps[0].ParameterType.IsValueType) v = Activator.CreateInstance(ps[0].ParameterType);
				args = new object[] { v };
			}
			else
			{
				Debug.LogError("Failed to call function " + name + " of class " + b.GetType().Name + ": too many parameters");
				return true;
			}
			object result = Invoke(b, m, args);
			IEnumerator routine = result as IEnumerator;
			if (routine != null) Coroutines.Start(b, routine, null);
			return true;
		}

		internal static object Invoke(MonoBehaviour b, MethodInfo m, object[] args)
		{
			try
			{
				return m.Invoke(b, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
			return null;
		}

		/// <summary>Calls an engine callback (Awake, Update...) if the script declares it.</summary>
		internal static void Callback(MonoBehaviour b, string name, params object[] args)
		{
			MethodInfo m = Find(b.GetType(), name);
			if (m == null || m.GetParameters().Length != args.Length) return;
			object result = Invoke(b, m, args);
			IEnumerator routine = result as IEnumerator;
			if (routine != null) Coroutines.Start(b, routine, null);
		}

		internal static IEnumerator InvokeEnumerator(MonoBehaviour b, string name, object value)
		{
			MethodInfo m = Find(b.GetType(), name);
			if (m == null)
			{
				Debug.LogError("Coroutine '" + name + "' couldn't be started!");
				return null;
			}
			object[] args = m.GetParameters().Length == 0 ? new object[0] : new object[] { value };
			return Invoke(b, m, args) as IEnumerator;
		}

		static bool SendTo(GameObject go, string name, object value, bool hasValue)
		{
			bool received = false;
			foreach (Component c in go.m_components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b == null || b.m_destroyed) continue;
				if (Call(b, name, value, hasValue)) received = true;
			}
			return received;
		}

		static void Require(bool received, GameObject go, string name, SendMessageOptions options)
		{
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver! (" + go.name + ")");
		}

		internal static void Send(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
		{
			if (go == null || !go.activeInHierarchy) return;
			Require(SendTo(go, name, value, hasValue), go, name, options);
		}

		internal static void SendUpwards(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
		{
			if (go == null || !go.activeInHierarchy) return;
			bool received = false;
			for (Transform t = go.transform; t != null; t = t.m_parent)
				if (SendTo(t.m_gameObject, name, value, hasValue)) received = true;
			Require(received, go, name, options);
		}

		internal static void Broadcast(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
		{
			if (go == null || !go.activeInHierarchy) return;
			Require(BroadcastTo(go, name, value, hasValue), go, name, options);
		}

		static bool BroadcastTo(GameObject go, string name, object value, bool hasValue)
		{
			bool received = SendTo(go, name, value, hasValue);
			foreach (Transform child in go.transform.m_children.ToArray())
				if (child.m_gameObject.m_activeSelf && BroadcastTo(child.m_gameObject, name, value, hasValue)) received = true;
			return received;
		}
	}
}
