// Stand-in for NGUI's UIDragScrollView: passes presses and drags on its object to the scroll view above it.
using UnityEngine;

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;

	private UIScrollView Find()
	{
		if (scrollView == null) scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
		return scrollView;
	}

	protected virtual void OnPress(bool pressed)
	{
		UIScrollView sv = Find();
		if (sv != null && enabled) sv.Press(pressed);
	}

	protected virtual void OnDrag(Vector2 delta)
	{
		UIScrollView sv = Find();
		if (sv != null && enabled) sv.Drag(delta);
	}
}
