// Stand-in for UnityEngine.Object (Unity engine): the base of engine objects, with Unity's destroyed-object
// equality, Destroy (deferred to the end of the frame) / DestroyImmediate, Instantiate (a copy of the object
// tree), DontDestroyOnLoad and FindObject(s)OfType.
using System;
using System.Collections.Generic;
using System.Threading;

namespace UnityEngine
{
	public class Object
	{
		static int s_NextInstanceID;

		int m_InstanceID = Interlocked.Increment(ref s_NextInstanceID);
		string m_Name = "";
		internal bool m_Destroyed;

		public string name
		{
			get { return GetObjectName(); }
			set { SetObjectName(value); }
		}

		internal virtual string GetObjectName() { return m_Name; }
		internal virtual void SetObjectName(string value) { m_Name = value ?? ""; }

		public override int GetHashCode() { return m_InstanceID; }

		public override bool Equals(object other)
		{
			Object o = other as Object;
			if (o is null && other != null) return false;
			return CompareBaseObjects(this, o);
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		internal static bool IsAlive(Object o) { return !(o is null) && !o.m_Destroyed; }

		static bool CompareBaseObjects(Object lhs, Object rhs)
		{
			bool lhsNull = !IsAlive(lhs);
			bool rhsNull = !IsAlive(rhs);
			if (lhsNull && rhsNull) return true;
			if (lhsNull || rhsNull) return false;
			return ReferenceEquals(lhs, rhs);
		}

		public static implicit operator bool(Object exists) { return IsAlive(exists); }
		public static bool operator ==(Object x, Object y) { return CompareBaseObjects(x, y); }
		public static bool operator !=(Object x, Object y) { return !CompareBaseObjects(x, y); }

		// ---- destruction ----
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (!IsAlive(obj)) return;
			Engine.ScheduleDestroy(obj, t);
		}

		public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
		{
			if (!IsAlive(obj)) return;
			// allowDestroyingAssets is ignored here, so assets are destroyed either way, whereas
			// Unity refuses to destroy an asset unless it is true.
			Engine.DestroyNow(obj);
		}

		[Obsolete("use Object.Destroy instead.")]
		public static void DestroyObject(Object obj) { Destroy(obj, 0f); }
		[Obsolete("use Object.Destroy instead.")]
		public static void DestroyObject(Object obj, float t) { Destroy(obj, t); }

		/// <summary>A copy of a plain object (an asset such as a Material) under a new instance id.</summary>
		internal Object CloneAsset()
		{
			Object copy = (Object)MemberwiseClone();
			copy.m_InstanceID = Interlocked.Increment(ref s_NextInstanceID);
			copy.m_Name = m_Name + "(Clone)";
			return copy;
		}

		// Called when a plain (non-GameObject, non-Component) object is destroyed.
		internal virtual void OnObjectDestroyed() { m_Destroyed = true; }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			// A GameObject below the root sends its whole root to the DontDestroyOnLoad scene
			// here, where Unity only warns that this works for root objects. Objects that are
			// neither a GameObject nor a Component are ignored.
			if (go is null && target is Component c) go = c.gameObject;
			if (!IsAlive(go)) return;
			Transform root = go.transform.root;
			root.gameObject.m_Scene = SceneManagement.SceneManager.DontDestroyOnLoadScene;
		}

		// ---- find ----
		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

		public static Object[] FindObjectsOfType(Type type)
		{
			// Like Unity: only objects that are active in the hierarchy (and enabled scripts are not required); blanks
			// that the game's code replaced by its own objects are not there.
			List<Object> found = new List<Object>();
			foreach (GameObject go in Engine.AllGameObjects())
			{
				if (!go.activeInHierarchy || IsReplacedBlank(go)) continue;
				// When the type is Object, this collects only GameObjects and skips their
				// components, whereas Unity's search for Object also returns the components in the
				// scene.
				if (type.IsAssignableFrom(typeof(GameObject))) { found.Add(go); continue; }
				foreach (Component c in go.m_Components)
					if (IsAlive(c) && type.IsInstanceOfType(c)) found.Add(c);
			}
			Type elem = typeof(Object).IsAssignableFrom(type) ? type : typeof(Object);
			Array arr = Array.CreateInstance(elem, found.Count);
			for (int i = 0; i < found.Count; i++) arr.SetValue(found[i], i);
			return (Object[])arr;
		}

		static bool IsReplacedBlank(GameObject go)
		{
			for (Transform t = go.m_Transform; !(t is null); t = t.m_Parent)
				if (Placeholders.IsReplaced(t.m_GameObject)) return true;
			return false;
		}

		public static T[] FindObjectsOfType<T>() where T : Object { return (T[])FindObjectsOfType(typeof(T)); }

		// ---- instantiate ----
		public static Object Instantiate(Object original)
		{
			return Cloner.Instantiate(original, null, false, false, default(Vector3), default(Quaternion));
		}

		public static Object Instantiate(Object original, Transform parent)
		{
			return Cloner.Instantiate(original, parent, false, false, default(Vector3), default(Quaternion));
		}

		public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace)
		{
			return Cloner.Instantiate(original, parent, instantiateInWorldSpace, false, default(Vector3), default(Quaternion));
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Instantiate(original, null, true, true, position, rotation);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
		{
			return Cloner.Instantiate(original, parent, true, true, position, rotation);
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
		{
			return (T)Instantiate((Object)original, parent, worldPositionStays);
		}
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Instantiate((Object)original, position, rotation);
		}
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
		{
			return (T)Instantiate((Object)original, position, rotation, parent);
		}
	}
}
