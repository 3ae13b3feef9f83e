/*
 * Fills one row of the friends-mission list from a mission's runtime info and its table entry, and
 * handles the row's buttons. The row has two layouts: a compact one for the main menu and a fuller
 * one for the character-management screen. SetData must run first, because it stores the
 * character, the mission and the owner references that every later call reads, then looks up
 * m_tableData by mission ID and picks a layout. The move button jumps to the screen tied to the
 * mission's link, then closes or folds whichever owner popup was given. The reward button either
 * routes the main menu to the character-management scene or asks the server for the reward. On
 * success it marks the mission rewarded, grants or mails the reward and redraws the row.
 */
using UnityEngine;

public class FMFriendsMissionListItem : MonoBehaviour {
    // Inspector UI...
    public UILabel              m_lbInfo;
    public GameObject           m_goBtnMove;
    public GameObject           m_goBtnReward;
    public GameObject           m_goBtnComplete;
    public UILabel              m_lbTitle;
    public UISlider             m_slGage;
    public UILabel              m_lbGage;
    public GameObject           m_goBtnMoveOff;
    public GameObject           m_goStamp;
    public GameObject           m_goRewardTypeSelectorParent;
    public UISprite             m_sprRewardIcon;
    public UILabel              m_lbRewardAmount;
    public UISprite             m_sprIcon;

    /// <summary>
    /// Private copy of the mission given to SetData. It is created on the first call and
    /// overwritten through its own SetData on later calls, so refreshes reuse one object.
    /// </summary>
    private FMFriendsMissionInfo m_data;
    /// <summary>
    /// Static table row for m_data's ID, giving the max count, texts, reward type and amount, link
    /// and icon number. It is null when the lookup fails.
    /// </summary>
    private FMFriendsMissionData m_tableData;

    // from parameter...
    private bool m_isOwnerMainMenu = true;
    private MBInfoCharacterData m_infoCharacterData;
    /// <summary>
    /// The caller's own mission object, kept next to m_data so that a claimed reward can be written
    /// back to it.
    /// </summary>
    private FMFriendsMissionInfo m_friendsMissionData;
    private Popup_FriendsMission m_ListItemOwner;
    private MBCharacterInfoWin m_FriendsMissionPopupOwner;
    private FMFriendsMission_MainMenu m_FriendsMissionMainMenuPopupOwner;

    /// <summary>
    /// The three owners are optional and only used when non-null. ListItemOwner is closed and
    /// MiniPopupOwner folded after a move, and PopupOwner gets a mission-button refresh after a
    /// claim.
    /// </summary>
    public void SetData(MBInfoCharacterData infoCharacterData, FMFriendsMissionInfo friendsMissionData, bool bMainMenu, Popup_FriendsMission ListItemOwner = null, MBCharacterInfoWin PopupOwner = null, FMFriendsMission_MainMenu MiniPopupOwner = null)
    {
        m_infoCharacterData = infoCharacterData;
        m_friendsMissionData = friendsMissionData;
        m_isOwnerMainMenu = bMainMenu;
        m_ListItemOwner = ListItemOwner;
        m_FriendsMissionPopupOwner = PopupOwner;
        m_FriendsMissionMainMenuPopupOwner = MiniPopupOwner;

        // The row is activated before the lookup, so it shows even when the table lookup below
        // fails.
        gameObject.SetActive(true);

        if (m_data == null)
            m_data = new FMFriendsMissionInfo(friendsMissionData);
        else
            m_data.SetData(friendsMissionData);

        m_tableData = FMFriendsMissionData.GetDataById(m_data.m_nID);

        // With no table row, the layout step is skipped and the widgets keep what they showed
        // before. m_tableData stays null, which the move handler checks.
        if (m_tableData == null)
        {
            Debug.LogError("FMFriendsMissionListItem::_Init(), null == m_tableData");
            return;
        }

        if (bMainMenu)
            _SetUI_MainNenu();
        else
            _SetUI_FriendsManageScene();

    }

