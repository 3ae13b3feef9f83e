// Stand-in for Unity's message dispatch (Unity engine): finds a script method by name at any access level
// (declared on the class or a base class, virtual or not) and calls it; exceptions are logged to stderr with
// their stack trace and do not stop the caller, as in Unity.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Messages
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		static readonly Dictionary<(Type, string, int), MethodInfo> s_Cache = new Dictionary<(Type, string, int), MethodInfo>();
		static readonly Dictionary<string, Type> s_TypeCache = new Dictionary<string, Type>();

		/// <summary>The method named name with paramCount parameters (-1: any count up to one), searched from the
		/// type up to (not including) MonoBehaviour.</summary>
		internal static MethodInfo Find(Type type, string name, int paramCount)
		{
			var key = (type, name, paramCount);
			lock (s_Cache)
			{
				if (s_Cache.TryGetValue(key, out MethodInfo cached)) return cached;
			}
			MethodInfo found = null;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(Flags))
				{
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					int n = m.GetParameters().Length;
					if (paramCount >= 0 ? n == paramCount : n <= 1) { found = m; break; }
				}
				if (found != null) break;
			}
			lock (s_Cache) s_Cache[key] = found;
			return found;
		}

		static object Invoke(MethodInfo m, object target, object[] args)
		{
			try
			{
				return m.Invoke(target, args);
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

		/// <summary>Sends a parameterless Unity message (Awake, Update, ...); returns what the method returned.</summary>
		internal static object Send(MonoBehaviour target, string name)
		{
			MethodInfo m = Find(target.GetType(), name, 0);
			if (m == null) return null;
			return Invoke(m, target, null);
		}

		/// <summary>Calls a method by name for Invoke (no arguments).</summary>
		internal static void Call(MonoBehaviour target, string name)
		{
			MethodInfo m = Find(target.GetType(), name, 0);
			if (m == null)
			{
				Debug.LogError("Trying to Invoke method: " + target.GetType().Name + "." + name + " couldn't be called.");
				return;
			}
			Invoke(m, target, null);
		}

		/// <summary>SendMessage to every script on the object; true if some script had the method.</summary>
		internal static bool SendToObject(GameObject go, string name, object value)
		{
			if (go.m_Destroyed || !go.activeInHierarchy) return false;
			bool any = false;
			foreach (Component c in go.m_Components.ToArray())
			{
				if (!(c is MonoBehaviour mb) || mb.m_Destroyed) continue;
				MethodInfo m = null;
				if (value != null)
				{
					m = Find(mb.GetType(), name, 1);
					if (m != null && !m.GetParameters()[0].ParameterType.IsInstanceOfType(value)) m = null;
				}
				if (m == null) m = Find(mb.GetType(), name, 0);
				if (m == null) m = Find(mb.GetType(), name, 1);
				if (m == null) continue;
				any = true;
				object[] args = m.GetParameters().Length == 1 ? new object[] { value } : null;
				Invoke(m, mb, args);
			}
			return any;
		}

		/// <summary>A Component type by its (simple or full) name, for GetComponent(string).</summary>
		internal static Type FindComponentType(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			lock (s_TypeCache)
			{
				if (s_TypeCache.TryGetValue(name, out Type cached)) return cached;
			}
			Type found = null;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try { types = a.GetTypes(); }
				catch (ReflectionTypeLoadException e) { types = e.Types; }
				foreach (Type t in types)
				{
					if (t == null || !typeof(Component).IsAssignableFrom(t)) continue;
					if (t.Name == name || t.FullName == name) { found = t; break; }
				}
				if (found != null) break;
			}
			if (found != null) lock (s_TypeCache) s_TypeCache[name] = found;
			return found;
		}
	}
}
