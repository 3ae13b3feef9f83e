/*
 * Shows received friend requests or invites. The title depends on the message type. The grid is
 * resized to the number of pending friends and then refreshed.
 */
using UnityEngine;

/// <summary>
/// Friend requests or invites received (by message type): the list of senders.
/// </summary>
public class MBFriendRequestPopup : MBPopupLayer
{
    public static string StateName = MBResConst.UI_POPUP_PATH + "Popup_FriendRequest";

    public UILabel m_lbTitle;
    public MBGridOptimized m_grid;

    public void SetSNSMessageType ( MB_SNS_MESSAGE_TYPE type )
    {
        // The title is set even when the grid reference is missing.
        if ( m_lbTitle != null )
            m_lbTitle.text = type == MB_SNS_MESSAGE_TYPE.INVITE ? MBText.popup_sns_title_invite : MBText.popup_friendsearch_title;
        int count = MBUserInfo.Instance.listPendingFriends.Count;
        if ( m_grid == null )
            return;
        // Extra elements are removed from the end, and missing ones are appended, until the grid
        // count equals the pending-friend count.
        while ( m_grid.Elements.Count > count )
            m_grid.RemoveObject ( m_grid.Elements.Count - 1, false );
        while ( m_grid.Elements.Count < count )
            m_grid.InsertObject ( -1, 0, false, 0f );
        m_grid.RefreshScrollElement ();
    }

    public void OnClickClose ()
    {
        CloseStart ();
    }
}
