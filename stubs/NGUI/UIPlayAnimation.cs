// Stand-in for NGUI's UIPlayAnimation: on a click it plays its clip (on the Animation or Animator) and
// then runs onFinished; clips take no time here, so onFinished runs at once.
using System.Collections.Generic;
using UnityEngine;

public class UIPlayAnimation : MonoBehaviour
{
	public static UIPlayAnimation current;

	public Animation target;
	// As NGUI finds it when nothing was set: the Animator below this object (looked up on first use, since an
	// inactive object is not awake yet).
	public Animator animator
	{
		get { if (m_animator == null && target == null) m_animator = GetComponentInChildren<Animator>(); return m_animator; }
		set { m_animator = value; }
	}
	private Animator m_animator;
	public string clipName;

	public List<EventDelegate> onFinished = new List<EventDelegate>();

	public void Play(bool forward)
	{
		if (animator != null && !string.IsNullOrEmpty(clipName)) animator.Play(clipName);
		else if (target != null) target.Play();
		UIPlayAnimation prev = current;
		current = this;
		try
		{
			EventDelegate.Execute(onFinished);
		}
		finally
		{
			current = prev;
		}
	}

	public void PlayForward() { Play(true); }
	public void PlayReverse() { Play(false); }

	protected virtual void OnClick()
	{
		if (enabled) Play(true);
	}
}
