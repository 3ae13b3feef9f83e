// Stand-in for NGUI's NGUITools: object helpers (children from prefabs, activation, lookups up the
// hierarchy, destroy) and the UI sound volume. Sounds are not played.
using UnityEngine;

public static class NGUITools
{
	private static float mSoundVolume = 1f;

	/// <summary>The volume UI sounds play at, 0 to 1.</summary>
	public static float soundVolume
	{
		get { return mSoundVolume; }
		set { mSoundVolume = Mathf.Clamp01(value); }
	}

	/// <summary>Plays a UI sound: nothing is heard in this stand-in.</summary>
	public static AudioSource PlaySound(AudioClip clip) { return null; }
	public static AudioSource PlaySound(AudioClip clip, float volume) { return null; }
	public static AudioSource PlaySound(AudioClip clip, float volume, float pitch) { return null; }

	/// <summary>A new empty child of the parent, with a reset local transform and the parent's layer.</summary>
	public static GameObject AddChild(GameObject parent)
	{
		GameObject go = new GameObject();
		if (parent != null) Attach(parent, go);
		return go;
	}

	/// <summary>A copy of the prefab made a child of the parent, with a reset local transform and the parent's layer.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab);
		if (go != null && parent != null) Attach(parent, go);
		return go;
	}

	public static T AddChild<T>(GameObject parent) where T : Component
	{
		GameObject go = AddChild(parent);
		go.name = typeof(T).Name;
		return go.AddComponent<T>();
	}

	private static void Attach(GameObject parent, GameObject go)
	{
		Transform t = go.transform;
		t.parent = parent.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		go.layer = parent.layer;
	}

	/// <summary>A new widget child drawn above the widgets already under the parent.</summary>
	public static T AddWidget<T>(GameObject go) where T : UIWidget
	{
		int depth = CalculateNextDepth(go);
		T widget = AddChild<T>(go);
		widget.width = 100;
		widget.height = 100;
		widget.depth = depth;
		return widget;
	}

	/// <summary>One more than the highest widget depth under the object.</summary>
	public static int CalculateNextDepth(GameObject go)
	{
		int depth = -1;
		if (go != null)
		{
			foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>(true))
				if (w.depth > depth) depth = w.depth;
		}
		return depth + 1;
	}

	public static void SetActive(GameObject go, bool state)
	{
		SetActive(go, state, true);
	}

	public static void SetActive(GameObject go, bool state, bool compatibilityMode)
	{
		if (go == null) return;
		go.SetActive(state);
	}

	/// <summary>Activates or deactivates the object's direct children.</summary>
	public static void SetActiveChildren(GameObject go, bool state)
	{
		if (go == null) return;
		Transform t = go.transform;
		for (int i = 0; i < t.childCount; i++) t.GetChild(i).gameObject.SetActive(state);
	}

	public static bool GetActive(GameObject go)
	{
		return go != null && go.activeInHierarchy;
	}

	public static bool GetActive(Behaviour mb)
	{
		return mb != null && mb.enabled && mb.gameObject.activeInHierarchy;
	}

	/// <summary>Destroys the object; a GameObject leaves its parent at once.</summary>
	public static void Destroy(Object obj)
	{
		if (obj == null) return;
		GameObject go = obj as GameObject;
		if (go != null) go.transform.parent = null;
		Object.Destroy(obj);
	}

	public static void DestroyImmediate(Object obj)
	{
		if (obj == null) return;
		Object.DestroyImmediate(obj);
	}

	/// <summary>The first T on the object or on one of its ancestors.</summary>
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null) return null;
		return FindInParents<T>(go.transform);
	}

	public static T FindInParents<T>(Transform trans) where T : Component
	{
		for (Transform t = trans; t != null; t = t.parent)
		{
			T comp = FindOn<T>(t.gameObject);
			if (comp != null) return comp;
		}
		return null;
	}

	// Looks up a component already on the object, without adding one (a blank placeholder's
	// GetComponent<T> may add T in the engine stand-in).
	internal static T FindOn<T>(GameObject go) where T : Component
	{
		if (go == null) return null;
		foreach (T c in go.GetComponents<T>()) if (c != null) return c;
		return null;
	}

	internal static Component FindOn(GameObject go, System.Type type)
	{
		if (go == null) return null;
		foreach (Component c in go.GetComponents<Component>()) if (c != null && type.IsInstanceOfType(c)) return c;
		return null;
	}

	/// <summary>The topmost ancestor of the object.</summary>
	public static GameObject GetRoot(GameObject go)
	{
		if (go == null) return null;
		Transform t = go.transform;
		while (t.parent != null) t = t.parent;
		return t.gameObject;
	}

	/// <summary>Tells the widgets under the object that their parents changed.</summary>
	public static void MarkParentAsChanged(GameObject go)
	{
		if (go == null) return;
		foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>(true)) w.MarkAsChanged();
	}

}
