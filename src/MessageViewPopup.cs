/*
 * Fills the sender, time and message labels from a MessageInfo and closes through CloseStart when
 * its close button is pressed. Labels that are not assigned are skipped, and a null info leaves
 * every label as it was.
 */
using System;
using UnityEngine;

/// <summary>
/// A received message: sender, time and text.
/// </summary>
public class MessageViewPopup : MBPopupLayer
{
    public static string StateName = MBResConst.UI_POPUP_PATH + "Popup_MessageView";

    public UILabel m_lbSender;
    public UILabel m_lbTime;
    public UILabel m_lbMessage;

    public void SetData ( MessageInfo info, Action<MessageInfo> onDelete )
    {
        if ( info == null )
            return;
        if ( m_lbSender != null )
            m_lbSender.text = info.m_senderName;
        if ( m_lbTime != null )
            m_lbTime.text = info.m_sendTime.ToString ( "yyyy-MM-dd HH:mm" );
        if ( m_lbMessage != null )
            m_lbMessage.text = info.m_message;
    }

    public void OnClickClose ()
    {
        CloseStart ();
    }
}
