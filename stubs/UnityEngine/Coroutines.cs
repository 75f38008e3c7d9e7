// Stand-in for Unity's coroutine scheduler and Invoke timers, driven by the host's frame loop.
// A coroutine runs at once to its first yield, then resumes when what it yielded is done; it ends
// with its owner or when the owner's GameObject is deactivated. An Invoke fires on an inactive
// GameObject too (unlike a coroutine) and ends only with its owner.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Start steps a routine once and adds it to the shared running list unless it has already
	/// finished. Engine.Frame calls Run for the fixed, update and end-of-frame phases, and Run
	/// resumes each coroutine whose yielded value Ready accepts for that phase; a bare yield or
	/// null waits until a later frame. Stop and StopAll only flag coroutines, and Run drops them on
	/// its next pass. Invoke timers are checked once per frame, after the update phase.
	/// </summary>
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_owner;
		internal IEnumerator m_routine;
		internal string m_name;
		internal bool m_done;
		internal bool m_stopped;
		internal object m_wait;
		internal int m_frame;
		internal float m_until;
	}

	internal static class Coroutines
	{
		internal enum Phase { Fixed, Update, EndOfFrame }

		sealed class Timer
		{
			public MonoBehaviour owner;
			public string name;
			public float at;
			public float repeat;
		}

		static List<Coroutine> s_running = new List<Coroutine>();
		static List<Timer> s_timers = new List<Timer>();

		internal static void Clear()
		{
			s_running = new List<Coroutine>();
			s_timers = new List<Timer>();
		}

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string name)
		{
			Coroutine c = new Coroutine();
			c.m_owner = owner;
			c.m_routine = routine;
			if (owner == null || !owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object is inactive!");
				c.m_done = true;
				return c;
			}
			Step(c);
			c.m_name = name;
			if (!c.m_done) s_running.Add(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			bool more;
			try
			{
				more = c.m_routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				more = false;
			}
			if (!more || c.m_stopped || !c.m_owner)
			{
				c.m_done = true;
				return;
			}
			c.m_wait = c.m_routine.Current;
			c.m_frame = Time.frameCount;
			WaitForSeconds w = c.m_wait as WaitForSeconds;
			if (w != null) c.m_until = Time.time + w.m_Seconds;
		}

		static bool Ready(Coroutine c, Phase phase)
		{
			object w = c.m_wait;
			if (w is WaitForEndOfFrame) return phase == Phase.EndOfFrame;
			if (w is WaitForFixedUpdate) return phase == Phase.Fixed;
			if (phase != Phase.Update) return false;
			if (w is WaitForSeconds) return Time.frameCount > c.m_frame && Time.time >= c.m_until - 1e-5f;
			if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
			if (w is Coroutine) return ((Coroutine)w).m_done;
			return Time.frameCount > c.m_frame;
		}

		internal static void Run(Phase phase)
		{
			foreach (Coroutine c in s_running.ToArray())
			{
				if (c.m_done) continue;
				if (c.m_stopped || !c.m_owner || !c.m_owner.gameObject.activeInHierarchy)
				{
					c.m_done = true;
					continue;
				}
				if (Ready(c, phase)) Step(c);
			}
			s_running.RemoveAll(c => c.m_done);
			if (phase == Phase.Update) RunTimers();
		}

		internal static void Stop(MonoBehaviour owner, string name)
		{
			foreach (Coroutine c in s_running)
				if (c.m_owner == (object)owner && c.m_name == name) c.m_stopped = true;
		}

		internal static void StopAll(MonoBehaviour owner)
		{
			foreach (Coroutine c in s_running)
				if (c.m_owner == (object)owner) c.m_stopped = true;
		}

		internal static void StopAll(GameObject go)
		{
			foreach (Coroutine c in s_running)
				if (ReferenceEquals(c.m_owner.m_gameObject, go)) c.m_stopped = true;
		}

		internal static void Invoke(MonoBehaviour owner, string name, float time, float repeat)
		{
			Timer t = new Timer();
			t.owner = owner;
			t.name = name;
			t.at = Time.time + time;
			t.repeat = repeat;
			s_timers.Add(t);
		}

		internal static void CancelInvoke(MonoBehaviour owner, string name)
		{
			s_timers.RemoveAll(t => t.owner == (object)owner && (name == null || t.name == name));
		}

		internal static bool IsInvoking(MonoBehaviour owner, string name)
		{
			return s_timers.Exists(t => t.owner == (object)owner && t.name == name);
		}

		static void RunTimers()
		{
			foreach (Timer t in s_timers.ToArray())
			{
				if (!t.owner)
				{
					s_timers.Remove(t);
					continue;
				}
				if (Time.time < t.at - 1e-5f || !s_timers.Contains(t)) continue;
				if (t.repeat > 0f) t.at += t.repeat;
				else s_timers.Remove(t);
				Messages.Call(t.owner, t.name, null, false);
			}
		}
	}
}
