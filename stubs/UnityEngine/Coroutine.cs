// Stand-in for UnityEngine.Coroutine (Unity engine) and the coroutine scheduler behind
// MonoBehaviour.StartCoroutine. A coroutine runs to its first yield at once, then resumes in the frame loop
// after Update: null / unknown values -> next frame; WaitForSeconds -> scaled Time.time; WaitForSecondsRealtime ->
// Time.realtimeSinceStartup; WaitForEndOfFrame -> after LateUpdate; a nested IEnumerator runs to its end first;
// a Coroutine -> when that one ends; an IEngineYield (AsyncOperation, WWW) -> when keepWaiting turns false.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Something a coroutine can wait on (AsyncOperation, WWW): it resumes once keepWaiting is false.</summary>
	internal interface IEngineYield
	{
		bool keepWaiting { get; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Root;
		internal string m_MethodName;
		internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal bool m_Done;
		internal object m_Wait;        // what the top enumerator yielded last
		internal int m_WaitFrame;      // Time.frameCount when it yielded
		internal float m_ResumeAt;
		internal bool m_WaitInEnd;     // yielded during the end-of-frame phase (a WaitForEndOfFrame then waits a frame)

		internal Coroutine() { }
	}

	internal static class CoroutineRunner
	{
		static readonly List<Coroutine> s_Running = new List<Coroutine>();
		static bool s_InEndOfFrame;

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (owner.m_Destroyed || owner.m_GameObject is null || !owner.m_GameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { m_Owner = owner, m_Root = routine, m_MethodName = methodName };
			co.m_Stack.Push(routine);
			s_Running.Add(co);
			Advance(co);
			return co;
		}

		// Runs the coroutine until its next wait (or its end).
		static void Advance(Coroutine co)
		{
			while (!co.m_Done)
			{
				IEnumerator top = co.m_Stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					Finish(co);
					return;
				}
				if (co.m_Done) return;   // stopped from inside
				if (!moved)
				{
					co.m_Stack.Pop();
					if (co.m_Stack.Count == 0) { Finish(co); return; }
					continue;   // the parent resumes at once
				}
				object y = top.Current;
				if (y is IEnumerator nested && !(y is IEngineYield))
				{
					co.m_Stack.Push(nested);
					continue;
				}
				co.m_Wait = y;
				co.m_WaitFrame = Time.frameCount;
				co.m_WaitInEnd = s_InEndOfFrame;
				if (y is WaitForSeconds ws) co.m_ResumeAt = Time.time + ws.m_Seconds;
				else if (y is WaitForSecondsRealtime wr) co.m_ResumeAt = Time.realtimeSinceStartup + wr.waitTime;
				return;
			}
		}

		static void Finish(Coroutine co)
		{
			co.m_Done = true;
			co.m_Stack.Clear();
			co.m_Wait = null;
		}

		static bool Ready(Coroutine co, bool endOfFrame)
		{
			object w = co.m_Wait;
			if (w is WaitForEndOfFrame)
				return endOfFrame && (co.m_WaitFrame < Time.frameCount || !co.m_WaitInEnd);
			if (endOfFrame) return false;
			if (w is Coroutine other) return other.m_Done;
			if (w is IEngineYield ey) return !ey.keepWaiting;
			if (co.m_WaitFrame >= Time.frameCount) return false;
			if (w is WaitForSeconds) return Time.time >= co.m_ResumeAt;
			if (w is WaitForSecondsRealtime) return Time.realtimeSinceStartup >= co.m_ResumeAt;
			return true;   // null, WaitForFixedUpdate and anything else: next frame
		}

		/// <summary>Resumes every coroutine whose wait is over (endOfFrame: the phase after LateUpdate).</summary>
		internal static void Step(bool endOfFrame)
		{
			s_InEndOfFrame = endOfFrame;
			try
			{
				// Loop so that a coroutine waiting on one that ends in this pass resumes in the same frame.
				for (int pass = 0; pass < 16; pass++)
				{
					bool progressed = false;
					foreach (Coroutine co in s_Running.ToArray())
					{
						if (co.m_Done) continue;
						MonoBehaviour owner = co.m_Owner;
						if (owner.m_Destroyed || owner.m_GameObject is null || !owner.m_GameObject.activeInHierarchy)
						{
							Finish(co);
							continue;
						}
						if (!Ready(co, endOfFrame)) continue;
						Advance(co);
						progressed = true;
					}
					s_Running.RemoveAll(c => c.m_Done);
					if (!progressed) break;
				}
			}
			finally
			{
				s_InEndOfFrame = false;
			}
		}

		internal static void Stop(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) return;
			foreach (Coroutine co in s_Running)
				if (ReferenceEquals(co.m_Owner, owner) && ReferenceEquals(co.m_Root, routine)) Finish(co);
		}

		internal static void Stop(MonoBehaviour owner, Coroutine routine)
		{
			if (routine == null) return;
			if (ReferenceEquals(routine.m_Owner, owner)) Finish(routine);
		}

		internal static void Stop(MonoBehaviour owner, string methodName)
		{
			foreach (Coroutine co in s_Running)
				if (ReferenceEquals(co.m_Owner, owner) && co.m_MethodName == methodName) Finish(co);
		}

		internal static void StopAll(MonoBehaviour owner)
		{
			foreach (Coroutine co in s_Running)
				if (ReferenceEquals(co.m_Owner, owner)) Finish(co);
		}

		internal static void Reset()
		{
			foreach (Coroutine co in s_Running) Finish(co);
			s_Running.Clear();
		}
	}
}
