// Stand-in for the Unity player loop (the host): EngineHost is the API the player program and the tests
// drive (load the first scene, run frames); Engine keeps the live objects and runs one frame: Start, FixedUpdate,
// posted plug-in answers, Update, Invoke, coroutines, LateUpdate, end-of-frame coroutines, then pending Destroy calls.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class EngineHost
	{
		/// <summary>Scene name -> root MonoBehaviour type (null: the scene gets an empty root object).</summary>
		public static Func<string, Type> SceneRootResolver { get; set; }

		/// <summary>
		/// What a blank prefab carries: (prefab name, requested type) -> the concrete script class that a lookup of the
		/// requested type on that placeholder adds (null: the requested type itself). The player fills it from the game.
		/// </summary>
		public static Func<string, Type, Type> PlaceholderComponentResolver { get; set; }

		/// <summary>
		/// Serialized fields whose prefab content is known: (declaring class, field name) -> how many blank entries a
		/// list holds, or 0 for a single object that the prefab leaves empty (null: not known, the field gets a blank
		/// as usual). The player fills it from its table.
		/// </summary>
		public static Func<Type, string, int?> PlaceholderListCountResolver { get; set; }

		/// <summary>
		/// The events of the clips that the game plays and waits for: state (clip) name -> the method and argument that
		/// the clip's event calls (null: the clip has none). The player fills it from its table.
		/// </summary>
		public static Func<string, (string method, object argument)?> AnimationEventResolver { get; set; }

		/// <summary>Whether the object is the root of a copy made by Instantiate (as a prefab's instance is).</summary>
		public static bool IsInstantiated(GameObject go) { return go.m_Instantiated; }

		/// <summary>Set by Application.Quit.</summary>
		public static bool QuitRequested { get; set; }

		/// <summary>The data folder (Resources.Load reads from it).</summary>
		public static string DataPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

		/// <summary>Seconds each frame advances Time by.</summary>
		public static float FrameDeltaTime { get; set; } = 1f / 30f;

		/// <summary>Loads a scene at once (Single mode): its root object gets Awake/OnEnable now, Start on the first frame.</summary>
		public static void LoadFirstScene(string name) { SceneManager.LoadNow(name, LoadSceneMode.Single); }

		/// <summary>Runs one frame.</summary>
		public static void Frame() { Engine.Frame(); }

		/// <summary>Runs frames until the condition holds (checked before each frame) or maxFrames ran; true if it held.</summary>
		public static bool RunUntil(Func<bool> condition, int maxFrames)
		{
			for (int i = 0; i < maxFrames; i++)
			{
				if (condition()) return true;
				Frame();
			}
			return condition();
		}

		/// <summary>Runs the action on the next frame, before Update: how a native plug-in's answer reaches the game.</summary>
		public static void Post(Action action) { Engine.Post(action); }

		/// <summary>Destroys every object and clears the engine's state, for a fresh boot.</summary>
		public static void Reset() { Engine.Reset(); }
	}

	internal static class Engine
	{
		sealed class InvokeEntry
		{
			internal MonoBehaviour target;
			internal string method;
			internal float time;
			internal bool cancelled;
		}

		sealed class DestroyEntry
		{
			internal Object obj;
			internal float time;
		}

		static readonly List<GameObject> s_Objects = new List<GameObject>();
		static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		static readonly List<MonoBehaviour> s_PendingStart = new List<MonoBehaviour>();
		static readonly List<DestroyEntry> s_PendingDestroy = new List<DestroyEntry>();
		static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
		static readonly List<Action> s_Posted = new List<Action>();
		static bool s_QuitSent;

		internal static void Register(GameObject go) { s_Objects.Add(go); }

		internal static void RegisterComponent(Component c)
		{
			if (c is MonoBehaviour mb) s_Behaviours.Add(mb);
		}

		internal static List<GameObject> AllGameObjects()
		{
			List<GameObject> list = new List<GameObject>(s_Objects.Count);
			foreach (GameObject go in s_Objects)
				if (!go.m_Destroyed) list.Add(go);
			return list;
		}

		internal static List<GameObject> RootObjects()
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in s_Objects)
				if (!go.m_Destroyed && go.m_Transform.m_Parent is null) list.Add(go);
			return list;
		}

		// ---- lifecycle ----
		internal static void RunCreatedLifecycle(Component c)
		{
			if (c.m_Destroyed || c.m_GameObject is null || !c.m_GameObject.activeInHierarchy) return;
			c.EngineAwake();
			if (!c.m_Destroyed && c.m_GameObject.activeInHierarchy) c.EngineEnable();
		}

		internal static void QueueStart(MonoBehaviour mb) { s_PendingStart.Add(mb); }

		internal static void ActivateTree(GameObject go)
		{
			if (go.m_Destroyed || !go.m_ActiveSelf) return;
			foreach (Component c in go.m_Components.ToArray())
			{
				if (!go.activeInHierarchy) return;
				RunCreatedLifecycle(c);
			}
			foreach (Transform child in go.m_Transform.m_Children.ToArray())
				ActivateTree(child.m_GameObject);
		}

		// Called after go (or an ancestor) became inactive: OnDisable for what was running, coroutines stop.
		internal static void DeactivateTree(GameObject go)
		{
			if (go.m_Destroyed) return;
			foreach (Component c in go.m_Components.ToArray())
			{
				c.EngineDisable();
				if (c is MonoBehaviour mb) CoroutineRunner.StopAll(mb);
			}
			foreach (Transform child in go.m_Transform.m_Children.ToArray())
				if (child.m_GameObject.m_ActiveSelf) DeactivateTree(child.m_GameObject);
		}

		// ---- destruction ----
		internal static void ScheduleDestroy(Object obj, float delay)
		{
			s_PendingDestroy.Add(new DestroyEntry { obj = obj, time = Time.time + (delay > 0f ? delay : 0f) });
		}

		internal static void DestroyNow(Object obj)
		{
			if (!Object.IsAlive(obj)) return;
			if (obj is GameObject go) DestroyGameObject(go, true);
			else if (obj is Transform)
				Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
			else if (obj is Component c)
			{
				c.EngineDestroy();
				c.m_Destroyed = true;
				if (!(c.m_GameObject is null)) c.m_GameObject.m_Components.Remove(c);
			}
			else obj.OnObjectDestroyed();
		}

		static void DestroyGameObject(GameObject go, bool detach)
		{
			if (go.m_Destroyed) return;
			foreach (Component c in go.m_Components.ToArray())
				if (!(c is Transform)) { c.EngineDestroy(); c.m_Destroyed = true; }
			foreach (Transform child in go.m_Transform.m_Children.ToArray())
				DestroyGameObject(child.m_GameObject, false);
			go.m_Transform.m_Destroyed = true;
			go.m_Destroyed = true;
			if (detach && !(go.m_Transform.m_Parent is null))
			{
				go.m_Transform.m_Parent.m_Children.Remove(go.m_Transform);
				go.m_Transform.m_Parent = null;
			}
		}

		static void ProcessDestroys()
		{
			if (s_PendingDestroy.Count == 0) return;
			DestroyEntry[] due = s_PendingDestroy.FindAll(e => e.time <= Time.time).ToArray();
			s_PendingDestroy.RemoveAll(e => e.time <= Time.time);
			foreach (DestroyEntry e in due) DestroyNow(e.obj);
		}

		// ---- Invoke ----
		internal static void AddInvoke(MonoBehaviour target, string method, float delay)
		{
			s_Invokes.Add(new InvokeEntry { target = target, method = method, time = Time.time + delay });
		}

		internal static void CancelInvokes(MonoBehaviour target)
		{
			foreach (InvokeEntry e in s_Invokes)
				if (ReferenceEquals(e.target, target)) e.cancelled = true;
			s_Invokes.RemoveAll(e => e.cancelled);
		}

		static void RunInvokes()
		{
			foreach (InvokeEntry e in s_Invokes.ToArray())
			{
				if (e.cancelled) continue;
				if (e.target.m_Destroyed) { e.cancelled = true; continue; }
				if (Time.time < e.time) continue;
				e.cancelled = true;
				Messages.Call(e.target, e.method);
			}
			s_Invokes.RemoveAll(e => e.cancelled);
		}

		internal static void Post(Action action) { s_Posted.Add(action); }

		static void RunPosted()
		{
			Action[] due = s_Posted.ToArray();
			s_Posted.Clear();
			foreach (Action a in due) a();
		}

		// ---- the frame ----
		static void RunStarts()
		{
			for (int guard = 0; guard < 100 && s_PendingStart.Count > 0; guard++)
			{
				MonoBehaviour[] batch = s_PendingStart.ToArray();
				s_PendingStart.Clear();
				foreach (MonoBehaviour mb in batch)
					if (!mb.m_Started && mb.m_Running && !mb.m_Destroyed) mb.EngineStart();
			}
		}

		static void SendToRunning(MonoBehaviour[] list, string message)
		{
			foreach (MonoBehaviour mb in list)
				if (mb.m_Running && mb.m_Started && !mb.m_Destroyed) Messages.Send(mb, message);
		}

		internal static void Frame()
		{
			Time.Advance(EngineHost.FrameDeltaTime);
			SceneManager.ProcessPending();
			RunStarts();
			MonoBehaviour[] list = s_Behaviours.ToArray();
			SendToRunning(list, "FixedUpdate");
			RunPosted();
			SendToRunning(list, "Update");
			RunInvokes();
			CoroutineRunner.Step(false);
			SendToRunning(s_Behaviours.ToArray(), "LateUpdate");
			CoroutineRunner.Step(true);
			ProcessDestroys();
			if (EngineHost.QuitRequested && !s_QuitSent)
			{
				s_QuitSent = true;
				foreach (MonoBehaviour mb in s_Behaviours.ToArray())
					if (!mb.m_Destroyed) Messages.Send(mb, "OnApplicationQuit");
			}
			s_Objects.RemoveAll(go => go.m_Destroyed);
			s_Behaviours.RemoveAll(mb => mb.m_Destroyed);
		}

		internal static void Reset()
		{
			foreach (GameObject root in RootObjects()) DestroyNow(root);
			foreach (GameObject go in s_Objects.ToArray()) DestroyNow(go);
			s_Objects.Clear();
			s_Behaviours.Clear();
			s_PendingStart.Clear();
			s_PendingDestroy.Clear();
			s_Invokes.Clear();
			s_Posted.Clear();
			s_QuitSent = false;
			CoroutineRunner.Reset();
			SceneManager.Reset();
			Time.Reset();
			EngineHost.QuitRequested = false;
			EngineStateReset.ResetLeafStatics();
		}
	}
}
