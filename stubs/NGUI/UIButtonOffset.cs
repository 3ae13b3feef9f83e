// Stand-in for NGUI's UIButtonOffset: moves its target by an offset while pressed or hovered (at once).
using UnityEngine;

public class UIButtonOffset : MonoBehaviour
{
	public Transform tweenTarget;
	public Vector3 hover = Vector3.zero;
	public Vector3 pressed = new Vector3(2f, -2f, 0f);
	public float duration = 0.2f;

	private Vector3 mPos;
	private bool mStarted;

	private void Init()
	{
		if (mStarted) return;
		mStarted = true;
		if (tweenTarget == null) tweenTarget = transform;
		mPos = tweenTarget.localPosition;
	}

	protected virtual void OnPress(bool isPressed)
	{
		if (!enabled) return;
		Init();
		tweenTarget.localPosition = isPressed ? mPos + pressed : mPos;
	}

	protected virtual void OnHover(bool isOver)
	{
		if (!enabled) return;
		Init();
		tweenTarget.localPosition = isOver ? mPos + hover : mPos;
	}
}
