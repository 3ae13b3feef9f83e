// Stand-in for NGUI's UIButtonScale: scales its target while pressed or hovered (at once).
using UnityEngine;

public class UIButtonScale : MonoBehaviour
{
	public Transform tweenTarget;
	public Vector3 hover = new Vector3(1.1f, 1.1f, 1.1f);
	public Vector3 pressed = new Vector3(1.05f, 1.05f, 1.05f);
	public float duration = 0.2f;

	private Vector3 mScale;
	private bool mStarted;

	private void Init()
	{
		if (mStarted) return;
		mStarted = true;
		if (tweenTarget == null) tweenTarget = transform;
		mScale = tweenTarget.localScale;
	}

	protected virtual void OnPress(bool isPressed)
	{
		if (!enabled) return;
		Init();
		// The scale is set at once and duration is ignored; NGUI's UIButtonScale tweens it over
		// duration.
		tweenTarget.localScale = isPressed ? Vector3.Scale(mScale, pressed) : mScale;
	}

	protected virtual void OnHover(bool isOver)
	{
		if (!enabled) return;
		Init();
		tweenTarget.localScale = isOver ? Vector3.Scale(mScale, hover) : mScale;
	}
}
