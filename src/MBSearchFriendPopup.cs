using UnityEngine;

/// <summary>
/// Searching a player by nickname (FuncFriendSearch); the player found can be sent a friend
/// request.
/// </summary>
public class MBSearchFriendPopup : MBPopupLayer
{
    public static string StateName = MBResConst.UI_POPUP_PATH + "Popup_SearchFriend";

    public UIInput m_input;
    public UILabel m_lbResult;
    public GameObject m_objResult;

    [System.NonSerialized] public MBFriendInfo m_found;

    public void OnClickedSearch ()
    {
        if ( m_input == null || string.IsNullOrEmpty ( m_input.value ) )
            return;
        Container<MBFriendInfo> found = new Container<MBFriendInfo> ();
        MBNetworkHTTP.Instance ().StartCoroutine ( MBNetworkHTTP.Instance ().RequestFuncFriendSearch ( m_input.value.Trim (), found, new NetResponse ( ( NetResponse ret ) =>
        {
            m_found = ret.isSuccess () ? found.contents : null;
            if ( m_objResult != null )
                m_objResult.SetActive ( m_found != null );
            if ( m_lbResult != null )
                m_lbResult.text = m_found != null ? m_found.strNickname : string.Empty;
        } ) ) );
    }

    public void OnClickedRequest ()
    {
        if ( m_found == null )
            return;
        MBUtil.AddFriendRequestOrAccept ( m_found.strUID, m_found.strNickname, MBNetworkHTTP.FRIEND_ACTION_TYPE.REQUEST, false, null );
    }

    public void OnClickClose ()
    {
        CloseStart ();
    }
}