    /// <summary>
    /// Compact layout: only the description and one action button, with the text turned gray once
    /// the mission is rewarded.
    /// </summary>
    private void _SetUI_MainNenu()
    {        
        m_lbInfo.text = _GetFriendsMissionDesciption();

        // Clearing every button first means exactly one of move, move-off, reward or complete ends
        // up visible.
        _HideAllButton();

        // NONE means the reward is not yet claimed. Below the max count the mission is still
        // running; at or above it the reward button shows. For example, 3 of 5 shows move and 5 of
        // 5 shows reward.
        if (m_data.m_nReward == (int)FMFriendsMissionInfo.CountStatus.NONE)
        {
            if (m_data.m_nCount < m_tableData.m_nMaxCount)
            {
                // Move is offered only for the character currently in use; for any other character
                // the move-off object is shown instead.
                if (MBUserInfo.Instance.isUsingCharacter(m_infoCharacterData))
                {
                    m_goBtnMove.SetActive(true);
                }
                else
                {
                    m_goBtnMoveOff.SetActive(true);
                }
            }
            else
            {
                m_goBtnReward.SetActive(true);
            }

            m_lbInfo.color = Color.white;
        }
        else
        {
            m_goBtnComplete.SetActive(true);
            m_lbInfo.color = Color.gray;
        }
    }

    /// <summary>
    /// Full layout: the same button choice as the main-menu layout, plus title, progress gauge,
    /// reward icon and amount, medal icon and a completion stamp.
    /// </summary>
    private void _SetUI_FriendsManageScene()
    {
        m_lbTitle.text = m_tableData.m_strTitle;
        m_lbInfo.text = _GetFriendsMissionDesciption();

        _HideAllButton();

        if (m_data.m_nReward == (int)FMFriendsMissionInfo.CountStatus.NONE)
        {
            if (m_data.m_nCount < m_tableData.m_nMaxCount)
            {
                if (MBUserInfo.Instance.isUsingCharacter(m_infoCharacterData))
                {
                    m_goBtnMove.SetActive(true);
                }
                else
                {
                    m_goBtnMoveOff.SetActive(true);
                }
            }
            else
            {
                m_goBtnReward.SetActive(true);
            }

            m_goStamp.SetActive(false);
        }
        else
        {
            m_goBtnComplete.SetActive(true);
            m_goStamp.SetActive(true);
        }

        // Slider fill fraction. For 3 of 5 it is 0.6, and a count above the max gives a value over
        // 1.
        m_slGage.value = (float)m_data.m_nCount / (float)m_tableData.m_nMaxCount;
        m_lbGage.text = string.Format("{0}/{1}", m_data.m_nCount, m_tableData.m_nMaxCount);

        // 보상.
        m_sprRewardIcon.spriteName = MBGlobal.GetRewardIconSpriteName((MB_SHOP_TYPE_ITEM)m_tableData.m_nRewardType);

        // In-game money uses the two-layer money formatter. Every other reward type shows as "x"
        // plus the amount, e.g. "x10".
        if (m_tableData.m_nRewardType == (int)MB_SHOP_TYPE_ITEM.INGAME_MONEY)
        {
            m_lbRewardAmount.text = MBUtil.GetMoneyStringTwoLayer(m_tableData.m_nRewardAmount);
        }
        else
        {
            m_lbRewardAmount.text = string.Format("x{0}", m_tableData.m_nRewardAmount);
        }
            
        // 메달 아이콘..
        m_sprIcon.spriteName = "icon_misson_" + m_tableData.m_nImg.ToString();
    }

    /// <summary>
    /// Needs a table row found by SetData, because the link value comes from it.
    /// </summary>
    public void onClickedFriendsMissionList_Move()
    {
        if (m_tableData == null)
        {
            Debug.LogError("FMFriendsMissionListItem::onClickedFriendsMissionList_Move(), null == m_tableData");
            return;
        }

        _MoveMissionLink((MissionSceneLink)m_tableData.m_nLink);

        // After navigating, whichever owner popup exists is closed or folded.
        if (null != m_ListItemOwner)
            m_ListItemOwner.OnClickClose();

        if (null != m_FriendsMissionMainMenuPopupOwner)
            m_FriendsMissionMainMenuPopupOwner.FoldPopup();
    }

