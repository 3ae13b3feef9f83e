using System;
using UnityEngine;

/// <summary>
/// An achievement (clan mission) reached: its title and reward; the callback runs when the dialog closes.
/// </summary>
public class Popup_Achievement : MBPopupLayer
{
    public static string StateName = MBResConst.UI_POPUP_PATH + "Popup_Achievement";

    // The achievement's title and reward.
    public UILabel m_lbTitle;
    public UILabel m_lbReward;

    [NonSerialized] public MBMissionData m_missionData;

    public void SetData ( MBMissionData missionData, Action callback )
    {
        m_missionData = missionData;
        CloseCallback = callback;
        if ( missionData == null )
            return;
        if ( m_lbTitle != null )
            m_lbTitle.text = missionData.m_strTitle;
        if ( m_lbReward != null )
            m_lbReward.text = string.Format ( "{0} x{1}", missionData.m_rewardType, missionData.m_rewardAmount );
    }

    public void OnClickClose ()
    {
        CloseStart ();
    }
}
