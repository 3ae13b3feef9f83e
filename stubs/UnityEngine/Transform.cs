// Stand-in for UnityEngine.Transform (Unity engine): position, rotation and scale of an object and its
// place in the hierarchy (parent, ordered children, Find by path). On placeholder objects Find creates the
// missing parts of the path as blank placeholder children, and GetChild the missing children by index.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();
		Vector3 m_LocalPosition = Vector3.zero;
		Quaternion m_LocalRotation = Quaternion.identity;
		Vector3 m_LocalScale = Vector3.one;

		internal Transform() { }

		// ---- local values ----
		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
		public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }

		// ---- world values ----
		public Vector3 position
		{
			get { return m_Parent is null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
			set { m_LocalPosition = m_Parent is null ? value : m_Parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return m_Parent is null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
			set { m_LocalRotation = m_Parent is null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 lossyScale
		{
			get { return m_Parent is null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); }
		}

		public Vector3 up { get { return rotation * new Vector3(0f, 1f, 0f); } }
		public Vector3 forward { get { return rotation * new Vector3(0f, 0f, 1f); } }

		public Vector3 TransformPoint(Vector3 position)
		{
			Vector3 p = m_LocalRotation * Vector3.Scale(m_LocalScale, position) + m_LocalPosition;
			return m_Parent is null ? p : m_Parent.TransformPoint(p);
		}

		public Vector3 InverseTransformPoint(Vector3 position)
		{
			Vector3 p = m_Parent is null ? position : m_Parent.InverseTransformPoint(position);
			p = Quaternion.Inverse(m_LocalRotation) * (p - m_LocalPosition);
			return new Vector3(Div(p.x, m_LocalScale.x), Div(p.y, m_LocalScale.y), Div(p.z, m_LocalScale.z));
		}

		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

		// ---- hierarchy ----
		public Transform parent
		{
			get { return m_Parent; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if (ReferenceEquals(parent, m_Parent)) return;
			if (!(parent is null) && (ReferenceEquals(parent, this) || parent.IsChildOf(this)))
			{
				Debug.LogError("SetParent: cannot make an object a child of itself or of its own child");
				return;
			}
			GameObject go = m_GameObject;
			bool wasActive = go.activeInHierarchy;
			Vector3 wPos = default(Vector3), wScale = default(Vector3);
			Quaternion wRot = default(Quaternion);
			if (worldPositionStays) { wPos = position; wRot = rotation; wScale = lossyScale; }

			SceneManagement.SceneData scene = root.m_GameObject.m_Scene;
			if (!(m_Parent is null)) m_Parent.m_Children.Remove(this);
			m_Parent = parent;
			if (!(parent is null)) parent.m_Children.Add(this);
			else go.m_Scene = scene;

			if (worldPositionStays)
			{
				rotation = wRot;
				position = wPos;
				if (!(parent is null))
				{
					Vector3 ps = parent.lossyScale;
					m_LocalScale = new Vector3(Div(wScale.x, ps.x), Div(wScale.y, ps.y), Div(wScale.z, ps.z));
				}
				else m_LocalScale = wScale;
			}

			bool nowActive = go.activeInHierarchy;
			if (wasActive != nowActive)
			{
				if (nowActive) Engine.ActivateTree(go); else Engine.DeactivateTree(go);
			}
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while (!(t.m_Parent is null)) t = t.m_Parent;
				return t;
			}
		}

		public int childCount { get { return m_Children.Count; } }

		public Transform GetChild(int index)
		{
			// A placeholder (a prefab that is not written) has the children the code asks for: blank ones.
			while (index >= m_Children.Count && m_GameObject.m_IsPlaceholder && !m_Destroyed)
				GameObject.CreatePlaceholder("Child" + m_Children.Count).m_Transform.SetParent(this, false);
			if (index < 0 || index >= m_Children.Count) throw new UnityException("Transform child out of bounds");
			return m_Children[index];
		}

		public bool IsChildOf(Transform parent)
		{
			for (Transform t = this; !(t is null); t = t.m_Parent)
				if (ReferenceEquals(t, parent)) return true;
			return false;
		}

		/// <summary>Finds a child by name or by a path of names separated by '/'. Inactive children are found too.</summary>
		public Transform Find(string n)
		{
			// A null name gives null in this stub, unlike Unity, which throws
			// ArgumentNullException.
			if (n == null) return null;
			string[] parts = n.Split('/');
			Transform cur = this;
			foreach (string part in parts)
			{
				if (part.Length == 0) continue;
				Transform next = null;
				foreach (Transform c in cur.m_Children)
					if (c.m_GameObject.name == part && !c.m_Destroyed) { next = c; break; }
				if (next is null)
				{
					if (!cur.m_GameObject.m_IsPlaceholder || cur.m_Destroyed) return null;
					GameObject child = GameObject.CreatePlaceholder(part);
					child.m_Transform.SetParent(cur, false);
					next = child.m_Transform;
				}
				cur = next;
			}
			return cur;
		}

		[Obsolete("FindChild has been deprecated. Use Find instead")]

		public IEnumerator GetEnumerator() { return m_Children.ToArray().GetEnumerator(); }
	}
}
