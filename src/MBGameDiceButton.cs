using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The dice button of the game screen: enabled only when the local player may roll; a press
/// moves the game to DICE_PRESSED, where the roll request goes out.
/// </summary>
public class MBGameDiceButton : MonoBehaviour
{
	public DICE_BUTTON_TYPE emDiceButtonType;
	public bool bFeverArrow;
	public bool m_bPressing;
	public bool m_bEnable;
	public bool m_bLandMoveCountVisible;
	public bool IsPressed { get; private set; }

	/// <summary>The prefab of the event tutorial balloon shown over the dice.</summary>
	public static string GetEventTutorialResName() { return MBResConst.BUNDLE_INGAME_PATH + "EventTutorialBalloon"; }

	public void Enable(bool bEnable, bool bEffect = false)
	{
		m_bEnable = bEnable;
		if (bEnable) IsPressed = false;
	}

	/// <summary>The player pressed (bPress) or released the button; a release rolls.</summary>
	public void DicePress(bool bPress, bool bRelease)
	{
		if (!m_bEnable) return;
		m_bPressing = bPress;
		if (bRelease)
		{
			IsPressed = true;
			m_bPressing = false;
			m_bEnable = false;
			MBGamePlayManager.Instance().ChangeGameState(MB_GAME_STATE.DICE_PRESSED);
		}
	}

	public void SetDiceGaugeOff() { m_bPressing = false; }
	public void ShowLandMoveCount(bool bShow) { m_bLandMoveCountVisible = bShow; }
}
