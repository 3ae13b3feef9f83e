// Stand-in for NGUI's NGUITools: component lookups on an object and up the hierarchy, and the UI sound
// volume. Sounds are not played.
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
	public static AudioSource PlaySound(AudioClip clip, float volume, float pitch) { return null; }

	/// <summary>The first T on the object or on one of its ancestors.</summary>
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null) return null;
		for (Transform t = go.transform; t != null; t = t.parent)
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
}
