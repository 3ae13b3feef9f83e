using UnityEngine;

/// <summary>
/// Friend requests or invites received (by message type): the list of senders; accept or decline
/// each.
/// </summary>
public class MBFriendRequestPopup : MBPopupLayer
{
    public static string StateName = MBResConst.UI_POPUP_PATH + "Popup_FriendRequest";

    public UILabel m_lbTitle;
    public MBGridOptimized m_grid;

    [System.NonSerialized] public MB_SNS_MESSAGE_TYPE m_eMessageType = MB_SNS_MESSAGE_TYPE.REQUEST;

    public void SetSNSMessageType ( MB_SNS_MESSAGE_TYPE type )
    {
        m_eMessageType = type;
        if ( m_lbTitle != null )
            m_lbTitle.text = type == MB_SNS_MESSAGE_TYPE.INVITE ? MBText.popup_sns_title_invite : MBText.popup_friendsearch_title;
        int count = MBUserInfo.Instance.listPendingFriends.Count;
        if ( m_grid == null )
            return;
        while ( m_grid.Elements.Count > count )
            m_grid.RemoveObject ( m_grid.Elements.Count - 1, false );
        while ( m_grid.Elements.Count < count )
            m_grid.InsertObject ( -1, 0, false, 0f );
        m_grid.RefreshScrollElement ();
    }

    /// <summary>
    /// Accepts (or declines) the request at index.
    /// </summary>
    public void OnClickedAnswer ( int index, bool accept )
    {
        if ( index < 0 || index >= MBUserInfo.Instance.listPendingFriends.Count )
            return;
        MBFriendInfo friend = MBUserInfo.Instance.listPendingFriends[index];
        MBUtil.AddFriendRequestOrAccept ( friend.strUID, friend.strNickname, accept ? MBNetworkHTTP.FRIEND_ACTION_TYPE.ACCEPT : MBNetworkHTTP.FRIEND_ACTION_TYPE.REJECT, false, ( bool success, MBPopupLayer popup ) =>
        {
            if ( success )
            {
                MBUserInfo.Instance.listPendingFriends.Remove ( friend );
                SetSNSMessageType ( m_eMessageType );
            }
        } );
    }

    public void OnClickClose ()
    {
        CloseStart ();
    }
}
