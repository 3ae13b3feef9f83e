/*
 * Relays animation events to target by SendMessage, passing the cached Animator with
 * AnimatorCallBack, and can disable that Animator to stop playback.
 */
using UnityEngine;

public class MBAnimatorEvent : MonoBehaviour
{

	void Awake()
	{
		animator = GetComponent<Animator>();
	}
	public GameObject target;

	Animator animator;
	
	public void SendTargetEvent()
	{
		if (target != null)
		{
			target.SendMessage("AnimatorCallBack", animator);
		}
	}
	public void SendEnd()
	{
		if (target != null)
		{
			target.SendMessage("AnimatorEnd");
		}
	}

	public void StopAnimation()
	{
		if (animator != null)
		{
			animator.enabled = false;
		}
	}
}
