using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reuses copies of one prefab object. Get hands out a stored copy (or makes a new one), Store
/// takes it back inactive under the pool's parent, Init takes back every copy handed out, Release
/// destroys them all.
/// </summary>
public class MBGameObjectPool
{
	private GameObject m_objOriginal;
	private GameObject m_objStoreParent;
	private Action<GameObject> m_onCreate;

	private Stack<GameObject> m_stackStored = new Stack<GameObject>();
	private List<GameObject> m_listUsing = new List<GameObject>();

	public MBGameObjectPool(GameObject objOriginal, int nInitCount, Action<GameObject> onCreate, GameObject objStoreParent)
	{
		m_objOriginal = objOriginal;
		m_objStoreParent = objStoreParent;
		m_onCreate = onCreate;

		for (int i = 0; i < nInitCount; ++i)
		{
			m_stackStored.Push(Create());
		}
	}

	private GameObject Create()
	{
		GameObject obj = (GameObject)UnityEngine.Object.Instantiate(m_objOriginal);
		obj.SetActive(false);

		if (m_objStoreParent != null)
			obj.transform.parent = m_objStoreParent.transform;

		if (m_onCreate != null)
			m_onCreate(obj);

		return obj;
	}

	/// <summary>
	/// A copy placed under parent; bResetTransform puts it at the parent's origin with unit scale.
	/// The copy stays inactive until the caller activates it.
	/// </summary>
	public GameObject Get(Transform parent, bool bResetTransform = false)
	{
		GameObject obj = null;

		while (obj == null && m_stackStored.Count > 0)
			obj = m_stackStored.Pop();

		if (obj == null)
			obj = Create();

		obj.transform.parent = parent;

		if (bResetTransform)
		{
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localRotation = Quaternion.identity;
			obj.transform.localScale = Vector3.one;
		}

		m_listUsing.Add(obj);
		return obj;
	}

	/// <summary>
	/// Takes a copy back, inactive; bToStoreParent moves it under the pool's parent (so it
	/// survives its current parent being destroyed).
	/// </summary>
	public void Store(GameObject obj, bool bToStoreParent = true)
	{
		if (obj == null)
			return;

		obj.SetActive(false);

		if (bToStoreParent && m_objStoreParent != null)
			obj.transform.parent = m_objStoreParent.transform;

		m_listUsing.Remove(obj);

		if (!m_stackStored.Contains(obj))
			m_stackStored.Push(obj);
	}

	// Takes back every copy that is handed out.
	public void Init()
	{
		List<GameObject> listUsing = new List<GameObject>(m_listUsing);

		for (int i = 0; i < listUsing.Count; ++i)
			Store(listUsing[i], true);

		m_listUsing.Clear();
	}

	// Destroys every copy, stored or handed out.
	public void Release()
	{
		foreach (GameObject obj in m_stackStored)
		{
			if (obj != null)
				UnityEngine.Object.Destroy(obj);
		}

		for (int i = 0; i < m_listUsing.Count; ++i)
		{
			if (m_listUsing[i] != null)
				UnityEngine.Object.Destroy(m_listUsing[i]);
		}

		m_stackStored.Clear();
		m_listUsing.Clear();
	}
}
