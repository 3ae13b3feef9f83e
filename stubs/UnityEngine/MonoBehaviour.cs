// Stand-in for UnityEngine.MonoBehaviour (Unity engine): the base of scripts. The engine sends Unity's
// messages (Awake, OnEnable, Start, Update, LateUpdate, FixedUpdate, OnDisable, OnDestroy, ...) by name,
// found by reflection at any access level; coroutines and Invoke run in the frame loop (EngineHost.Frame).
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken;
		internal bool m_Running;     // OnEnable sent and OnDisable not (yet)
		internal bool m_Started;

		public static void print(object message) { Debug.Log(message); }

		// ---- lifecycle (called by the engine) ----
		internal override void EngineAwake()
		{
			if (m_Awoken || m_Destroyed) return;
			m_Awoken = true;
			Messages.Send(this, "Awake");
		}

		internal override void EngineEnable()
		{
			if (m_Running || m_Destroyed || !m_Awoken || !m_Enabled) return;
			if (m_GameObject is null || !m_GameObject.activeInHierarchy) return;
			m_Running = true;
			Messages.Send(this, "OnEnable");
			if (!m_Started) Engine.QueueStart(this);
		}

		internal override void EngineDisable()
		{
			if (!m_Running) return;
			m_Running = false;
			Messages.Send(this, "OnDisable");
		}

		internal override void EngineDestroy()
		{
			if (m_Destroyed) return;
			EngineDisable();
			CoroutineRunner.StopAll(this);
			Engine.CancelInvokes(this);
			if (m_Awoken) Messages.Send(this, "OnDestroy");
			m_Destroyed = true;
		}

		internal void EngineStart()
		{
			if (m_Started || m_Destroyed) return;
			m_Started = true;
			object r = Messages.Send(this, "Start");
			if (r is IEnumerator e) StartCoroutine(e);
		}

		// ---- coroutines ----
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			return CoroutineRunner.Start(this, routine, null);
		}

		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Messages.Find(GetType(), methodName, value != null ? 1 : 0) ?? Messages.Find(GetType(), methodName, -1);
			if (m == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			object[] args = m.GetParameters().Length == 1 ? new object[] { value } : null;
			IEnumerator e = m.Invoke(this, args) as IEnumerator;
			if (e == null) return null;
			return CoroutineRunner.Start(this, e, methodName);
		}

		public void StopCoroutine(IEnumerator routine) { CoroutineRunner.Stop(this, routine); }
		public void StopCoroutine(Coroutine routine) { CoroutineRunner.Stop(this, routine); }
		public void StopCoroutine(string methodName) { CoroutineRunner.Stop(this, methodName); }
		public void StopAllCoroutines() { CoroutineRunner.StopAll(this); }

		// ---- Invoke ----
		public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time); }
	}
}
