// Stand-in for what Unity's scenes and prefabs would supply (Unity engine): engine scenes, prefabs and art are
// not written, so when a script component is created each serialized field (public, or [SerializeField]) that
// is still null gets a blank value: a Component field -> a blank placeholder child object named after the field
// carrying that component, unless the player's table says the prefab leaves it empty; a GameObject field -> a blank
// placeholder child; arrays and List<T> -> empty, or as many blank entries as the game's code indexes where the
// player's table names the field (an empty list the field starts with is a prefab's too); string -> ""; a
// [Serializable] plain class -> a new instance, filled the same way; the empty slots of an array sized in code are
// filled likewise. A type already being filled higher up is not filled
// again, and the depth is capped. A blank whose field the game's code later sets to an object of its own is not
// found by FindObjectsOfType (on the device the field held no such object). Fields declared by the stand-in
// libraries' own classes are left to those classes.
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
					Func<Type, string, int?> counts = EngineHost.PlaceholderListCountResolver;
					int? count = counts == null ? null : counts(type, f.Name) ?? counts(t, f.Name);
					if (count == 0 && !typeof(IList).IsAssignableFrom(f.FieldType)) continue;   // left empty by the prefab
					if (count > 0 && (cur == null || cur is IList empty && empty.Count == 0))
					{
						// A list that the prefab fills: as many blank entries as the game's code indexes.
						Type elem = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType.GetGenericArguments()[0];
						IList list = f.FieldType.IsArray ? Array.CreateInstance(elem, count.Value) : (IList)Activator.CreateInstance(f.FieldType);
						for (int i = 0; i < count; i++)
						{
							object entry = MakeValue(elem, f.Name + i, owner, depth);
							if (list is Array a) a.SetValue(entry, i); else list.Add(entry);
						}
						f.SetValue(target, list);
						continue;
					}
					if (cur is Array arr && arr.Rank == 1)
					{
						// An array sized in code: its empty slots are what the prefab would have set.
						for (int i = 0; i < arr.Length; i++)
							if (arr.GetValue(i) == null) arr.SetValue(MakeValue(f.FieldType.GetElementType(), f.Name + i, owner, depth), i);
						continue;
					}
					if (cur != null) continue;
					object value = MakeValue(f.FieldType, f.Name, owner, depth);
					if (value == null) continue;
					f.SetValue(target, value);
					GameObject made = value as GameObject ?? (value as Component)?.m_GameObject;
					if (!(made is null)) { made.m_FilledOwner = target; made.m_FilledField = f; }
				}
			}
		}

		/// <summary>
		/// Whether the blank was made for a field that the game's code has since set to an object of its own: the
		/// object it stood in for is the code's, and the blank would not exist on the device.
		/// </summary>
		internal static bool IsReplaced(GameObject go)
		{
			if (go.m_FilledField == null) return false;
			object cur = go.m_FilledField.GetValue(go.m_FilledOwner);
			GameObject now = cur as GameObject ?? (cur as Component)?.m_GameObject;
			return Object.IsAlive(now) && !ReferenceEquals(now, go);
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
