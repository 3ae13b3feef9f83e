using System;
using UnityEngine;

/// <summary>
/// The event guide of the landmark and character screens: the same balloon steps as the menu
/// tutorial (a title or pointing balloon starts it, queued steps follow after their delay or on a
/// touch), keyed by the screen's part and step number. Leaving the step marked last records the
/// part as shown (FMMenuTutorialData).
/// </summary>
public class FMEventGuide : FMMenuTutorial
{
	public static string prefabName = MBResConst.UI_COMMON_PATH + "EventGuide_new";

	public FM_LandMarkPlace Place;
	public bool m_bBlockTouch;

	public void StartTitleBalloon(Enum ePart, int nStep, float fDelay, Action onEnd, Vector3 vPos, string strText,
		bool bBlock, float fTime, UIBasicSprite.Flip flip, int nScale, string strSprite)
	{
		Show(new Step { strText = strText, fDelay = fTime, bTouch = false, onNext = onEnd });
	}

	public void StartTitleBalloonForLandMarkScene(Enum ePart, int nStep, float fDelay, Action onEnd, Vector3 vPos, string strText,
		bool bBlock, float fTime, UIBasicSprite.Flip flip, int nScale)
	{
		StartTitleBalloon(ePart, nStep, fDelay, onEnd, vPos, strText, bBlock, fTime, flip, nScale, string.Empty);
	}

	public void StartBalloon(Enum ePart, int nStep, EventTutoBalloonType eType, GameObject objTarget, Vector3 vPos, string strText,
		bool bBlock, float fTime, UIBasicSprite.Flip flip, float fScale, string strSprite, bool bLast)
	{
		Show(new Step { objTarget = objTarget, strText = strText, fDelay = fTime, bTouch = true, onNext = Done(ePart, bLast) });
	}

	public void StartBalloon(EventTutoBalloonType eType, GameObject objTarget, Vector3 vPos, string strText)
	{
		Show(new Step { objTarget = objTarget, strText = strText, bTouch = true });
	}

	public void SetAutoNextStep(Enum ePart, int nStep, EventTutoBalloonType eType, GameObject objTarget, Vector3 vPos, string strText,
		bool bBlock, float fDelay, UIBasicSprite.Flip flip, float fScale)
	{
		Queue(new Step { objTarget = objTarget, strText = strText, fDelay = fDelay, bTouch = false });
	}

	public void SetTouchNextStep(Enum ePart, int nStep, EventTutoBalloonType eType, GameObject objTarget, Vector3 vPos, string strText,
		bool bBlock, float fDelay, UIBasicSprite.Flip flip, float fScale, string strSprite, bool bLast)
	{
		Queue(new Step { objTarget = objTarget, strText = strText, fDelay = fDelay, bTouch = true, onNext = Done(ePart, bLast) });
	}

	static Action Done(Enum ePart, bool bLast)
	{
		return bLast ? () => FMMenuTutorialData.Instance().SetTutoState(ePart) : (Action)null;
	}

	/// <summary>From here on a touch on the background moves the guide on.</summary>
	public void InitTouchAction()
	{
		m_bBlockTouch = false;
	}

	/// <summary>Touches on the screen under the guide are blocked while it shows.</summary>
	public void BlockTouch()
	{
		m_bBlockTouch = true;
	}
}
