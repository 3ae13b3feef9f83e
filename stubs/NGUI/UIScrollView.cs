// Stand-in for NGUI's UIScrollView: a clipped panel whose content is moved by moving the panel and
// shifting its clip offset the other way; drag amounts, bounds restriction (with a SpringPanel) and
// scroll bar values are computed from the widgets under it. No input drives it: Press/SetDragAmount do.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public enum Movement
	{
		Horizontal,
		Vertical,
		Unrestricted,
		Custom,
	}

	public enum DragEffect
	{
		None,
		Momentum,
		MomentumAndSpring,
	}

	public delegate void OnDragNotification();

	public Movement movement = Movement.Horizontal;
	public DragEffect dragEffect = DragEffect.MomentumAndSpring;
	public bool restrictWithinPanel = true;
	public UIProgressBar horizontalScrollBar;
	public UIProgressBar verticalScrollBar;
	public Vector2 customMovement = new Vector2(1f, 0f);
	public UIWidget.Pivot contentPivot = UIWidget.Pivot.TopLeft;

	public OnDragNotification onDragStarted;
	public OnDragNotification onDragFinished;
	public OnDragNotification onMomentumMove;
	public OnDragNotification onStoppedMoving;

	protected bool mPressed;
	protected bool mDragStarted;

	public UIPanel panel { get { return NGUITools.FindOn<UIPanel>(gameObject); } }

	public bool canMoveHorizontally
	{
		get
		{
			return movement == Movement.Horizontal || movement == Movement.Unrestricted
				|| (movement == Movement.Custom && customMovement.x != 0f);
		}
	}

	public bool canMoveVertically
	{
		get
		{
			return movement == Movement.Vertical || movement == Movement.Unrestricted
				|| (movement == Movement.Custom && customMovement.y != 0f);
		}
	}

	/// <summary>Whether the content is wider than the clipped area (so it can scroll sideways).</summary>
	public virtual bool shouldMoveHorizontally
	{
		get
		{
			Vector2 min, max;
			NGUIMath.CalculateRelativeWidgetBounds(transform, out min, out max);
			float size = max.x - min.x;
			UIPanel p = panel;
			if (p != null && p.clipping == UIDrawCall.Clipping.SoftClip) size += p.clipSoftness.x * 2f;
			return p != null && Mathf.RoundToInt(size - p.finalClipRegion.z) > 0;
		}
	}

	/// <summary>Moves the content by the offset: the panel moves, its clip region stays where it was on screen.</summary>
	public virtual void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		UIPanel p = panel;
		if (p != null)
		{
			Vector2 co = p.clipOffset;
			co.x -= relative.x;
			co.y -= relative.y;
			p.clipOffset = co;
		}
		UpdateScrollbars(false);
	}

	/// <summary>Shows the content at the given fractions (0 = left/top, 1 = right/bottom).</summary>
	public virtual void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		UIPanel p = panel;
		if (p == null) return;
		DisableSpring();

		Vector2 min, max;
		NGUIMath.CalculateRelativeWidgetBounds(transform, out min, out max);
		if (min.x == max.x || min.y == max.y) return;

		Vector4 clip = p.finalClipRegion;
		float hx = clip.z * 0.5f;
		float hy = clip.w * 0.5f;
		float left = min.x + hx;
		float right = max.x - hx;
		float bottom = min.y + hy;
		float top = max.y - hy;
		if (p.clipping == UIDrawCall.Clipping.SoftClip)
		{
			left -= p.clipSoftness.x;
			right += p.clipSoftness.x;
			bottom -= p.clipSoftness.y;
			top += p.clipSoftness.y;
		}

		float ox = Mathf.Lerp(left, right, x);
		float oy = Mathf.Lerp(top, bottom, y);

		Vector3 rel = Vector3.zero;
		if (canMoveHorizontally) rel.x = clip.x - ox;
		if (canMoveVertically) rel.y = clip.y - oy;
		MoveRelative(rel);

		if (updateScrollbars) UpdateScrollbars(true);
	}

	/// <summary>Puts the content back at its start (the content pivot's corner).</summary>
	[ContextMenu("Reset Clipping Position")]
	public void ResetPosition()
	{
		Vector2 pv = UIWidget.GetPivotOffset(contentPivot);
		SetDragAmount(pv.x, 1f - pv.y, false);
		SetDragAmount(pv.x, 1f - pv.y, true);
	}

	/// <summary>Brings the scroll bars in line with the content's position.</summary>
	public void UpdatePosition()
	{
		UpdateScrollbars(true);
	}

	public void UpdateScrollbars(bool recalculateBounds)
	{
		UIPanel p = panel;
		if (p == null || (horizontalScrollBar == null && verticalScrollBar == null)) return;
		Vector2 min, max;
		NGUIMath.CalculateRelativeWidgetBounds(transform, out min, out max);
		Vector4 clip = p.finalClipRegion;
		if (horizontalScrollBar != null)
		{
			float excess = (max.x - min.x) - clip.z;
			float along = (clip.x - clip.z * 0.5f) - min.x;
			SetBar(horizontalScrollBar, excess, along, clip.z, max.x - min.x);
		}
		if (verticalScrollBar != null)
		{
			float excess = (max.y - min.y) - clip.w;
			float along = max.y - (clip.y + clip.w * 0.5f);
			SetBar(verticalScrollBar, excess, along, clip.w, max.y - min.y);
		}
	}

	private static void SetBar(UIProgressBar bar, float excess, float along, float view, float content)
	{
		UIScrollBar sb = bar as UIScrollBar;
		if (sb != null) sb.barSize = content > 0f ? Mathf.Clamp01(view / content) : 1f;
		bar.value = excess > 0f ? Mathf.Clamp01(along / excess) : 0f;
	}

	/// <summary>The offset that would bring the content back inside the clipped area.</summary>
	public Vector3 CalculateConstrainOffset()
	{
		UIPanel p = panel;
		if (p == null) return Vector3.zero;
		Vector2 min, max;
		if (!NGUIMath.CalculateRelativeWidgetBounds(transform, out min, out max)) return Vector3.zero;
		Vector4 clip = p.finalClipRegion;
		float cx0 = clip.x - clip.z * 0.5f, cx1 = clip.x + clip.z * 0.5f;
		float cy0 = clip.y - clip.w * 0.5f, cy1 = clip.y + clip.w * 0.5f;
		Vector3 offset = Vector3.zero;

		// Content smaller than the view sticks to the content pivot's side; larger content may not leave a gap.
		Vector2 pv = UIWidget.GetPivotOffset(contentPivot);
		if (max.x - min.x < cx1 - cx0)
		{
			float target = Mathf.Lerp(cx0, cx1 - (max.x - min.x), pv.x);
			offset.x = target - min.x;
		}
		else if (min.x > cx0) offset.x = cx0 - min.x;
		else if (max.x < cx1) offset.x = cx1 - max.x;

		if (max.y - min.y < cy1 - cy0)
		{
			float target = Mathf.Lerp(cy0, cy1 - (max.y - min.y), pv.y);
			offset.y = target - min.y;
		}
		else if (max.y < cy1) offset.y = cy1 - max.y;
		else if (min.y > cy0) offset.y = cy0 - min.y;

		if (!canMoveHorizontally) offset.x = 0f;
		if (!canMoveVertically) offset.y = 0f;
		return offset;
	}

	/// <summary>Brings the content back inside the clipped area, at once or with a spring.</summary>
	public bool RestrictWithinBounds(bool instant)
	{
		Vector3 constraint = CalculateConstrainOffset();
		if (constraint.sqrMagnitude < 0.01f) return false;
		if (!instant && dragEffect == DragEffect.MomentumAndSpring)
		{
			SpringPanel.Begin(gameObject, transform.localPosition + constraint, 8f);
		}
		else
		{
			MoveRelative(constraint);
		}
		return true;
	}

	public void DisableSpring()
	{
		SpringPanel sp = NGUITools.FindOn<SpringPanel>(gameObject);
		if (sp != null) sp.enabled = false;
	}

	/// <summary>A press (true) or release (false) on the content, as the drag-scroll view sends it.</summary>
	public void Press(bool pressed)
	{
		if (!enabled || !gameObject.activeInHierarchy) return;
		if (pressed)
		{
			mPressed = true;
			mDragStarted = false;
			DisableSpring();
		}
		else
		{
			bool wasDragging = mDragStarted;
			mPressed = false;
			mDragStarted = false;
			if (restrictWithinPanel && panel != null && panel.clipping != UIDrawCall.Clipping.None)
				RestrictWithinBounds(dragEffect == DragEffect.None);
			if (wasDragging && onDragFinished != null) onDragFinished();
			if (onStoppedMoving != null && NGUITools.FindOn<SpringPanel>(gameObject) == null) onStoppedMoving();
		}
	}

	/// <summary>A drag of the content by a delta in its local units (as the drag-scroll view sends it).</summary>
	public void Drag(Vector2 delta)
	{
		if (!mPressed || !enabled) return;
		if (!mDragStarted)
		{
			mDragStarted = true;
			if (onDragStarted != null) onDragStarted();
		}
		Vector3 rel = Vector3.zero;
		if (canMoveHorizontally) rel.x = movement == Movement.Custom ? delta.x * customMovement.x : delta.x;
		if (canMoveVertically) rel.y = movement == Movement.Custom ? delta.y * customMovement.y : delta.y;
		MoveRelative(rel);
	}

	internal void NotifyStopped()
	{
		if (onStoppedMoving != null) onStoppedMoving();
	}
}
