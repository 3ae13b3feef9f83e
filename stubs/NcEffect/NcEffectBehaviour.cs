// Stand-in for the FXMaker/NcEffect effect scripts (NcEffectBehaviour, NcEffectAniBehaviour with its
// NcTimerTool, NcCurveAnimation, NcDuplicator): plain MonoBehaviours that keep the fields the game sets and
// reads; no effect is drawn.
using System.Collections.Generic;
using UnityEngine;

public class NcEffectBehaviour : MonoBehaviour
{
	// -1: looping/no end, 0: ended, 1: playing (as NcUvAnimation2 answers it).
	public virtual int GetAnimationState()
	{
		return -1;
	}

	public virtual void ResetAnimation()
	{
	}

	public virtual void OnUpdateEffectSpeed(float fSpeedRate, bool bRuntime)
	{
	}

	public virtual void OnUpdateToolData()
	{
	}

	protected static bool IsActive(GameObject target)
	{
		return target != null && target.activeInHierarchy;
	}
}

public class NcEffectAniBehaviour : NcEffectBehaviour
{
	// The animation clock of an effect: the frame time while the animation runs.
	public class NcTimerTool
	{
		private bool m_bStarted;

		public void Start()
		{
			m_bStarted = true;
		}

		public float GetDeltaTime()
		{
			return m_bStarted ? Time.deltaTime : 0f;
		}
	}

	protected NcTimerTool m_Timer;
	private bool m_bEndAnimation;

	protected void InitAnimationTimer()
	{
		if (m_Timer == null)
			m_Timer = new NcTimerTool();
		m_Timer.Start();
		m_bEndAnimation = false;
	}

	protected bool IsEndAnimation()
	{
		return m_bEndAnimation;
	}

	protected void OnEndAnimation()
	{
		m_bEndAnimation = true;
	}
}

public class NcCurveAnimation : NcEffectAniBehaviour
{
	public class NcInfoCurve
	{
		public float m_fValueScale = 1f;
	}

	public List<NcInfoCurve> m_CurveInfoList = new List<NcInfoCurve>();
	public float m_fDurationTime = 1f;
	public bool m_bAutoDestruct = true;
}

public class NcDuplicator : NcEffectBehaviour
{
}
