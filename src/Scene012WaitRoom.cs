using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Wait room scene. It opens on the channel panel (m_objChannel, Scene011MakeRoom: mode, channel,
/// quick match or private room) and switches to the room once the server has joined the player
/// to one (OnWaitRoomMode): seats with players, AI and invites, ready state and timers, room item
/// purchases, the friend list and chat. The owner starts the round; the server then starts the
/// game. Back leaves the room (SendExitRoom) or, on the channel panel, the scene.
/// </summary>
public class Scene012WaitRoom : MBSceneUIState
{
    // Mode the scene opens in (set before the scene is changed to).
    public static WAIT_ROOM_MODE OpenState = WAIT_ROOM_MODE.eChannel;
    // Seconds a player / the owner has to get ready (from the join-room reply).
    public static float WAITFORREADYTIME = 30f;
    public static float WAITFORREADYTIME_OWNER = 30f;
    // Back in the room after a game (rewait).
    public static bool m_bRewait = false;
    // Game start received; the scene is being left for the game.
    public static bool m_isStartGame = false;
    // Uid per wait position before the last room info, to tell who joined.
    public static Dictionary<int, string> m_charDataBefore = new Dictionary<int, string> ();

    [NonSerialized] public WAIT_ROOM_MODE m_eState = WAIT_ROOM_MODE.eChannel;

    // The channel panel.
    public Scene011MakeRoom m_objChannel;
    // The room panel.
    public GameObject m_objWaitRoom;
    // Tutorial highlight over the channel list.
    public GameObject m_objTutorialEffectForChannel;
    // Chat and emoticons of the room.
    public FMChat m_chat;

    // Room: seat labels (by wait position), ready state, timer, matching text, room items.
    public List<UILabel> m_listSeatName = new List<UILabel> ();
    public List<GameObject> m_listSeatReady = new List<GameObject> ();
    public UILabel m_lbRemainTime;
    public UILabel m_lbMatching;
    public GameObject m_objReadyButton;
    public GameObject m_objStartButton;
    public List<WaitRoomItemUI> m_listRoomItem = new List<WaitRoomItemUI> ();
    public GameObject m_objAlertBuyIn;
    public UILabel m_lbAlertBuyIn;

    // Repeated room item purchase offered by the server.
    [NonSerialized] public bool IsRepeatBuyItem = false;
    // Exit sent, waiting for the server's answer.
    [NonSerialized] public bool IsWaitingExitRoom = false;

    [NonSerialized] public bool m_bTcpConnect = false;
    [NonSerialized] public int m_nRemainTime = -1;
    [NonSerialized] public List<WaitRoomFriendInfo> m_listFriendInfo = new List<WaitRoomFriendInfo> ();
    // Seat state per wait position.
    [NonSerialized] public Dictionary<int, byte> m_dicSeatState = new Dictionary<int, byte> ();
    // Invites sent and not answered yet (uid -> seat).
    private readonly Dictionary<string, int> m_dicInviteWaiting = new Dictionary<string, int> ();
    private Action m_onInviteSuccess;
    private Action m_onInviteFailed;

    private Popup_UserInfo m_userInfoPopup;
    private MBSelectInviteFriendPopup m_invitePopup;
    private MBPopupLayer m_inviteFailPopup;
    private MBPopupLayer m_alertRepeatPopup;
    private float m_fAlertBuyInTime = 0f;

    protected override void Start ()
    {
        base.Start ();
        m_isStartGame = false;
        if ( m_objChannel == null )
            m_objChannel = GetComponentInChildren<Scene011MakeRoom> ( true );

        if ( OpenState == WAIT_ROOM_MODE.eWaitRoom )
        {
            // Back from a game: the room is still there, ask the server for it again.
            OnWaitRoomMode ( true );
            if ( MBNetworkTcpManager.Instance ().IsConnected () )
                MBNetworkTCP.SendRoomInfo ();
        }
        else
        {
            OnWaitRoomMode ( false );
        }
    }

    protected override void Update ()
    {
        base.Update ();

        // The channel panel picks a room (join pressed) or gives up joining.
        if ( m_objChannel != null )
        {
            if ( m_eState == WAIT_ROOM_MODE.eChannel && m_objChannel.ClickJoinRoom )
                m_eState = WAIT_ROOM_MODE.ePickRoom;
            else if ( ( m_eState == WAIT_ROOM_MODE.ePickRoom || m_eState == WAIT_ROOM_MODE.eDirectGame ) && !m_objChannel.ClickJoinRoom && !m_bTcpConnect )
                m_eState = WAIT_ROOM_MODE.eChannel;
        }
        if ( m_fAlertBuyInTime > 0f )
        {
            m_fAlertBuyInTime -= Time.deltaTime;
            if ( m_fAlertBuyInTime <= 0f && m_objAlertBuyIn != null )
                m_objAlertBuyIn.SetActive ( false );
        }
    }

    /// <summary>
    /// True while the channel panel is shown (not in a room).
    /// </summary>
    public bool IsOpenSelectChannel ()
    {
        return m_eState != WAIT_ROOM_MODE.eWaitRoom;
    }

    /// <summary>
    /// Shows the room (true) or the channel panel (false).
    /// </summary>
    public void OnWaitRoomMode ( bool bWaitRoom )
    {
        m_eState = bWaitRoom ? WAIT_ROOM_MODE.eWaitRoom : WAIT_ROOM_MODE.eChannel;
        OpenState = m_eState;
        IsWaitingExitRoom = false;
        if ( m_objWaitRoom != null )
            m_objWaitRoom.SetActive ( bWaitRoom );
        if ( m_objChannel != null )
            m_objChannel.gameObject.SetActive ( !bWaitRoom );
        if ( m_chat != null )
        {
            m_chat.gameObject.SetActive ( bWaitRoom );
            if ( !bWaitRoom )
                m_chat.m_roomData = null;
        }
    }

    /// <summary>
    /// The TCP connection is up (or down); the channel panel starts joining the room once it is.
    /// </summary>
    public void SetTcpConnect ( bool bConnect )
    {
        m_bTcpConnect = bConnect;
        if ( m_objChannel != null )
            m_objChannel.TcpConnect = bConnect;
        // Connected from the channel panel: a game is being joined from it, so the join reply
        // opens the room.
        if ( bConnect && IsOpenSelectChannel () )
            m_eState = WAIT_ROOM_MODE.eDirectGame;
    }

    /// <summary>
    /// The room was joined: the room state starts fresh.
    /// </summary>
    public void TcpConnectInit ()
    {
        if ( m_objChannel != null )
            m_objChannel.TcpConnectInit ();
        m_nRemainTime = -1;
        m_dicInviteWaiting.Clear ();
        IsRepeatBuyItem = false;
    }

    public void ClearRoomInfo ()
    {
        m_dicSeatState.Clear ();
        m_listFriendInfo.Clear ();
        for ( int i = 0; i < m_listSeatName.Count; i++ )
        {
            if ( m_listSeatName[i] != null )
                m_listSeatName[i].text = string.Empty;
        }
        for ( int i = 0; i < m_listSeatReady.Count; i++ )
        {
            if ( m_listSeatReady[i] != null )
                m_listSeatReady[i].SetActive ( false );
        }
    }

    public void SetNewTeamSeatReady ( bool bReady )
    {
    }

    public void ChangeTeamTypeToWaitCharacterUI ()
    {
        SetMatchingInfo ();
    }

    public void RecvWaitPositionStateInfo ( int nNumber, Dictionary<int, byte> charDic )
    {
        m_dicSeatState.Clear ();
        if ( charDic == null )
            return;
        foreach ( KeyValuePair<int, byte> pair in charDic )
            m_dicSeatState[pair.Key] = pair.Value;
    }

    /// <summary>
    /// Redraws the seats from the room info the server sent.
    /// </summary>
    public void RefreshRoomPlayerInfo ( bool bRefreshAll, bool bChannelChange, bool bMasterChange )
    {
        ClearSeatLabels ();
        List<MBChessManRoomInfo> roomInfo = MBChessManManager.Instance ().l_ChessManRoomInfo;
        if ( roomInfo == null )
            return;

        for ( int i = 0; i < roomInfo.Count; i++ )
        {
            int pos = roomInfo[i].byWaitPosition;
            if ( pos >= 0 && pos < m_listSeatName.Count && m_listSeatName[pos] != null )
                m_listSeatName[pos].text = roomInfo[i].str_uid;
        }

        // The room's chat and emoticons speak for the player's own seat.
        MBChessManRoomInfo mine = MBChessManManager.Instance ().GetMyRoomInfo ();
        if ( m_chat != null && mine != null && mine.str_uid == MBUserInfo.Instance.strUID && m_chat.m_roomData != mine )
            m_chat.Set ( mine );

        bool isOwner = MBGamePlayManager.Instance ().IsEchoServerRole ();
        if ( m_objStartButton != null )
            m_objStartButton.SetActive ( isOwner );
        if ( m_objReadyButton != null )
            m_objReadyButton.SetActive ( !isOwner );
    }

    private void ClearSeatLabels ()
    {
        for ( int i = 0; i < m_listSeatName.Count; i++ )
        {
            if ( m_listSeatName[i] != null )
                m_listSeatName[i].text = string.Empty;
        }
    }

    public void RecvCommRoomInfo_Finished ( bool bRoomChange )
    {
    }

    public void SetMatchingInfo ()
    {
        if ( m_lbMatching != null )
            m_lbMatching.text = MBGamePlayManager.Instance ().ePlayType == MB_TYPE_PLAY.TEAM ? MBText.make_room_play_mode_team : string.Empty;
    }

    public void MatchingColorChange ( MB_TEAM team )
    {
        if ( m_lbMatching != null )
            m_lbMatching.color = ( team == MB_TEAM.TEAM_A_1 || team == MB_TEAM.TEAM_A_2 ) ? Color.red : Color.blue;
    }

    public void SetRemainTime ( int nRemainTime )
    {
        m_nRemainTime = nRemainTime;
        if ( m_lbRemainTime != null )
            m_lbRemainTime.text = nRemainTime.ToString ();
    }

    public void SetFriendListinfo ( List<WaitRoomFriendInfo> list )
    {
        m_listFriendInfo.Clear ();
        if ( list != null )
            m_listFriendInfo.AddRange ( list );
    }

    // --- ready / start / exit ---------------------------------------------------------------

    /// <summary>
    /// Owner's start button: asks the server to start the round.
    /// </summary>
    public void OnClickedStart ()
    {
        MBNetworkTCP.SendRoomGameStart ();
    }

    // The player never sets ready here (the room starts from the owner's start button).
    public void FalseReadyState ()
    {
    }

    public void SendExitRoom ()
    {
        IsWaitingExitRoom = true;
        MBNetworkTCP.SendExitRoom ();
    }

    /// <summary>
    /// The server let the player out of the room: back to the channel panel.
    /// </summary>
    public void RecvExitRoom ()
    {
        IsWaitingExitRoom = false;
        m_bTcpConnect = false;
        if ( MBNetworkTcpManager.Instance ().IsConnected () )
        {
            MBNetworkTcpManager.Instance ().Init ();
            MBNetworkTcpManager.Instance ().Disconnect ();
        }
        ClearRoomInfo ();
        OnWaitRoomMode ( false );
        TcpConnectInit ();
    }

    /// <summary>
    /// Back key / back button on the channel panel: leaves the wait room for the main menu.
    /// </summary>
    public void ExitSceneCheck ()
    {
        if ( m_eState == WAIT_ROOM_MODE.eWaitRoom )
        {
            SendExitRoom ();
            return;
        }
        if ( MBNetworkTcpManager.Instance ().IsConnected () )
            MBNetworkTcpManager.Instance ().Disconnect ();
        MBSceneManager.Instance ().ChangeScene ( MB_SCENE._010_MAIN_MENU );
    }

    public override void OnClickedBackKey ()
    {
        if ( IsOpenSelectChannel () )
        {
            if ( m_objChannel != null )
                m_objChannel.OnClickedBackKey ();
            else
                ExitSceneCheck ();
            return;
        }
        SendExitRoom ();
    }

    /// <summary>
    /// Sends one wait-room request. param: eSeatState (seat, SEAT_STATE), eRepurchase (none).
    /// </summary>
    public void SendNetworkReq ( WAIT_ROOM_NETWORK eType, List<object> param )
    {
        if ( !MBNetworkTcpManager.Instance ().IsConnected () )
            return;

        switch ( eType )
        {
            case WAIT_ROOM_NETWORK.eSeatState:
                {
                    int seat = Convert.ToInt32 ( param[0] );
                    m_dicSeatState[seat] = (byte)(SEAT_STATE)param[1];
                    MBNetworkTCP.SendRoomInfo ();
                }
                break;
            case WAIT_ROOM_NETWORK.eRepurchase:
                MBNetworkTCP.SendRoomItemRepurchase ();
                break;
        }
    }

    public void ServerMatchingError ( byte errorCode )
    {
        MBUIStateManager.Instance.PushPopupBasic1BtnOk ( string.Empty, string.Format ( "{0} ({1})", MBText.waitroom_invite_error_offline, errorCode ), 2, 34, false, false, false );
    }

    // --- invites ----------------------------------------------------------------------------

    /// <summary>
    /// An open seat's button (not the player's own or another player's): the friends who can be
    /// invited are asked for, then the seat is marked as choosing and the friend list opens.
    /// </summary>
    public void OnClickedSeat ( int slotNum )
    {
        byte state;
        if ( !m_dicSeatState.TryGetValue ( slotNum, out state ) || state != (byte)SEAT_STATE.eOpen
            || MBChessManManager.Instance ().l_ChessManRoomInfo.Exists ( info => info.byWaitPosition == slotNum && !info.bAI ) )
            return;
        StartCoroutine ( MBNetworkHTTP.Instance ().RequestFuncSNSFriendAtWaitRoom ( () =>
        {
            m_dicSeatState[slotNum] = (byte)SEAT_STATE.eInviteSelecting;
            m_invitePopup = MBUIStateManager.Instance.PushInviteFriendFromWaitRoomPopup ( slotNum, (int)GENDER_TYPE.ALL );
        } ) );
    }

    public void OnClickedInviteFriend ( MBFriendInfo friendInfo, int slotNum, Action onSuccess, Action onFailed )
    {
        if ( friendInfo == null )
            return;
        SendInvite ( friendInfo.strUID, slotNum, 0, onSuccess, onFailed );
    }

    public void OnClickedRecommendFriend ( FMRecommandCoupleInfo recommendInfo, int slotNum, string inviteMessage, Action onSuccess, Action onFailed )
    {
        if ( recommendInfo == null )
            return;
        SendInvite ( recommendInfo.uid.ToString (), slotNum, 1, onSuccess, onFailed );
    }

    private void SendInvite ( string uid, int slotNum, int recommend, Action onSuccess, Action onFailed )
    {
        if ( !MBNetworkTcpManager.Instance ().IsConnected () )
        {
            if ( onFailed != null )
                onFailed ();
            return;
        }

        m_dicInviteWaiting[uid] = slotNum;
        m_onInviteSuccess = onSuccess;
        m_onInviteFailed = onFailed;
        m_dicSeatState[slotNum] = (byte)SEAT_STATE.eInviteWaiting;
        MBNetworkTCP.SendInviteFriend ( uid, slotNum, recommend );
    }

    public bool IsInviteWaiting ( string uid )
    {
        return uid != null && m_dicInviteWaiting.ContainsKey ( uid );
    }

    /// <summary>
    /// The server's answer to an invite that was sent.
    /// </summary>
    public void RecvInviteRequest ( bool bOK )
    {
        Action callback = bOK ? m_onInviteSuccess : m_onInviteFailed;
        m_onInviteSuccess = null;
        m_onInviteFailed = null;
        if ( !bOK )
            m_dicInviteWaiting.Clear ();
        if ( callback != null )
            callback ();
    }

    public void RecvInviteCancel ( bool bOK )
    {
        if ( bOK )
            m_dicInviteWaiting.Clear ();
    }

    public void CloseInvitePopup ()
    {
        if ( m_invitePopup != null && !m_invitePopup.IsCloseStart () )
            m_invitePopup.CloseStart ();
        m_invitePopup = null;
    }

    /// <summary>
    /// Closes the "invite failed" notice if it is open; true when one was closed.
    /// </summary>
    public bool HideInviteFailPopup ()
    {
        if ( m_inviteFailPopup == null || m_inviteFailPopup.IsCloseStart () )
            return false;
        m_inviteFailPopup.CloseStart ();
        m_inviteFailPopup = null;
        return true;
    }

    // --- profiles ---------------------------------------------------------------------------

    public void RecvUserInfoWaitRoom ( Popup_UserInfo.UserInfo userInfo )
    {
        if ( userInfo == null )
            return;
        CloseUserInfoPopup ();
        m_userInfoPopup = MBUIStateManager.Instance.PushPopupUserInfo ( null );
        if ( m_userInfoPopup != null )
            m_userInfoPopup.SetWaitRoomInfo ( userInfo );
    }

    public bool isOpenUserInfoPopup ()
    {
        return m_userInfoPopup != null && m_userInfoPopup.gameObject.activeInHierarchy;
    }

    public void CloseUserInfoPopup ()
    {
        if ( m_userInfoPopup != null )
            m_userInfoPopup.CloseStart ();
        m_userInfoPopup = null;
    }

    // --- room items -------------------------------------------------------------------------

    public void RecvResultRoomBuyItem ( int nMoney, byte pos, bool bGameUse, bool isMadeCard, bool bCardItem )
    {
        if ( pos < m_listRoomItem.Count && m_listRoomItem[pos] != null )
            m_listRoomItem[pos].m_eButtonState = WAIT_ROOM_ITEM_BTN_STATE.eGotit;
    }

    public void RecvResultRoomBuyItem_Failed ()
    {
        MBUIStateManager.Instance.PushPopupBasic1BtnOk ( string.Empty, MBText.competition_shop_buy_fail_text, 2, 34, false, false, false );
    }

    public void RecvRoomItemRepurchase ( byte pos )
    {
        if ( !IsRepeatBuyItem )
            return;
        CloseAlertRepeatPopup ();
        MBBasicBtn2Popup popup = MBUIStateManager.Instance.PushPopupBasic2BtnOkOrCancel ( MBText.button_buy_repeat, MBText.buy_repeat_txt );
        popup.m_onBtn0 = () => SendNetworkReq ( WAIT_ROOM_NETWORK.eRepurchase, null );
        m_alertRepeatPopup = popup;
    }

    public void RecvRoomItemFree ( bool bFree )
    {
        for ( int i = 0; i < m_listRoomItem.Count; i++ )
        {
            if ( m_listRoomItem[i] != null && m_listRoomItem[i].lbPrice != null && bFree )
                m_listRoomItem[i].lbPrice.text = "0";
        }
    }

    public void CloseAlertRepeatPopup ()
    {
        if ( m_alertRepeatPopup != null && !m_alertRepeatPopup.IsCloseStart () )
            m_alertRepeatPopup.CloseStart ();
        m_alertRepeatPopup = null;
    }

    /// <summary>
    /// Shows a short buy-in notice for the given number of seconds.
    /// </summary>
    public void AlertBuyIn ( float fTime, string text )
    {
        if ( m_lbAlertBuyIn != null )
            m_lbAlertBuyIn.text = text;
        if ( m_objAlertBuyIn != null )
            m_objAlertBuyIn.SetActive ( true );
        m_fAlertBuyInTime = fTime;
    }
}
