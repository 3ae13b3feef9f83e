using System;
using UnityEngine;

/// <summary>
/// A dice's mission: the dice (name, thumbnail) and what unlocks it; the callback runs when the
/// dialog closes.
/// </summary>
public class Popup_DiceMission : MBPopupLayer
{
    public static string StateName = MBResConst.UI_POPUP_PATH + "Popup_DiceMission";

    public UILabel m_lbName;

    [NonSerialized] public MBDiceData m_diceData;

    public void SetData ( MBDiceData diceData, Action callback )
    {
        m_diceData = diceData;
        CloseCallback = callback;
        if ( m_lbName != null && diceData != null )
            m_lbName.text = diceData.m_strName;
    }

    public void OnClickClose ()
    {
        CloseStart ();
    }
}
