// Stand-in for NGUI's UIEventListener: the per-object onClick delegate that runs when the OnClick message
// reaches the object; a test can also invoke the stored delegate directly.
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);

	public VoidDelegate onClick;

	protected virtual void OnClick() { if (onClick != null) onClick(gameObject); }

	/// <summary>The object's listener, added if it has none.</summary>
	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = NGUITools.FindOn<UIEventListener>(go);
		if (listener == null) listener = go.AddComponent<UIEventListener>();
		return listener;
	}
}