    /// <summary>
    /// From the main menu this does not claim anything. It sets the FriendsMissionPopup flag in the
    /// shared mission-link dictionary and pushes the character-management scene, leaving that scene
    /// to act on the flag.
    /// </summary>
    public void onClickedFriendsMissionList_Reward()
    {
        if(m_isOwnerMainMenu)
        {
            MBGlobal.Instance().m_dicMissionLink.Add(MissionSceneLink.FriendsMissionPopup, true);
            MBSceneManager.Instance().AddScene(MB_SCENE._100_CHARACTER_MANAGE);
        }
        else
        {
            // The request runs as a coroutine on this component. When retdata is null, the
            // callback does nothing at all.
            StartCoroutine(MBNetworkHTTP.Instance().RequestFuncCharacterMissionReward(m_infoCharacterData.m_i64InvenId, m_data, new NetResponse(result =>
            {
                if (null != result.retdata)
                {
                    // Reads the nested result.success flag and the top-level send_reward_mail
                    // flag. The claim counts only when the HTTP result succeeds and success equals
                    // 1.
                    var result1 = result.retdata["result"].AsObject;
                    int sendMailResult = result.retdata["send_reward_mail"].AsInt;
                    int successResult = result1["success"].AsInt;

                    if (result.isSuccess() && successResult == 1)
                    {
                        {
                            // The rewarded status is written to m_data, to the caller's mission
                            // object and to each entry with the same ID in the character's mission
                            // list. This lets later redraws and the main menu's all-clear check
                            // see it.
                            m_data.m_nReward = (int)FMFriendsMissionInfo.CountStatus.REWARD;
                            m_friendsMissionData.m_nReward = m_data.m_nReward;
                            for (int i = 0; i < m_infoCharacterData.m_listFriendsMissionInfo.Count; ++i)
                            {
                                if (m_infoCharacterData.m_listFriendsMissionInfo[i].m_nID == m_data.m_nID)
                                    m_infoCharacterData.m_listFriendsMissionInfo[i].m_nReward = m_data.m_nReward;
                            }

                            // 카카오 로그 추가.(미션완료)
                            LogDataForKakao logDataForKakaoMissionComplete = new LogDataForKakao();
                            logDataForKakaoMissionComplete.label = "프렌즈 미션";
                            logDataForKakaoMissionComplete.valueStr = m_data.m_nID.ToString();
                            logDataForKakaoMissionComplete.memo = ((MB_SHOP_TYPE_ITEM)m_tableData.m_nRewardType).ToString();
                            logDataForKakaoMissionComplete.valueNo = (long)m_tableData.m_nRewardAmount;
                            LogForKakao.SendActionLog(LogForKakao.eActionLog.mission_complet, logDataForKakaoMissionComplete);

                            // The reward is the player's now, or waits in the mailbox when the server sent it there.
                            if (sendMailResult == 1)
                                MBUserInfo.Instance.MailAdd();
                            else
                                MBRewardInfo.Reward((MB_SHOP_TYPE_ITEM)m_tableData.m_nRewardType, string.Empty, (int)m_tableData.m_nRewardAmount);

                            // NEW 알림 팝업.
                            MBUIStateManager.Instance.PushFriendsMissionCompleteNoticePopup(m_tableData, MBText.popup_friends_mission_reward_title, m_tableData.m_strTitle);

                            // 리스트 아이템 갱신.
                            _RefreshListItem();

                            // 미션 버튼 갱신.
                            _RefreshFriendsMissionBtn();
                        }
                    }
                    else
                    {
                        // Any response with data that fails, including a success flag other than
                        // 1, shows a one-button error popup and leaves the row unchanged.
                        var popup = MBUIStateManager.Instance.PushPopupBasic1BtnOk(MBText.http_http_error_title, MBText.popup_reward_fail_friendsmission);
                    }
                }
            })));
        }
    }

