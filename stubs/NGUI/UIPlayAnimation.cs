// Stand-in for NGUI's UIPlayAnimation: on a click it plays its clip (on the Animation or Animator) and
// then runs onFinished; clips take no time here, so onFinished runs at once.
using System.Collections.Generic;
using UnityEngine;

public class UIPlayAnimation : MonoBehaviour
{
	public static UIPlayAnimation current;

	public Animation target;
	public Animator animator;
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
