using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The menu tutorial's balloons: a title or pointing balloon starts it, and the steps queued after
/// it follow one another, on their own after their delay (SetAutoNextStep) or when the player
/// touches the background (SetTouchNextStep); a step's callback runs when it is left.
/// </summary>
public class FMMenuTutorial : MonoBehaviour
{
	public class Step
	{
		public FM_MENU_TUTOBALLOON eStep;
		public GameObject objTarget;
		public string strText;
		public float fDelay;
		public bool bTouch;
		public Action onNext;
	}

	public Step m_current;
	readonly List<Step> m_listStep = new List<Step>();
	float m_fElapsed;

	public void StartTitleBalloon(FM_MENU_TUTOBALLOON eStep, float fDelay, Action onEnd, Vector3 vPos, string strText,
		bool bBlock = false, bool bDark = false, float fTime = 0f, UIBasicSprite.Flip flip = UIBasicSprite.Flip.Nothing)
	{
		Show(new Step { eStep = eStep, strText = strText, fDelay = fTime, bTouch = false, onNext = onEnd });
	}

	public void StartBalloon(FM_MENU_TUTOBALLOON eStep, EventTutoBalloonType eType, GameObject objTarget, Vector3 vPos, string strText,
		bool bBlock, bool bDark, float fTime, UIBasicSprite.Flip flip, float fScale = 0f, Vector3 vArrow = default(Vector3))
	{
		Show(new Step { eStep = eStep, objTarget = objTarget, strText = strText, fDelay = fTime, bTouch = true });
	}

	public void SetAutoNextStep(FM_MENU_TUTOBALLOON eStep, EventTutoBalloonType eType, GameObject objTarget, Vector3 vPos, string strText,
		bool bBlock, bool bDark, float fDelay, UIBasicSprite.Flip flip, float fScale, bool bAuto, Action onNext, Vector3 vArrow, Vector3 vFinger = default(Vector3))
	{
		Queue(new Step { eStep = eStep, objTarget = objTarget, strText = strText, fDelay = fDelay, bTouch = false, onNext = onNext });
	}

	public void SetTouchNextStep(FM_MENU_TUTOBALLOON eStep, EventTutoBalloonType eType, GameObject objTarget, Vector3 vPos, string strText,
		bool bBlock, bool bDark, float fDelay, UIBasicSprite.Flip flip, float fScale, Action onNext, Vector3 vArrow, Vector3 vFinger, bool bLast)
	{
		Queue(new Step { eStep = eStep, objTarget = objTarget, strText = strText, fDelay = fDelay, bTouch = true, onNext = onNext });
	}

	/// <summary>The player touched the background: a touch step goes on to the next.</summary>
	public void OnClickedBg()
	{
		if (m_current != null && m_current.bTouch) Next();
	}

	void Update()
	{
		if (m_current == null || m_current.bTouch) return;
		m_fElapsed += Time.deltaTime;
		if (m_fElapsed >= m_current.fDelay) Next();
	}

	protected void Queue(Step step)
	{
		if (m_current == null) Show(step);
		else m_listStep.Add(step);
	}

	protected void Show(Step step)
	{
		m_current = step;
		m_fElapsed = 0f;
	}

	void Next()
	{
		Step left = m_current;
		m_current = null;
		if (m_listStep.Count > 0)
		{
			Show(m_listStep[0]);
			m_listStep.RemoveAt(0);
		}
		if (left != null && left.onNext != null) left.onNext();
	}
}