    // 설명 문구 가져오기.
    private string _GetFriendsMissionDesciption()
    {
        // The row text comes from a table format string: the simple description in the main menu
        // and the full one elsewhere.
        string strDesc = m_tableData.m_strDesc;

        if (m_isOwnerMainMenu)
            strDesc = m_tableData.m_strSimpleDesc;

        string strResult = string.Empty;
        string strDescMsg = string.Empty;

        // Nation-type descriptions take the character's nation name as {0} and the max count as
        // {1}; other types take the max count as {0}. Only the main menu appends progress, e.g.
        // "...(3/5)".
        if (m_tableData.m_nDescType == (int)FMFriendsMissionData.DescType.DESC_NATION)
        {
            string strNation = MBNationData.GetNationName(m_infoCharacterData.m_eNation);

            strDescMsg = string.Format(strDesc, strNation, m_tableData.m_nMaxCount);

            if(m_isOwnerMainMenu)
            {
                strResult = string.Format("{0}({1}/{2})", strDescMsg, m_data.m_nCount, m_tableData.m_nMaxCount);
            }
            else
            {
                strResult = strDescMsg;
            }
        }
        else
        {
            strDescMsg = string.Format(strDesc, m_tableData.m_nMaxCount);            

            if(m_isOwnerMainMenu)
            {
                strResult = string.Format("{0}({1}/{2})", strDescMsg, m_data.m_nCount, m_tableData.m_nMaxCount);
            }
            else
            {
                strResult = strDescMsg;
            }
        }

        return strResult;
    }

    /// <summary>
    /// m_goBtnMoveOff is null-checked, so a layout without that object can still use this.
    /// </summary>
    public void _HideAllButton()
    {
        m_goBtnMove.SetActive(false);
        m_goBtnReward.SetActive(false);
        m_goBtnComplete.SetActive(false);

        if(m_goBtnMoveOff != null)
            m_goBtnMoveOff.SetActive(false);
    }

