using System;
using UnityEngine;

/// <summary>
/// The open channel changed after a game: up (StateName, after a grade-up) or down (StateName_01),
/// from the old channel to the current one. The callback runs when the dialog closes.
/// </summary>
public class Popup_ChannelChange : MBPopupLayer
{
    public static string StateName = MBResConst.UI_POPUP_PATH + "Popup_ChannelChange_Up";
    public static string StateName_01 = MBResConst.UI_POPUP_PATH + "Popup_ChannelChange_Down";

    public UILabel m_lbOldChannel;
    public UILabel m_lbNewChannel;

    public void SetData ( int oldChannel, Action callback )
    {
        CloseCallback = callback;
        if ( m_lbOldChannel != null )
            m_lbOldChannel.text = MBUtil.GetChannelName ( oldChannel );
        if ( m_lbNewChannel != null )
            m_lbNewChannel.text = MBUtil.GetChannelName ( MBGamePlayManager.Instance ().GetTopOpenChannel () );
    }

    public void OnClickClose ()
    {
        CloseStart ();
    }
}
