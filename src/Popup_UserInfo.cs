using System;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// A player's profile: nickname, level, best score, wins/losses, character and dice, best nations
/// and competition record. Opened from the ranking/top bar (SetInRank, with the profile reply),
/// in the wait room (from the room's user-info packet) and in the game (SetData with a seat).
/// </summary>
public class Popup_UserInfo : MBInGamePopupUi
{
    public static string StateName = MBResConst.UI_POPUP_PATH + "Popup_UserInfo";
    // The profile view of the top bar / ranking (loaded, not pushed).
    public static string StateName_01 = MBResConst.UI_POPUP_PATH + "Popup_UserInfo_Menu";
    // The in-game profile (MBPopupManager's USER_INFO popup).
    public static string StateName_InGame = MBResConst.LOCAL_ASSET_BUNDLE_PATH + "Prefab/UIPopup/Popup_UserInfo_0516";

    /// <summary>
    /// One card of a best nation.
    /// </summary>
    public class BestNationCardInfo
    {
        public int nId;
        public byte byGrade;
        public byte byLevel;
        public double dPrice;
    }

    /// <summary>
    /// One of the player's best nations with its cards.
    /// </summary>
    public class BestNationInfo
    {
        public byte byNationCode;
        public List<BestNationCardInfo> listCardInfo = new List<BestNationCardInfo> ();
    }

    /// <summary>
    /// The profile a room's user-info packet carries.
    /// </summary>
    public class UserInfo
    {
        public byte eOrder;
        public string strUID;
        public string cUserPicUrl;
        public int nCharacterId;
        public byte byCharacterLevel;
        public byte byNationState;
        public List<byte> listByCharacterSkill = new List<byte> ();
        public int nDiceId;
        public byte byDiceLevel;
        public List<byte> listByDiceSkill = new List<byte> ();
        public byte byGrade;
        public double dWeeklyBest;
        public double dTotalBest;
        public int nWinCount;
        public int nLoseCount;
        public byte byLandmarkStarAverage;
        public int nLandmarkTotalCount;
        public int nLandmarkUseCount;
        public List<BestNationInfo> listBestNationInfo = new List<BestNationInfo> ();
        public double dTotalSumPriceBdDeck;
        public int nCmptWinCount;
        public int nCmptDefeatCount;
        public int nCmptWinPoint;
        public int nCmptHighWinPoint;
        public int nCmptWinStreak;
        public List<int> m_listAlly = new List<int> ();
    }

    public UILabel m_lbNickname;
    public UILabel m_lbLevel;
    public UILabel m_lbWeeklyBest;
    public UILabel m_lbTotalBest;
    public UILabel m_lbWinLose;
    public UILabel m_lbCompetition;
    public UILabel m_lbDeckPrice;

    // Runs after the profile was closed.
    [NonSerialized] public Action CloseCallback;
    // What is shown.
    [NonSerialized] public MBFriendInfo m_friendInfo;
    [NonSerialized] public UserInfo m_userInfo;
    [NonSerialized] public MBChessMan m_chessMan;
    [NonSerialized] public bool m_bMe = false;

    private bool m_bClosing = false;

    public bool IsOpen ()
    {
        return gameObject.activeInHierarchy && !m_bClosing;
    }

    /// <summary>
    /// In the game: the profile of the player on a seat.
    /// </summary>
    public void SetData ( MBChessMan chessMan, UserInfo userInfo )
    {
        m_chessMan = chessMan;
        m_bClosing = false;
        if ( userInfo != null )
            SetWaitRoomInfo ( userInfo );
        if ( chessMan != null )
        {
            SetText ( m_lbNickname, chessMan.str_Name );
            m_bMe = chessMan == MBChessManManager.Instance ().GetLocalUser ();
        }
    }

    /// <summary>
    /// In the wait room: the profile the server sent for a seat.
    /// </summary>
    public void SetWaitRoomInfo ( UserInfo userInfo )
    {
        m_userInfo = userInfo;
        m_bClosing = false;
        if ( userInfo == null )
            return;
        SetText ( m_lbLevel, userInfo.byCharacterLevel.ToString () );
        SetText ( m_lbWeeklyBest, MBUtil.GetCommaNumber ( userInfo.dWeeklyBest ) );
        SetText ( m_lbTotalBest, MBUtil.GetCommaNumber ( userInfo.dTotalBest ) );
        SetText ( m_lbWinLose, string.Format ( "{0} / {1}", userInfo.nWinCount, userInfo.nLoseCount ) );
        SetText ( m_lbCompetition, string.Format ( "{0} / {1}", userInfo.nCmptWinCount, userInfo.nCmptDefeatCount ) );
        SetText ( m_lbDeckPrice, MBUtil.GetCommaNumber ( userInfo.dTotalSumPriceBdDeck ) );
    }

    /// <summary>
    /// From the ranking / top bar: shows the profile reply (FuncFriendUserInfo_v3) of a friend or
    /// of the player, and opens the view.
    /// </summary>
    public void SetInRank ( JSONNode retdata, MBFriendInfo friend, bool isMe, bool friendRanking, bool isCompetition )
    {
        m_friendInfo = friend;
        m_bMe = isMe;
        m_bClosing = false;
        m_bFinished = false;
        gameObject.SetActive ( true );

        if ( friend != null )
        {
            SetText ( m_lbNickname, friend.strNickname );
            SetText ( m_lbLevel, friend.nLevel.Val.ToString () );
            SetText ( m_lbWeeklyBest, MBUtil.GetCommaNumber ( friend.dScore ) );
        }
        if ( retdata == null )
            return;

        // The reply carries the same profile fields as FuncFriendUserInfo.
        if ( retdata["nickname"] != null )
            SetText ( m_lbNickname, retdata["nickname"].Value );
        if ( retdata["character_level"] != null )
            SetText ( m_lbLevel, retdata["character_level"].AsInt.ToString () );
        if ( retdata["top_win_point"] != null )
            SetText ( m_lbTotalBest, MBUtil.GetCommaNumber ( retdata["top_win_point"].AsInt ) );
        if ( retdata["total_win_point"] != null )
            SetText ( m_lbWeeklyBest, MBUtil.GetCommaNumber ( retdata["total_win_point"].AsInt ) );
        if ( retdata["win_rate"] != null )
            SetText ( m_lbWinLose, string.Format ( "{0}%", retdata["win_rate"].AsInt ) );
        if ( retdata["bdcard_total_price"] != null )
            SetText ( m_lbDeckPrice, MBUtil.GetCommaNumber ( retdata["bdcard_total_price"].AsDouble ) );
    }

    private static void SetText ( UILabel label, string text )
    {
        if ( label != null )
            label.text = text;
    }

    public void OnClickClose ()
    {
        CloseStart ();
    }

    /// <summary>
    /// Closes the profile: a pushed profile leaves the dialog stack; the reusable views are only
    /// hidden. CloseCallback runs after.
    /// </summary>
    public override void CloseStart ()
    {
        if ( m_bClosing )
            return;
        m_bClosing = true;

        if ( MBUIStateManager.Instance.ContainsState ( this ) )
            MBUIStateManager.Instance.PopState ( this );
        else
            RemovePopup ();

        if ( CloseCallback != null )
            CloseCallback ();
    }
}
