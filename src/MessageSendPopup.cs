using UnityEngine;

/// <summary>
/// Writing a reply to a message: the text typed is sent to the message's sender, then the dialog
/// closes.
/// </summary>
public class MessageSendPopup : MBPopupLayer
{
    public static string StateName = MBResConst.UI_POPUP_PATH + "Popup_MessageSend";

    public UIInput m_input;

    [System.NonSerialized] public MessageInfo m_replyTo;

    public void OnClickedSend ()
    {
        if ( m_replyTo == null || m_input == null || string.IsNullOrEmpty ( m_input.value ) )
            return;
        MBNetworkHTTP.Instance ().StartCoroutine ( MBNetworkHTTP.Instance ().RequestFuncSendMessage ( m_replyTo.m_sendUid, m_replyTo.m_idx, m_input.value, new NetResponse ( ( NetResponse ret ) =>
        {
            if ( ret.isSuccess () )
                CloseStart ();
        } ) ) );
    }

    public void OnClickClose ()
    {
        CloseStart ();
    }
}