    /// <summary>
    /// Maps the table's link value to a navigation action. It returns early when there is no
    /// current scene state; Main and any link not listed do nothing.
    /// </summary>
    private void _MoveMissionLink(MissionSceneLink eLink)
    {

        MBSceneUIState curScene = MBSceneManager.Instance().GetCurrentSceneState();

        if (curScene == null)
        {
            Debug.LogError("FMFriendsMissionListItem::_MoveMissionLink(), curScene == null");
            return;
        }

        switch (eLink)
        {
            case MissionSceneLink.Main:
                break;
            case MissionSceneLink.MainGift:
                {
                    // The gift popup is pushed after a 0.1-second delay rather than at once.
                    MBGlobal.Instance().DelayFunc(0.1f, () =>
                    {
                        MBUIStateManager.Instance.PushGiftPopup();
                    });
                }
                break;
            case MissionSceneLink.Refill:
                {
                    MBTopInfomation.Instance.onClickedRefillMoney();
                }
                break;
            case MissionSceneLink.Frineds:
                {
                    // From the main menu, the friends links record themselves in the mission-link
                    // dictionary and load character management. Inside that scene they switch tabs
                    // directly: 0 for friends, 1 for enhancement, 2 for synthesis. Any other scene
                    // type does nothing.
                    if (m_isOwnerMainMenu)
                    {
                        MBGlobal.Instance().m_dicMissionLink.Add(eLink, true);
                        MBSceneManager.Instance().AddScene(MB_SCENE._100_CHARACTER_MANAGE);
                    }
                    else
                    {
                        if (curScene is Scene100CharacterManageNew)
                        {
                            Scene100CharacterManageNew scene = curScene as Scene100CharacterManageNew;
                            scene.SetTab(0);
                        }
                    }
                }
                break;
            case MissionSceneLink.FrinedsEnhancement:
                {
                    if (m_isOwnerMainMenu)
                    {
                        MBGlobal.Instance().m_dicMissionLink.Add(eLink, true);
                        MBSceneManager.Instance().AddScene(MB_SCENE._100_CHARACTER_MANAGE);
                    }
                    else
                    {

                        if (curScene is Scene100CharacterManageNew)
                        {
                            Scene100CharacterManageNew scene = curScene as Scene100CharacterManageNew;
                            scene.SetTab(1);
                        }
                    }
                }
                break;
            case MissionSceneLink.FrinedsSynthesis:
                {
                    if (m_isOwnerMainMenu)
                    {
                        MBGlobal.Instance().m_dicMissionLink.Add(eLink, true);
                        MBSceneManager.Instance().AddScene(MB_SCENE._100_CHARACTER_MANAGE);
                    }
                    else
                    {
                        if (curScene is Scene100CharacterManageNew)
                        {
                            Scene100CharacterManageNew scene = curScene as Scene100CharacterManageNew;
                            scene.SetTab(2);
                        }
                    }
                }
                break;
            case MissionSceneLink.FriendGacha:
                {
                    MBTopInfomation.Instance.OnClickedBtnCharacterPack(false);
                }
                break;
            case MissionSceneLink.Dice:
                {
                    MBSceneManager.Instance().AddScene(MB_SCENE._200_DICE_MANAGE);
                }
                break;
            case MissionSceneLink.LandMark:
                {
                    // The static flag is set before the card deck scene is added.
                    MBSceneManager.isTestCardDeckScene = true;
                    MBSceneManager.Instance().AddScene(MB_SCENE._021_CARD_DECK);
                }
                break;
            case MissionSceneLink.LandMarkGacha:
                {
                    MBTopInfomation.Instance.OnClickedBtnBuildingPack(false);
                }
                break;
            case MissionSceneLink.ShopCon:
                {
                    MBTopInfomation.Instance.OnClickedBtnGold(false);
                }
                break;
            case MissionSceneLink.ShopRuby:
                {
                    MBTopInfomation.Instance.OnClickedBtnDiamond(false);
                }
                break;
            // On the main menu this starts the game. In character management it records the link,
            // then runs that scene's back-key handling. Other scenes are left alone.
            case MissionSceneLink.Channel:
                {
                    if (curScene is Scene010MainMenu)
                    {
                        Scene010MainMenu scene = curScene as Scene010MainMenu;
                        scene.OnClickedGameStart();
                    }
                    else if (curScene is Scene100CharacterManageNew)
                    {
                        MBGlobal.Instance().m_dicMissionLink.Add(eLink, true);
                        Scene100CharacterManageNew scene = curScene as Scene100CharacterManageNew;
                        scene.OnClickedBackKey();
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Adds the reward directly to the local user totals for gold, diamond, friend points and
    /// in-game money, then refreshes the top bar. Other reward types are ignored.
    /// </summary>
    private void _SetReward(FMFriendsMissionData data)
    {
        switch ((MB_SHOP_TYPE_ITEM)data.m_nRewardType)
        {
            case MB_SHOP_TYPE_ITEM.GOLD:
                {
                    MBUserInfo.Instance.nGold.Val += (int)data.m_nRewardAmount;
                    MBTopInfomation.Instance.UpdateUI();
                    break;
                }
            case MB_SHOP_TYPE_ITEM.DIAMOND:
                {
                    MBUserInfo.Instance.nDiamond.Val += (int)data.m_nRewardAmount;
                    MBTopInfomation.Instance.UpdateUI();
                    break;
                }
            case MB_SHOP_TYPE_ITEM.FRIENDPOINT:
                {
                    MBUserInfo.Instance.nFriendPoint.Val += (int)data.m_nRewardAmount;
                    MBTopInfomation.Instance.UpdateUI();
                    break;
                }
            case MB_SHOP_TYPE_ITEM.INGAME_MONEY:
                {
                    MBUserInfo.Instance.dGame_Money += data.m_nRewardAmount;
                    MBTopInfomation.Instance.UpdateUI();
                    break;
                }
        }
    }

    /// <summary>
    /// Reruns SetData with the stored character, mission and layout flag, so the now-rewarded
    /// status is copied into m_data and redrawn.
    /// </summary>
    private void _RefreshListItem()
    {
        SetData(m_infoCharacterData, m_friendsMissionData, m_isOwnerMainMenu, m_ListItemOwner, m_FriendsMissionPopupOwner);
    }

    /// <summary>
    /// Asks the character info window, when one was given, to refresh its friends-mission button.
    /// </summary>
    private void _RefreshFriendsMissionBtn()
    {
        if(null != m_FriendsMissionPopupOwner)
            m_FriendsMissionPopupOwner.RefreshFriendsMissionBtn(false);
    }
}
