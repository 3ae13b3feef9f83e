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
    }

    /// <summary>
    /// Shows the ranking of the given tab (0: friends, 1: world).
    /// </summary>
    public void SetRankView ( int tab )
    {
        m_nTab = tab;
        m_listRank.Clear ();
        m_listRank.AddRange ( MBUserInfo.Instance.listGameFriends );
        if ( !m_listRank.Contains ( MBUserInfo.Instance ) )
            m_listRank.Add ( MBUserInfo.Instance );
        m_listRank.Sort ( ( a, b ) => b.dScore.CompareTo ( a.dScore ) );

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
            element.SetFriendRank ( info, null );
        else
            element.SetWorldRank ( info, null );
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
