// Stand-in for Unity's Object.Instantiate (Unity engine): copies a GameObject tree with its components. Script
// fields that Unity serializes are copied (arrays, lists and [Serializable] classes deeply); the stand-in
// libraries' components get all their fields copied. References to objects inside the copied tree are
// remapped to the copies. The copies then get Awake/OnEnable like new objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Cloner
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static Object Instantiate(Object original, Transform parent, bool worldStays, bool hasPosRot, Vector3 pos, Quaternion rot)
		{
			if (!Object.IsAlive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject;
			if (src is null && original is Component oc) src = oc.m_GameObject;
			if (src is null) return original.CloneAsset();

			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CopyTree(src, map);
			foreach (KeyValuePair<object, object> kv in new List<KeyValuePair<object, object>>(map))
			{
				if (kv.Key is Component sc && !(sc is Transform)) CopyFields(sc, (Component)kv.Value, map);
				// A blank made for a field stays the blank of the copied field.
				if (kv.Key is GameObject sg && sg.m_FilledField != null && map.TryGetValue(sg.m_FilledOwner, out object owner))
				{
					((GameObject)kv.Value).m_FilledOwner = owner;
					((GameObject)kv.Value).m_FilledField = sg.m_FilledField;
				}
			}
			copy.name = src.name + "(Clone)";
			copy.m_Instantiated = true;

			Transform ct = copy.m_Transform, st = src.m_Transform;
			if (hasPosRot)
			{
				if (!(parent is null)) ct.SetParent(parent, false);
				ct.position = pos;
				ct.rotation = rot;
			}
			else if (!(parent is null))
			{
				if (worldStays)
				{
					ct.position = st.position;
					ct.rotation = st.rotation;
				}
				ct.SetParent(parent, worldStays);
			}
			else
			{
				ct.position = st.position;
				ct.rotation = st.rotation;
			}

			// Placeholder fields still null are filled on the copies, then the active copies get Awake/OnEnable.
			foreach (object v in map.Values)
				if (v is Component nc && !(nc is Transform)) Placeholders.Fill(nc);
			if (copy.activeInHierarchy) Engine.ActivateTree(copy);
			return original is GameObject ? copy : (Object)map[original];
		}

		static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(src.name, src.m_IsPlaceholder);
			go.m_ActiveSelf = src.m_ActiveSelf;
			go.layer = src.layer;
			go.tag = src.tag;
			Transform t = go.m_Transform, st = src.m_Transform;
			t.localPosition = st.localPosition;
			t.localRotation = st.localRotation;
			t.localScale = st.localScale;
			map[src] = go;
			map[st] = t;
			foreach (Component c in src.m_Components)
			{
				if (c is Transform || !Object.IsAlive(c)) continue;
				Component nc = go.AddComponentNoLifecycle(c.GetType());
				if (!(nc is null)) map[c] = nc;
			}
			foreach (Transform child in st.m_Children)
			{
				if (child.m_Destroyed) continue;
				GameObject cc = CopyTree(child.m_GameObject, map);
				cc.m_Transform.m_Parent = t;
				t.m_Children.Add(cc.m_Transform);
			}
			return go;
		}

		static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
		{
			if (src is Behaviour sb && dst is Behaviour db) db.m_Enabled = sb.m_Enabled;
			for (Type t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				bool library = Placeholders.IsLibraryType(t);
				foreach (FieldInfo f in t.GetFields(Flags))
				{
					if (f.IsStatic || f.IsLiteral) continue;
					if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					if (!library && (!Placeholders.IsSerialized(f) || !Placeholders.IsSerializableType(f.FieldType))) continue;
					f.SetValue(dst, Copy(f.GetValue(src), map, 0, library));
				}
			}
		}

		static object Copy(object v, Dictionary<object, object> map, int depth, bool library)
		{
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
			Type t = v.GetType();
			if (t.IsValueType || v is string || v is Delegate || v is Type) return v;
			if (depth > 8) return v;
			if (v is Array arr)
			{
				if (arr.Rank != 1) return arr.Clone();
				Array na = Array.CreateInstance(t.GetElementType(), arr.Length);
				for (int i = 0; i < arr.Length; i++) na.SetValue(Copy(arr.GetValue(i), map, depth + 1, library), i);
				return na;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList src = (IList)v;
				IList nl = (IList)Activator.CreateInstance(t, src.Count);
				foreach (object e in src) nl.Add(Copy(e, map, depth + 1, library));
				return nl;
			}
			if (Placeholders.IsSerializablePlainClass(t))
			{
				object inst = RuntimeHelpers.GetUninitializedObject(t);
				for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
					foreach (FieldInfo f in bt.GetFields(Flags))
						if (!f.IsStatic && !f.IsLiteral)
							f.SetValue(inst, Copy(f.GetValue(v), map, depth + 1, library));
				return inst;
			}
			return v;   // not serialized by Unity: shared, as the field initializer would not know better
		}
	}
}
