// Stand-in for what Unity's scenes and prefabs would supply (Unity engine): engine scenes, prefabs and art are
// not written, so when a script component is created each serialized field (public, or [SerializeField]) that
// is still null gets a blank value: a Component field -> a blank placeholder child object named after the field
// carrying that component; a GameObject field -> a blank placeholder child; arrays and List<T> -> empty; string
// -> ""; a [Serializable] plain class -> a new instance, filled the same way; the empty slots of an array sized in
// code are filled likewise. A type already being filled higher
// up is not filled again, and the depth is capped. Fields declared by the stand-in libraries' own classes are
// left to those classes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Placeholders
	{
		const int MaxDepth = 4;
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		// Assemblies of the stand-in libraries: their classes set up their own fields.
		static readonly HashSet<string> s_LibraryAssemblies = new HashSet<string>
		{
			"UnityEngine", "NGUI", "iTween", "NcEffect", "SimpleJSON", "UniClipboard", "EncryptedPlayerPrefs",
			"KakaoGameSDK", "KakaoPlugin", "Singular", "Fabric", "Newtonsoft",
		};

		[ThreadStatic] static List<Type> s_Filling;

		internal static bool IsLibraryType(Type t) { return s_LibraryAssemblies.Contains(t.Assembly.GetName().Name); }

		/// <summary>The component a lookup of this type adds to a placeholder: the class its prefab carries, else the type.</summary>
		internal static Component AddFor(GameObject go, Type type)
		{
			Func<string, Type, Type> resolve = EngineHost.PlaceholderComponentResolver;
			Type carried = resolve == null ? null : resolve(go.name.Replace("(Clone)", "").Trim(), type);
			if (carried != null && type.IsAssignableFrom(carried) && CanAdd(carried)) return go.AddComponent(carried);
			return CanAdd(type) ? go.AddComponent(type) : null;
		}

		/// <summary>Whether GetComponent on a placeholder may add this type.</summary>
		internal static bool CanAdd(Type t)
		{
			return typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface && !t.ContainsGenericParameters && t != typeof(Component);
		}

		internal static bool IsSerialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
			if (typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
		}

		/// <summary>Whether Unity would serialize a field of this type.</summary>
		internal static bool IsSerializableType(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)) return true;
			if (typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableType(t.GetGenericArguments()[0]);
			if (t.IsValueType) return true;
			return IsSerializablePlainClass(t);
		}

		internal static bool IsSerializablePlainClass(Type t)
		{
			if (!t.IsClass || t.IsAbstract || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return false;
			if (typeof(Delegate).IsAssignableFrom(t) || t.IsArray || t.IsGenericType) return false;
			if (!t.IsDefined(typeof(SerializableAttribute), false)) return false;
			string ns = t.Namespace ?? "";
			return !(ns == "System" || ns.StartsWith("System."));
		}

		internal static void Fill(Component c)
		{
			if (c is null || c is Transform) return;
			if (s_Filling == null) s_Filling = new List<Type>();
			Type type = c.GetType();
			if (s_Filling.Contains(type) || s_Filling.Count >= MaxDepth) return;
			s_Filling.Add(type);
			try
			{
				FillFields(c, type, c.m_GameObject, 0);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
			finally
			{
				s_Filling.RemoveAt(s_Filling.Count - 1);
			}
		}

		static void FillFields(object target, Type type, GameObject owner, int depth)
		{
			for (Type t = type; t != null && t != typeof(object) && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				if (IsLibraryType(t)) continue;
				foreach (FieldInfo f in t.GetFields(Flags))
				{
					if (f.FieldType.IsValueType || !IsSerialized(f)) continue;
					object cur = f.GetValue(target);
					if (cur is Array arr && arr.Rank == 1)
					{
						// An array sized in code: its empty slots are what the prefab would have set.
						for (int i = 0; i < arr.Length; i++)
							if (arr.GetValue(i) == null) arr.SetValue(MakeValue(f.FieldType.GetElementType(), f.Name + i, owner, depth), i);
						continue;
					}
					if (cur != null) continue;
					object value = MakeValue(f.FieldType, f.Name, owner, depth);
					if (value != null) f.SetValue(target, value);
				}
			}
		}

		static object MakeValue(Type ft, string name, GameObject owner, int depth)
		{
			if (ft == typeof(string)) return "";
			if (ft.IsArray) return ft.GetArrayRank() == 1 ? Array.CreateInstance(ft.GetElementType(), 0) : null;
			if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(ft);
			if (ft == typeof(GameObject)) return NewChild(name, owner);
			if (typeof(Component).IsAssignableFrom(ft))
			{
				if (ft.IsAssignableFrom(typeof(Transform))) return NewChild(name, owner).transform;
				if (!CanAdd(ft)) return null;
				GameObject child = NewChild(name, owner);
				return child.AddComponent(ft);
			}
			if (depth < MaxDepth && IsSerializablePlainClass(ft) && ft.GetConstructor(Type.EmptyTypes) != null)
			{
				object inst;
				try { inst = Activator.CreateInstance(ft); }
				catch (Exception) { return null; }
				FillFields(inst, ft, owner, depth + 1);
				return inst;
			}
			return null;
		}

		static GameObject NewChild(string name, GameObject owner)
		{
			GameObject go = new GameObject(name, true);
			if (!(owner is null) && !owner.m_Destroyed) go.m_Transform.SetParent(owner.m_Transform, false);
			return go;
		}
	}
}
