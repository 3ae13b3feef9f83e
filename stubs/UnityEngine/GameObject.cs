// Stand-in for UnityEngine.GameObject (Unity engine): an object in the scene hierarchy holding components,
// with activation, component lookup, messages by name and Find. Objects made as "placeholders" (scene roots,
// filled fields, prefabs loaded from data; see Placeholders.cs) create what is looked up on them.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal Transform m_Transform;
		internal bool m_ActiveSelf = true;
		internal bool m_IsPlaceholder;
		internal bool m_Instantiated;
		internal object m_FilledOwner;         // a blank made for a field: the field's owner and the field
		internal FieldInfo m_FilledField;
		internal SceneManagement.SceneData m_Scene;   // meaningful on root objects
		string m_Tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, null) { }

		public GameObject(string name, params Type[] components)
		{
			Init(name, false);
			if (components != null)
				foreach (Type t in components) AddComponent(t);
		}

		internal GameObject(string name, bool placeholder)
		{
			Init(name, placeholder);
		}

		void Init(string name, bool placeholder)
		{
			this.name = name ?? "";
			m_IsPlaceholder = placeholder;
			m_Scene = SceneManagement.SceneManager.ActiveSceneData;
			m_Transform = new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			Engine.Register(this);
		}

		/// <summary>Factory for blank placeholder objects (used by Resources/AssetBundle loads for prefabs).</summary>
		internal static GameObject CreatePlaceholder(string name)
		{
			return new GameObject(name, true);
		}

		static GameObject s_Assets;

		/// <summary>
		/// A blank prefab (Resources/AssetBundle loads): an asset, kept out of the scenes as Unity keeps prefabs, under an
		/// inactive holder, so it is not found, woken or updated; its copies made by Instantiate are ordinary placeholders.
		/// </summary>
		internal static GameObject CreatePrefab(string name)
		{
			if (s_Assets == null)
			{
				s_Assets = new GameObject("[prefabs]");
				s_Assets.SetActive(false);
				Object.DontDestroyOnLoad(s_Assets);
			}
			GameObject go = CreatePlaceholder(name);
			go.m_Transform.SetParent(s_Assets.m_Transform, false);
			return go;
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return m_Transform; } }

		/// <summary>
		/// Any int is kept here, whereas Unity accepts only layers 0 to 31 and reports an error for
		/// others.
		/// </summary>
		public int layer { get; set; }

		public string tag
		{
			get { return m_Tag; }
			// Any string is accepted here, whereas Unity throws a UnityException for a tag that is
			// not defined in the project.
			set { m_Tag = value ?? "Untagged"; }
		}

		/// <summary>
		/// An undefined tag just gives false here, whereas Unity also logs an error for it.
		/// </summary>
		public bool CompareTag(string tag) { return m_Tag == tag; }

		public SceneManagement.Scene scene
		{
			get
			{
				Transform root = m_Transform.root;
				return new SceneManagement.Scene(root.gameObject.m_Scene);
			}
		}

		// ---- activation ----
		public bool activeSelf { get { return m_ActiveSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				if (m_Destroyed) return false;
				for (Transform t = m_Transform; !(t is null); t = t.m_Parent)
					if (!t.m_GameObject.m_ActiveSelf) return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (m_Destroyed || m_ActiveSelf == value) return;
			bool wasActive = activeInHierarchy;
			m_ActiveSelf = value;
			bool nowActive = activeInHierarchy;
			if (wasActive == nowActive) return;
			if (nowActive) Engine.ActivateTree(this); else Engine.DeactivateTree(this);
		}

		// ---- components ----
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type componentType)
		{
			Component c = AddComponentNoLifecycle(componentType);
			if (c is null) return null;
			Placeholders.Fill(c);
			Engine.RunCreatedLifecycle(c);
			return c;
		}

		internal Component AddComponentNoLifecycle(Type componentType)
		{
			if (m_Destroyed) return null;
			if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract || componentType.IsInterface)
			{
				Debug.LogError("AddComponent: '" + componentType + "' is not a concrete Component type");
				return null;
			}
			if (componentType == typeof(Transform)) return m_Transform;
			// This method does not look at DisallowMultipleComponent or RequireComponent, which
			// Unity's AddComponent honours.
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.m_GameObject = this;
			m_Components.Add(c);
			Engine.RegisterComponent(c);
			return c;
		}

		// Unity's GetComponent family matches interfaces and base classes too.
		Component FindOwn(Type type)
		{
			foreach (Component c in m_Components)
				if (IsAlive(c) && type.IsInstanceOfType(c)) return c;
			return null;
		}

		public Component GetComponent(Type type)
		{
			if (type == null) return null;
			Component c = FindOwn(type);
			// Unity returns null when nothing matches, but a placeholder object here gets a
			// component from Placeholders.AddFor instead.
			if (c is null && m_IsPlaceholder && !m_Destroyed) c = Placeholders.AddFor(this, type);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(string type)
		{
			Type t = Messages.FindComponentType(type);
			return t == null ? null : GetComponent(t);
		}

		public bool TryGetComponent<T>(out T component)
		{
			// Unlike GetComponent here, this never calls Placeholders.AddFor, so on a placeholder
			// it can return false where GetComponent would make a component. In Unity both methods
			// find the same component.
			component = (T)(object)FindOwn(typeof(T));
			return component != null;
		}

		public Component[] GetComponents(Type type)
		{
			List<Component> list = new List<Component>();
			foreach (Component c in m_Components)
				if (IsAlive(c) && type.IsInstanceOfType(c)) list.Add(c);
			return list.ToArray();
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in m_Components)
				if (IsAlive(c) && c is T tc) list.Add(tc);
			return list.ToArray();
		}

		public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }

		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			Component found = FindInChildren(this, type, includeInactive);
			if (found is null && m_IsPlaceholder && !m_Destroyed) found = Placeholders.AddFor(this, type);
			return found;
		}

		static Component FindInChildren(GameObject go, Type type, bool includeInactive)
		{
			if (!includeInactive && !go.activeInHierarchy) return null;
			Component c = go.FindOwn(type);
			if (!(c is null)) return c;
			foreach (Transform child in go.m_Transform.m_Children.ToArray())
			{
				c = FindInChildren(child.m_GameObject, type, includeInactive);
				if (!(c is null)) return c;
			}
			return null;
		}

		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T), false); }
		public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			GetComponentsInChildren(includeInactive, list);
			return list.ToArray();
		}

		public void GetComponentsInChildren<T>(bool includeInactive, List<T> result)
		{
			result.Clear();
			CollectInChildren(this, includeInactive, result);
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			List<Component> list = new List<Component>();
			CollectInChildren(this, includeInactive, list);
			return list.FindAll(c => type.IsInstanceOfType(c)).ToArray();
		}

		static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> result)
		{
			if (!includeInactive && !go.activeInHierarchy) return;
			foreach (Component c in go.m_Components)
				if (IsAlive(c) && c is T tc) result.Add(tc);
			foreach (Transform child in go.m_Transform.m_Children.ToArray())
				CollectInChildren(child.m_GameObject, includeInactive, result);
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = m_Transform; !(t is null); t = t.m_Parent)
			{
				if (!t.m_GameObject.activeInHierarchy) continue;
				Component c = t.m_GameObject.FindOwn(typeof(T));
				if (!(c is null)) return (T)(object)c;
			}
			return default(T);
		}

		public T[] GetComponentsInParent<T>() { return GetComponentsInParent<T>(false); }

		public T[] GetComponentsInParent<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			for (Transform t = m_Transform; !(t is null); t = t.m_Parent)
			{
				if (!includeInactive && !t.m_GameObject.activeInHierarchy) continue;
				foreach (Component c in t.m_GameObject.m_Components)
					if (IsAlive(c) && c is T tc) list.Add(tc);
			}
			return list.ToArray();
		}

		// ---- messages ----
		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Messages.SendToObject(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }

		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			bool any = Broadcast(this, methodName, parameter);
			if (!any && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}

		static bool Broadcast(GameObject go, string methodName, object parameter)
		{
			if (!go.activeInHierarchy) return false;
			bool any = Messages.SendToObject(go, methodName, parameter);
			foreach (Transform child in go.m_Transform.m_Children.ToArray())
				any |= Broadcast(child.m_GameObject, methodName, parameter);
			return any;
		}

		// ---- find ----
		public static GameObject Find(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			bool fromRoot = name.StartsWith("/");
			string[] parts = name.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 0) return null;
			foreach (GameObject root in Engine.RootObjects())
			{
				GameObject found = FindIn(root, parts, fromRoot);
				if (!(found is null)) return found;
			}
			return null;
		}

		static GameObject FindIn(GameObject go, string[] parts, bool rootOnly)
		{
			if (!go.activeInHierarchy) return null;
			if (go.name == parts[0])
			{
				GameObject cur = go;
				for (int i = 1; i < parts.Length && !(cur is null); i++)
				{
					GameObject next = null;
					foreach (Transform ch in cur.m_Transform.m_Children)
						if (ch.m_GameObject.name == parts[i] && ch.m_GameObject.activeInHierarchy) { next = ch.m_GameObject; break; }
					cur = next;
				}
				if (!(cur is null)) return cur;
			}
			if (rootOnly) return null;
			foreach (Transform ch in go.m_Transform.m_Children.ToArray())
			{
				GameObject f = FindIn(ch.m_GameObject, parts, false);
				if (!(f is null)) return f;
			}
			return null;
		}
	}
}
