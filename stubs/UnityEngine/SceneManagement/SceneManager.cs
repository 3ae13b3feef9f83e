// Stand-in for UnityEngine.SceneManagement.SceneManager (Unity engine). Engine scenes are not written: loading a
// scene makes one active root object named after the scene carrying the scene's root script (the type comes
// from EngineHost.SceneRootResolver). Single loads destroy every root object not kept by DontDestroyOnLoad;
// loads and async unloads complete on the next frame.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		internal static readonly SceneData DontDestroyOnLoadScene = new SceneData("DontDestroyOnLoad") { isLoaded = true };

		sealed class Pending
		{
			internal AsyncOperation op;
			internal string name;
			internal LoadSceneMode mode;
			internal bool unload;
		}

		static SceneData s_Active;
		static readonly List<SceneData> s_Loaded = new List<SceneData>();
		static readonly List<Pending> s_Pending = new List<Pending>();

		internal static SceneData ActiveSceneData
		{
			get
			{
				if (s_Active == null)
				{
					s_Active = new SceneData("Untitled") { isLoaded = true };
					s_Loaded.Add(s_Active);
				}
				return s_Active;
			}
		}

		public static int sceneCount { get { return s_Loaded.Count; } }

		public static Scene GetSceneAt(int index) { return new Scene(s_Loaded[index]); }

		public static Scene GetActiveScene() { return new Scene(ActiveSceneData); }

		public static Scene GetSceneByName(string name)
		{
			foreach (SceneData s in s_Loaded)
				if (s.name == name) return new Scene(s);
			return new Scene(null);
		}

		public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
		/// <summary>
		/// Any name is accepted and queued, so an unknown scene still loads as an empty root
		/// object, unlike Unity, which logs an error and returns null for a scene that is not in
		/// the build.
		/// </summary>
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
		{
			Pending p = new Pending { op = new AsyncOperation(), name = sceneName, mode = mode };
			s_Pending.Add(p);
			return p.op;
		}

		[Obsolete("Use SceneManager.UnloadSceneAsync. This function is not safe to use during triggers and under other circumstances. See Scripting reference for more details.")]
		public static bool UnloadScene(string sceneName)
		{
			SceneData s = Find(sceneName);
			if (s == null) return false;
			UnloadNow(s);
			return true;
		}

		public static AsyncOperation UnloadSceneAsync(string sceneName)
		{
			// The only loaded scene can be unloaded here, after which the active scene falls back
			// to a new "Untitled" one, unlike Unity, which does not unload the last loaded scene.
			if (Find(sceneName) == null) return null;
			Pending p = new Pending { op = new AsyncOperation(), name = sceneName, unload = true };
			s_Pending.Add(p);
			return p.op;
		}

		static SceneData Find(string name)
		{
			foreach (SceneData s in s_Loaded)
				if (s.name == name) return s;
			return null;
		}

		/// <summary>Completes the queued loads/unloads in order (called at the start of a frame).</summary>
		internal static void ProcessPending()
		{
			while (s_Pending.Count > 0)
			{
				Pending p = s_Pending[0];
				if (p.unload)
				{
					s_Pending.RemoveAt(0);
					SceneData s = Find(p.name);
					if (s != null) UnloadNow(s);
					p.op.SetDone();
					continue;
				}
				s_Pending.RemoveAt(0);
				LoadNow(p.name, p.mode);
				p.op.SetDone();
			}
		}

		internal static void LoadNow(string name, LoadSceneMode mode)
		{
			if (mode == LoadSceneMode.Single)
			{
				foreach (GameObject root in Engine.RootObjects())
					if (root.m_Scene != DontDestroyOnLoadScene) Engine.DestroyNow(root);
				foreach (SceneData old in s_Loaded) old.isLoaded = false;
				s_Loaded.Clear();
				s_Active = null;
			}
			SceneData sd = new SceneData(name) { isLoaded = true };
			s_Loaded.Add(sd);
			if (s_Active == null || !s_Active.isLoaded) s_Active = sd;

			GameObject go = new GameObject(name, true);
			go.m_Scene = sd;
			Func<string, Type> resolver = EngineHost.SceneRootResolver;
			Type rootType = resolver == null ? null : resolver(name);
			if (rootType == null)
				Console.Error.WriteLine("[engine] scene '" + name + "' has no root class; an empty root object stands in");
			else
				go.AddComponent(rootType);
		}

		static void UnloadNow(SceneData s)
		{
			foreach (GameObject root in Engine.RootObjects())
				if (root.m_Scene == s) Engine.DestroyNow(root);
			s.isLoaded = false;
			s_Loaded.Remove(s);
			if (s_Active == s) s_Active = s_Loaded.Count > 0 ? s_Loaded[0] : null;
		}

		internal static void Reset()
		{
			s_Pending.Clear();
			foreach (SceneData s in s_Loaded) s.isLoaded = false;
			s_Loaded.Clear();
			s_Active = null;
		}
	}
}
