// Stand-in for NGUI's NGUIMath: the few geometry helpers the other stand-ins share.
using UnityEngine;

public static class NGUIMath
{
	/// <summary>The point at the origin of t, expressed in the local space of ancestor (t itself if ancestor is null: its parent space chain to the root).</summary>
	public static Vector3 PositionIn(Transform t, Transform ancestor)
	{
		Vector3 p = Vector3.zero;
		for (Transform x = t; x != null && x != ancestor; x = x.parent)
		{
			p = x.localPosition + x.localRotation * Vector3.Scale(x.localScale, p);
		}
		return p;
	}

	/// <summary>The rectangle (min x, min y, max x, max y) that the active widgets under root cover, in root's local space.</summary>
	public static bool CalculateRelativeWidgetBounds(Transform root, out Vector2 min, out Vector2 max)
	{
		min = new Vector2(float.MaxValue, float.MaxValue);
		max = new Vector2(float.MinValue, float.MinValue);
		bool any = false;
		foreach (UIWidget w in root.GetComponentsInChildren<UIWidget>())
		{
			if (!w.enabled || !w.gameObject.activeInHierarchy) continue;
			Vector3 scale = ScaleIn(w.transform, root);
			Vector3 pos = PositionIn(w.transform, root);
			Vector4 d = w.drawingDimensions;
			float x0 = pos.x + d.x * scale.x, x1 = pos.x + d.z * scale.x;
			float y0 = pos.y + d.y * scale.y, y1 = pos.y + d.w * scale.y;
			min.x = Mathf.Min(min.x, Mathf.Min(x0, x1));
			max.x = Mathf.Max(max.x, Mathf.Max(x0, x1));
			min.y = Mathf.Min(min.y, Mathf.Min(y0, y1));
			max.y = Mathf.Max(max.y, Mathf.Max(y0, y1));
			any = true;
		}
		if (!any)
		{
			min = Vector2.zero;
			max = Vector2.zero;
		}
		return any;
	}

	private static Vector3 ScaleIn(Transform t, Transform ancestor)
	{
		Vector3 s = Vector3.one;
		for (Transform x = t; x != null && x != ancestor; x = x.parent) s = Vector3.Scale(s, x.localScale);
		return s;
	}

	/// <summary>A frame-rate independent step of a spring from "from" towards "to".</summary>
	public static Vector3 SpringLerp(Vector3 from, Vector3 to, float strength, float deltaTime)
	{
		if (deltaTime > 1f) deltaTime = 1f;
		float t = 1f - (float)System.Math.Exp(-strength * deltaTime);
		return from + (to - from) * t;
	}
}
