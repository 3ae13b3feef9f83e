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
    // The mission's progress (count / target).
    public UILabel m_lbMission;

    [NonSerialized] public MBDiceData m_diceData;

    public void SetData ( MBDiceData diceData, Action callback )
    {
        m_diceData = diceData;
        CloseCallback = callback;
        if ( diceData == null )
            return;
        if ( m_lbName != null )
            m_lbName.text = diceData.m_strName;
        MBDiceMission mission;
        if ( m_lbMission != null && MBUserInfo.Instance.DiceMissionList.TryGetValue ( diceData.m_nId, out mission ) )
            m_lbMission.text = string.Format ( "{0}/{1}", mission.m_nCount, mission.m_nMaxCount );
    }

    public void OnClickClose ()
    {
        CloseStart ();
    }
}
