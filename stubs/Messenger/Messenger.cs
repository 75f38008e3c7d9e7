// Stand-in for the community messenger script the game uses (Messenger, Messenger<T>,
// Messenger<T,U>, MessengerMode): named events with zero, one or two arguments kept in one static
// table that survives scene loads. Listeners run in the order they were added. Adding or removing
// with another signature than the listeners' fails; a broadcast with another signature reaches
// nobody (the vehicles' "Audio" in the race, whose "Audio" listener takes the race's own), which
// fails, as broadcasting with no listener does, unless the mode is DONT_REQUIRE_LISTENER.
using System;
using System.Collections.Generic;

public delegate void Callback();
public delegate void Callback<T>(T arg1);
public delegate void Callback<T, U>(T arg1, U arg2);

public enum MessengerMode
{
	DONT_REQUIRE_LISTENER,
	REQUIRE_LISTENER,
}

public class BroadcastException : Exception
{
	public BroadcastException(string msg) : base(msg) { }
}

public class ListenerException : Exception
{
	public ListenerException(string msg) : base(msg) { }
}

internal static class MessengerTable
{
	static readonly Dictionary<string, Delegate> s_listeners = new Dictionary<string, Delegate>();

	static MessengerTable()
	{
		UnityEngine.Engine.onReset += s_listeners.Clear;
	}

	static void CheckSignature(string eventType, Delegate current, Type wanted)
	{
		if (current != null && current.GetType() != wanted)
			throw new ListenerException("Event " + eventType + " has listeners of type " + current.GetType().Name + ", not " + wanted.Name);
	}

	public static void Add(string eventType, Delegate handler)
	{
		Delegate current;
		s_listeners.TryGetValue(eventType, out current);
		CheckSignature(eventType, current, handler.GetType());
		s_listeners[eventType] = Delegate.Combine(current, handler);
	}

	public static void Remove(string eventType, Delegate handler)
	{
		Delegate current;
		if (!s_listeners.TryGetValue(eventType, out current))
			throw new ListenerException("Removing a listener of " + eventType + ", which has none");
		CheckSignature(eventType, current, handler.GetType());
		current = Delegate.Remove(current, handler);
		if (current == null) s_listeners.Remove(eventType);
		else s_listeners[eventType] = current;
	}

	public static T Get<T>(string eventType, MessengerMode mode) where T : class
	{
		Delegate current;
		s_listeners.TryGetValue(eventType, out current);
		T callback = current as T;
		if (callback == null && mode == MessengerMode.REQUIRE_LISTENER) throw new BroadcastException("Broadcasting " + eventType + " but nobody listens with that signature");
		return callback;
	}
}

public static class Messenger
{
	public static void AddListener(string eventType, Callback handler) { MessengerTable.Add(eventType, handler); }
	public static void RemoveListener(string eventType, Callback handler) { MessengerTable.Remove(eventType, handler); }
	public static void Broadcast(string eventType) { Broadcast(eventType, MessengerMode.REQUIRE_LISTENER); }

	public static void Broadcast(string eventType, MessengerMode mode)
	{
		Callback callback = MessengerTable.Get<Callback>(eventType, mode);
		if (callback != null) callback();
	}
}

public static class Messenger<T>
{
	public static void AddListener(string eventType, Callback<T> handler) { MessengerTable.Add(eventType, handler); }
	public static void RemoveListener(string eventType, Callback<T> handler) { MessengerTable.Remove(eventType, handler); }
	public static void Broadcast(string eventType, T arg1) { Broadcast(eventType, arg1, MessengerMode.REQUIRE_LISTENER); }

	public static void Broadcast(string eventType, T arg1, MessengerMode mode)
	{
		Callback<T> callback = MessengerTable.Get<Callback<T>>(eventType, mode);
		if (callback != null) callback(arg1);
	}
}

public static class Messenger<T, U>
{
	public static void AddListener(string eventType, Callback<T, U> handler) { MessengerTable.Add(eventType, handler); }
	public static void RemoveListener(string eventType, Callback<T, U> handler) { MessengerTable.Remove(eventType, handler); }
	public static void Broadcast(string eventType, T arg1, U arg2) { Broadcast(eventType, arg1, arg2, MessengerMode.REQUIRE_LISTENER); }

	public static void Broadcast(string eventType, T arg1, U arg2, MessengerMode mode)
	{
		Callback<T, U> callback = MessengerTable.Get<Callback<T, U>>(eventType, mode);
		if (callback != null) callback(arg1, arg2);
	}
}
