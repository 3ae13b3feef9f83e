// Stand-in for NGUI's TweenAlpha: tweens the alpha of the widget or panel on its object.
using UnityEngine;

public class TweenAlpha : UITweener
{
	[Range(0f, 1f)] public float from = 1f;
	[Range(0f, 1f)] public float to = 1f;

	private UIRect mRect;
	private float mValue = 1f;

	private UIRect cachedRect
	{
		get
		{
			if (mRect == null) mRect = NGUITools.FindOn<UIRect>(gameObject);
			return mRect;
		}
	}

	public float value
	{
		get
		{
			UIRect r = cachedRect;
			return r != null ? r.alpha : mValue;
		}
		set
		{
			mValue = value;
			UIRect r = cachedRect;
			if (r != null) r.alpha = value;
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = Mathf.Lerp(from, to, factor);
	}

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha comp = UITweener.Begin<TweenAlpha>(go, duration);
		comp.from = comp.value;
		comp.to = alpha;
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}
