// Stand-in for NGUI's SpringPanel: moves a panel towards a target local position with a spring over
// the frames (the clip offset moves the other way), then disables itself and calls onFinished.
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();

	public static SpringPanel current;

	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public OnFinished onFinished;

	protected virtual void Update()
	{
		AdvanceTowardsPosition();
	}

	protected virtual void AdvanceTowardsPosition()
	{
		float delta = Time.deltaTime;
		Transform t = transform;
		Vector3 before = t.localPosition;
		Vector3 after = NGUIMath.SpringLerp(before, target, strength, delta);
		bool done = false;
		if ((after - target).sqrMagnitude < 0.01f)
		{
			after = target;
			done = true;
		}
		t.localPosition = after;

		Vector3 offset = after - before;
		UIPanel panel = NGUITools.FindOn<UIPanel>(gameObject);
		if (panel != null)
		{
			Vector2 cr = panel.clipOffset;
			cr.x -= offset.x;
			cr.y -= offset.y;
			panel.clipOffset = cr;
		}
		UIScrollView sv = NGUITools.FindOn<UIScrollView>(gameObject);
		if (sv != null) sv.UpdateScrollbars(false);

		if (done)
		{
			enabled = false;
			if (onFinished != null)
			{
				current = this;
				try
				{
					onFinished();
				}
				finally
				{
					current = null;
				}
			}
			if (sv != null) sv.NotifyStopped();
		}
	}

	/// <summary>Starts (or retargets) the spring on the object.</summary>
	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = NGUITools.FindOn<SpringPanel>(go);
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.enabled = true;
		return sp;
	}
}
