using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The ranking panel of the main menu: friend ranking (tab 0) and world ranking (tab 1), one
/// ElementRankUser per row, and the profile view (m_userInfo) opened from a row or "my info".
/// </summary>
public class MBRankViewTab : MonoBehaviour
{
    public MBUiTab m_uiTabRank;
    public MBGridOptimized m_gridRanking;
    // Profile view of the panel (loaded on first use).
    [System.NonSerialized] public Popup_UserInfo m_userInfo;

    // Kakao event period for the ranking rows (event tag on the send button).
    [System.NonSerialized] public bool m_isKakaoEventTimeForEvent = false;
    [System.NonSerialized] public KakaoOptionParam m_kakaoOptionParamEvent;

    // Rows shown, in rank order.
    [System.NonSerialized] public List<MBFriendInfo> m_listRank = new List<MBFriendInfo> ();
    private int m_nTab = 0;

    void Start ()
    {
        if ( m_gridRanking != null )
            m_gridRanking.OnElementUpdate = OnElementUpdate;
        SetRankView ( m_uiTabRank != null ? m_uiTabRank.SelectIndex : 0 );
        // The game server's ranking of the friends (scores and ranks) redraws the view when it has come.
        StartCoroutine ( MBNetworkHTTP.Instance ().RequestFuncFriendsListWorld () );
    }

    /// <summary>
    /// Shows the ranking of the given tab (0: friends, 1: world).
    /// </summary>
    public void SetRankView ( int tab )
    {
        m_nTab = tab;
        m_listRank.Clear ();
        m_listRank.AddRange ( LeaderBoardForKakao.FriendRanksGameServerBuffer );

        if ( m_gridRanking == null )
            return;
        m_gridRanking.OnElementUpdate = OnElementUpdate;
        while ( m_gridRanking.Elements.Count > m_listRank.Count )
            m_gridRanking.RemoveObject ( m_gridRanking.Elements.Count - 1, false );
        while ( m_gridRanking.Elements.Count < m_listRank.Count )
            m_gridRanking.InsertObject ( -1, 0, false, 0f );
        m_gridRanking.SetScroll ( 0, false, false, 5f, null );
        m_gridRanking.RefreshScrollElement ();
    }

    public void RefreshRankView ()
    {
        SetRankView ( m_nTab );
    }

    private void OnElementUpdate ( int index, int type, GameObject obj )
    {
        if ( obj == null || index < 0 || index >= m_listRank.Count )
            return;
        ElementRankUser element = obj.GetComponent<ElementRankUser> ();
        if ( element == null )
            return;
        MBFriendInfo info = m_listRank[index];
        if ( m_nTab == 0 )
            element.SetFriendRank ( info, () => OpenUserInfoView ( info ) );
        else
            element.SetWorldRank ( info, () => OpenUserInfoView ( info ) );
    }

    /// <summary>
    /// A row's profile: the player's own as from the top bar, a friend's from the server's reply
    /// (FuncFriendUserInfo_v3) in the panel's profile view.
    /// </summary>
    private void OpenUserInfoView ( MBFriendInfo info )
    {
        if ( info == MBUserInfo.Instance )
        {
            OpenMyInfoView ();
            return;
        }
        if ( m_userInfo == null )
        {
            GameObject obj = MBUtil.LoadPrefabOrigTransform ( Popup_UserInfo.StateName_01 );
            m_userInfo = obj.GetComponent<Popup_UserInfo> ();
            obj.SetActive ( false );
        }
        StartCoroutine ( MBNetworkHTTP.Instance ().RequestFuncFriendUserInfoInMenu ( info, m_userInfo, null, false, m_nTab == 0 ) );
    }

    /// <summary>
    /// Opens the player's own profile.
    /// </summary>
    public void OpenMyInfoView ()
    {
        MBTopInfomation.Instance.OpenUserInfoView ( MBUserInfo.Instance, true );
    }

    public void CloseUserInfoView ()
    {
        if ( m_userInfo != null && m_userInfo.gameObject.activeInHierarchy )
            m_userInfo.CloseStart ();
    }
}
