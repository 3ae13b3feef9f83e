/*
 * Places mission and bonus key objects on board lands, keeps the idle counter that reports
 * auto-play, runs the end-of-game result sequence, starts gold key use, and handles restart, exit
 * and tutorial setup for the gameplay manager. Key objects are loaded under a land's ObjBoardOver,
 * then scaled and placed for the board size. Each one is stored in the singleton's key struct
 * arrays under its land number. InGameResult runs as a coroutine and sets m_bBankruptExit, which
 * the exit methods read later. The tutorial methods reset shared indices before the game scene
 * loads, and later copy TutoData arrays into the reusable slot data.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class MBGamePlayManager
{
    //--------------------------------------------------------------------
    public GameObject LoadGoldKeyObject(MBLand land, bool bMissionKey, int LandNum = 0)
    {
        // The flag picks which prefab to load: the mission icon prefab or the bonus card prefab.
        // Both come from the same in-game prefab folder.
        string keyPrefab;
        if (bMissionKey)
        {
            keyPrefab = string.Format("{0}Mission_icon_Idle", MBResConst.IN_GAME_PREFAB_PATH);    
        }
        else
        {
            keyPrefab = string.Format("{0}BonusCard", MBResConst.IN_GAME_PREFAB_PATH); 
        }
        
        // The land's stored Z is taken and reduced by 50 before it is passed to the loader. For
        // example, a land at Z 200 gives 150.
        float fLandPosZ = MBLandManager.Instance().GetLandPosZ(land.n_Id); // 기존 포지션
        fLandPosZ -= 50;
        GameObject obj_landOver = land.ObjBoardOver;
        GameObject goldKeyObj = MBUtil.LoadBuildingSkillObject(keyPrefab, obj_landOver, fLandPosZ, Vector3.one);
        if (bMissionKey)
        {
            goldKeyObj.name = "MissionKey" + land.n_Id;

            // Depth 설정
            Transform trans = goldKeyObj.transform.Find("Mission_icon");
            // Sprite depths change only when the prefab has a "Mission_icon" child. Both sprites
            // get the same GetMissionDepth(LandNum) offset, so their order relative to each other
            // is kept.
            if (trans != null)
            {
                trans = goldKeyObj.transform.Find("Mission_icon/mission_icon");
                if (trans != null)
                {
                    UISprite backDepth = trans.GetComponent<UISprite>();
                    backDepth.depth += (int)MBLandManager.Instance().GetMissionDepth(LandNum);
                }

                trans = goldKeyObj.transform.Find("Mission_icon/mission_icon_arrow");
                if (trans != null)
                {
                    UISprite mainDepth = trans.GetComponent<UISprite>();
                    mainDepth.depth += (int)MBLandManager.Instance().GetMissionDepth(LandNum);
                }
            }

        }
        else
        {
            // Bonus keys all share the name "SuperKey". Mission keys carry their land id in the
            // name.
            goldKeyObj.name = "SuperKey";
        }


        GameObject goldkey_anim = null;
        
        if (bMissionKey)
        {
            // On a normal entry, the idle mission key is hidden and an animation object plays in
            // its place. The key is shown again after a delay. On a direct login the key appears
            // at once with no animation.
            if ( Instance().bMissionDirectLogin == false )
            {
                string keyAnim = string.Format("{0}Mission_icon_ani", MBResConst.IN_GAME_PREFAB_PATH);
                
                goldKeyObj.SetActive(false);
                goldkey_anim = MBUtil.LoadBuildingSkillObject(keyAnim, obj_landOver, 0, Vector3.one);
                if (land.emLandLine == MB_LAND_LINE.LINE_1
                    || land.emLandLine == MB_LAND_LINE.LINE_3)
                {
                    goldkey_anim.transform.localPosition = new Vector3(12f, 80f, 0f);

                    UITexture tile;
                    tile = goldkey_anim.transform.Find("effect/tile_line").GetComponent<UITexture>();
                    tile.transform.localPosition = new Vector3(-22.4f, -80.0f, 0.0f);
                    tile.flip = UIBasicSprite.Flip.Nothing;
                    tile = goldkey_anim.transform.Find("effect/tile_line_1").GetComponent<UITexture>();
                    tile.transform.localPosition = new Vector3(-8.7f, -80.0f, 0.0f);
                    tile.flip = UIBasicSprite.Flip.Nothing;
                }
                else
                {
                    goldkey_anim.transform.localPosition = new Vector3(-121f, 80f, 0f);

                    UITexture tile;
                    tile = goldkey_anim.transform.Find("effect/tile_line").GetComponent<UITexture>();
                    tile.transform.localPosition = new Vector3(33.8f, -77.9f, 0.0f);
                    tile = goldkey_anim.transform.Find("effect/tile_line_1").GetComponent<UITexture>();
                    tile.transform.localPosition = new Vector3(17.5f, -82.5f, 0.0f);
                }

                // The lambda captures goldKeyObj and re-enables it one second later, after the
                // animation has had time to play.
                MBGlobal.Instance().DelayFunc(1f, () =>
                {
                    goldKeyObj.SetActive(true);
                });
            }
            else
            {
                goldKeyObj.SetActive(true);
            }
        }
        else
        {
            // On VERY_LOW or LOW Android performance levels, two effect children are turned off
            // before the bonus card is shown. With no main frame, the effects stay on.
            if (MBGlobal.Instance().m_MainFrame != null)
            {
                if (MBGlobal.Instance().m_MainFrame.m_androidPerformanceLevel == AND_PERFORMANCE_LEVEL.VERY_LOW
                    || MBGlobal.Instance().m_MainFrame.m_androidPerformanceLevel == AND_PERFORMANCE_LEVEL.LOW)
                {
                    Transform trans = goldKeyObj.transform.Find("Card_GoldKey_idle/Idle_eff");
                    if (trans != null)
                    {
                        trans.gameObject.SetActive(false);
                    }

                    trans = goldKeyObj.transform.Find("except_idle/particle_twinkle");
                    if (trans != null)
                    {
                        trans.gameObject.SetActive(false);
                    }
                }
            }
            
            goldKeyObj.SetActive(true);
        }

        // The X and Y scale are divided by the parent's scale and by the main root scale, which
        // cancels both. Example: local 1, parent 0.8 and root 1.25 give 1 × 1.25 × 0.8 = 1.0. Z is
        // left as it is.
        goldKeyObj.transform.localScale = new Vector3(goldKeyObj.transform.localScale.x * (1.0f / obj_landOver.transform.localScale.x) * (1.0f / MBGlobal.Instance().v_MainRootScale.x),
                                                        goldKeyObj.transform.localScale.y * (1.0f / obj_landOver.transform.localScale.y) * (1.0f / MBGlobal.Instance().v_MainRootScale.y), goldKeyObj.transform.localScale.z);


        // Board sizes 7 and 8 use fixed offsets, with Y scaled by the root scale. The Z of -100
        // set here is overwritten to 0 further down.
        if (MBConst.BOARD_SIZE == 7)
        {
            goldKeyObj.transform.localPosition = new Vector3(0.0f, 15.0f * MBGlobal.Instance().v_MainRootScale.x, -100.0f);
        }
        else if (MBConst.BOARD_SIZE == 8)
        {
            goldKeyObj.transform.localPosition = new Vector3(7.0f, 14.0f * MBGlobal.Instance().v_MainRootScale.x, -100.0f);
        }
        else
        {
            // For any other board size, the X offset is mirrored by land line. Bonus keys go to
            // ±31 with Y 13. Mission keys go to ±12 with Y 80 on either side.
            float modifyX = 0.0f;

            if(!bMissionKey)
            {
                modifyX = (land.emLandLine == MB_LAND_LINE.LINE_1
                    || land.emLandLine == MB_LAND_LINE.LINE_3) ? +31.0f : -31.0f;

                goldKeyObj.transform.localPosition = new Vector3(modifyX, 13.0f, 0.0f);
            }
            else
            {
                modifyX = (land.emLandLine == MB_LAND_LINE.LINE_1
                    || land.emLandLine == MB_LAND_LINE.LINE_3) ? 12 : -12;

                float modifyY = (land.emLandLine == MB_LAND_LINE.LINE_1
                              || land.emLandLine == MB_LAND_LINE.LINE_3) ? 80 : +80;

                goldKeyObj.transform.localPosition = new Vector3(modifyX, modifyY, goldKeyObj.transform.localPosition.z);
                // The animation object gets the same X as the key and keeps its own Y. This
                // replaces the 12 or -121 X it was given earlier.
                if (goldkey_anim != null)
                {
                    goldkey_anim.transform.localPosition = new Vector3(modifyX, goldkey_anim.transform.localPosition.y, 0f);
                }
            }
        }

        // Z is forced to 0 after every branch, so no key keeps a non-zero depth offset.
        goldKeyObj.transform.localPosition = new Vector3(goldKeyObj.transform.localPosition.x, goldKeyObj.transform.localPosition.y, 0.0f);
    
        // Every struct whose land number equals LandNum gets this object, so duplicate entries all
        // point to it. Before a bonus key is stored, the struct's old object is destroyed, but
        // mission structs are overwritten without this.
        if (bMissionKey)
        {
            for (int i = 0; i < Instance().m_missionkeyStructArr.Length; ++i)
            {
                if (Instance().m_missionkeyStructArr[i].GetLandNum() == LandNum)
                {
                    Instance().m_missionkeyStructArr[i].SetGameObject(goldKeyObj);
                }
            }
        }
        else
        {
            for (int i = 0; i < Instance().m_superkeyStructArr.Length; ++i)
            {
                if (Instance().m_superkeyStructArr[i].GetLandNum() == LandNum)
                {
                    Instance().m_superkeyStructArr[i].DestoryObj();
                    Instance().m_superkeyStructArr[i].SetGameObject(goldKeyObj);
                }
            }
        }

        return goldKeyObj;
    }

    //--------------------------------------------------------------------
    public void ResetAutoCount()
    {
        // The counter is reset only in ordinary play. First play, auto-play and the practice
        // tutorial leave it unchanged.
        if (MBChessManManager.Instance().GetLocalUser().IsFirstPlay == true)
            return;

        if (MBChessManManager.Instance().GetLocalUser().IsAutoPlay == true)
            return;

        if( MBTutorialManager.Instance().IsPraticeTutorial == true )
            return;

        m_nAutoChangeCount = 0;
    }

    //--------------------------------------------------------------------
    public void IncreaseAutoCount()
    {
        if (MBChessManManager.Instance().GetLocalUser().IsFirstPlay == true)
            return;

        if (MBChessManManager.Instance().GetLocalUser().IsAutoPlay == true)
            return;

        if (MBTutorialManager.Instance().IsPraticeTutorial == true)
            return;

        // The same three cases are skipped here as in ResetAutoCount, so the two methods always
        // count the same turns.
        ++m_nAutoChangeCount;

        // Once the count reaches AUTO_CHANGE_COUNT, every further increment sends the auto-play
        // status again until ResetAutoCount clears it. With a limit of 3, the third, fourth and
        // later calls each send.
        if (m_nAutoChangeCount >= MBConst.AUTO_CHANGE_COUNT)
        {
            MBNetworkTCP.SendOnlineAutoPlayStatus(true);
        }
    }

    //--------------------------------------------------------------------
    IEnumerator InGameResult()
    {
        if (MBGlobal.Instance().IsCompetition)
        {
            // In competition mode, a popup first shows why the game ended. Rank 0 is passed as the
            // win flag.
            MBChessMan chessman = MBChessManManager.Instance().GetLocalUser();
            MBChessMan.ComResultData resultData = chessman.GetComResultData();
            MBInGamePopupUi popup = MBPopupManager.Instance().AddPopup_ReasonOfEnd();
            bool isOpen = true;
            switch (resultData.eResultType)
            {
                case eGAME_RESULT_TYPE.GAME_RESULT_TYPE_TURN_END:
                    popup.GetComponent<Popup_ReasonOfEnd>().SetData(Popup_ReasonOfEnd.eReasonOfEnd.eTurnOut, resultData.nRank == 0);
                    break;
                case eGAME_RESULT_TYPE.GAME_RESULT_TYPE_TIMEOVER:
                    popup.GetComponent<Popup_ReasonOfEnd>().SetData(Popup_ReasonOfEnd.eReasonOfEnd.eTimeOut, resultData.nRank == 0);
                    break;
                case eGAME_RESULT_TYPE.GAME_RESULT_TYPE_CHONGTONG:
                    popup.GetComponent<Popup_ReasonOfEnd>().SetData(Popup_ReasonOfEnd.eReasonOfEnd.eMission, resultData.nRank == 0);
                    break;
                case eGAME_RESULT_TYPE.GAME_RESULT_TYPE_BANKRUPT:
                    popup.GetComponent<Popup_ReasonOfEnd>().SetData(Popup_ReasonOfEnd.eReasonOfEnd.eBankrupt, resultData.nRank == 0);
                    break;
                default:
                    // A result type not listed here skips the two-second wait, but the popup is
                    // still closed at once.
                    isOpen = false;
                    break;
            }
            if (isOpen)//열렸다면
                yield return new WaitForSeconds(2.0f);//2초 대기 후
            if (popup != null)//아직 팝업이 존재한다면
                popup.CloseStart();//닫자
        }

        // 나가기 버튼 비활성
        m_SceneGame.m_buttonExit.gameObject.SetActive(false);
        // The exit and auto-off controls are hidden before the result screen opens, so none of
        // them can be used during the result screen.
        m_SceneGame.HideAutoOffButton(true);

        // 3D 주사위 숨기기
        Hide3DDice();

        obj_GameDiceButton.Enable(false, false);

        // UI 주사위 정지
        obj_Dice.PlayDiceUIAni(false);

        // The fever dice object may be missing, so it is hidden only when it exists.
        if (obj_GameDiceFever != null) { obj_GameDiceFever.gameObject.SetActive(false); }

        Instance().m_SceneGame.SetAutoStateButton(false);
        Instance().m_SceneGame.HideAutoOffButton(true);

        // Both mission panels are turned off when present, whichever game mode is active.
        if (Instance().m_MissionClass != null)
        {
            Instance().m_MissionClass.OnclickedMissionOff();
        }

        if (Instance().m_competitionMissionClass != null)
        {
            Instance().m_competitionMissionClass.OnclickedMissionOff();
        }

        // 결과 화면 보여주기
        m_SceneGame.m_resultPop.SetActive(true);
        // Competition results use a two-step Init and StartInitData call. Normal results use a
        // single StartInit.
        if (MBGlobal.Instance().IsCompetition)
        {
            m_SceneGame.m_scriptComResult.Init();
            m_SceneGame.m_scriptComResult.StartInitData();
        }
        else
        {
            m_SceneGame.m_scriptResult.StartInit();
        }
        
        // 채팅 관련 창 숨기기

        m_SceneGame.m_chat.CloseEmoticonAll();

        if( m_SceneGame.m_objEmoBalloonBtn != null )
        {
            m_SceneGame.m_objEmoBalloonBtn.SetActive( false );
        }

        // The local chessman is looked up by the local user's order. If it went bankrupt,
        // m_bBankruptExit is set for the exit methods to check.
        MBChessMan chessmanLocal = MBChessManManager.Instance().GetChessManByOrder(MBChessManManager.Instance().e_LocalUserOrder);

        if( chessmanLocal.IsBankrupt == true )
        {
            Instance().m_bBankruptExit = true;
        }

        // The coroutine ends after yielding one frame.
        yield return null;
    }

    //--------------------------------------------------------------------
    public void ActiveGoldKeyUse(MB_GOLDKEY_TYPE eGoldKeyIdx)
    {
        int recvGoldIndex = (int)eGoldKeyIdx;

        // The key is found by matching its id to the enum value. If no key matches, Find returns
        // null and that value is passed to SetGoldKey unchanged.
        MBGoldKey goldkey = MBGoldKey.l_GoldKey.Find(obj => { return obj.n_Id == recvGoldIndex; });
        MBChessMan chessman = GetCurrentChessMan();
        chessman.SetGoldKey(goldkey);

        MBCardGoldkeyUI.Instance().m_nGoldKeyIdx = recvGoldIndex;
        MBCardGoldkeyUI.Instance().bUseEffect = true;

        // The chessman enters the GOLDKEY state only if it already holds a gold key object. The
        // land manager also records it as the gold-key chessman.
        if (chessman.obj_GoldKey != null)
        {
            MBLandManager.Instance().obj_ChessmanGoldKey = chessman;
            chessman.ChangeState(MB_CHESSMAN_STATE.GOLDKEY, MB_GAME_ACTION.GOLDKEY_START);
        }

        // The idle key object is destroyed immediately before the game switches to the gold key
        // state.
        if (m_objGoldKeyIdle != null)
        {
            MBUtil.DestroyImmediateObject(m_objGoldKeyIdle);
        }

        // 황금열쇠 연출 상태 시작
        ChangeGameState(MB_GAME_STATE.GOLDKEY, MB_GAME_ACTION.GOLDKEY_START);
        MBSoundManager.Instance().PlayVoiceCommon("get_goldkey");
        MBSoundManager.Instance().PlayOneShot("magickey_up", 1f);
        // The drop sound is queued with a 0.8 second delay, so it follows the rise sound and the
        // voice line.
        MBSoundManager.Instance().PlayOneShotDelay("magickey_down", 0.8f);
    }

    //--------------------------------------------------------------------
    public void RestartGame(bool bReconnect = true)
    {
        // Coroutines on the main frame are stopped first. The order after that is: set the
        // reconnect flag, hide loading, reset the game state, disconnect TCP, then load the main
        // menu.
        MBGlobal.Instance().m_MainFrame.StopAllCoroutines();

        MBGlobal.Instance().SetReconnect(bReconnect);

        MBGlobal.Instance().m_MainFrame.HidePopupLoading();

        // 처음 초기화 상태로
        ChangeGameState(MB_GAME_STATE.NULL, MB_GAME_ACTION.NONE);

        MBNetworkTcpManager.Instance().Disconnect();
        MBSceneManager.Instance().ChangeScene(MB_SCENE._010_MAIN_MENU, null);
    }

    //--------------------------------------------------------------------
    public bool IsReverseMoveSkill(int nSKillId)
    {
        bool bReverseMove = false;

        // Only skill id 50012 counts as a reverse move. Every other id returns false.
        if (nSKillId == 50012)
        {
            bReverseMove = true;
        }

        return bReverseMove;
    }

    //--------------------------------------------------------------------
    static public void GameResultEventQueue()
    {
        // m_bGetReward is set before the popup check. A second call therefore returns at once,
        // even if the first call stopped because a popup was already showing.
        if (Instance().m_SceneGame.m_bGetReward == false)
        {
            Instance().m_SceneGame.m_bGetReward = true;

            if( MBEventQueueInfoPopup.currentPopup != null ) //팝업이 이미 출력되고 있는 중이면
                return;// 보상팝업 2중 표시 방지

            MBPopupManager.Instance().AllRemoveGamePopupUI(true);
            MBPopupLayer.CloseAllPopup();

            // The result event queue plays on the main frame. The bonus reward request is sent
            // only through its completion callback.
            MBGlobal.Instance().m_MainFrame.StartCoroutine(MBEventQueueInfoPopup.PlayGameResultEventQueue(
                MBGlobal.Instance().m_MainFrame,
                () => { MBNetworkTCP.SendGameBonusReward(); },
                false));
        }
        else
        {
            return;
        }
    }

    //--------------------------------------------------------------------
    static public void ExitGameSceneUnload(MBPopupLayer layer)
    {
        // The same as ExitGameScene, except that the given popup layer starts closing first.
        layer.CloseStart();

        m_bExitGameScene = true;
        MBGlobal.Instance().m_MainFrame.SetBgAlpha(1.0f);

        MBGlobal.Instance().m_MainFrame.PushWaiting();
        MBMainFrame.s_bFadeOutSkip = true;

        // Both branches reset the game state to NULL and send the re-wait-room request.
        if (Instance().m_eTypeChannel == MB_TYPE_CHANNEL.CHANNEL_WEB || Instance().m_bBankruptExit == true)
        {
            Instance().ChangeGameState(MB_GAME_STATE.NULL, MB_GAME_ACTION.NONE);
            MBNetworkTCP.SendReWaitRoom();
        }
        else
        {
            Instance().ChangeGameState(MB_GAME_STATE.NULL, MB_GAME_ACTION.NONE);
            MBNetworkTCP.SendReWaitRoom();
        }
    }

    
    //--------------------------------------------------------------------
    static public void ExitGameScene()
    {
        // 스크린 쉐도우
        Debug.Log("### m_bExitGameScene: true");
        // m_bExitGameScene is static and is set before the waiting screen appears and the fade-out
        // is skipped.
        m_bExitGameScene = true;
        MBGlobal.Instance().m_MainFrame.SetBgAlpha(1.0f);

        MBGlobal.Instance().m_MainFrame.PushWaiting();
        MBMainFrame.s_bFadeOutSkip = true;

        if (Instance().m_eTypeChannel == MB_TYPE_CHANNEL.CHANNEL_WEB || Instance().m_bBankruptExit == true)
        {
            Instance().ChangeGameState(MB_GAME_STATE.NULL, MB_GAME_ACTION.NONE);
            MBNetworkTCP.SendReWaitRoom();
        }
        else
        {
            Instance().ChangeGameState(MB_GAME_STATE.NULL, MB_GAME_ACTION.NONE);
            MBNetworkTCP.SendReWaitRoom();
        }       
    }

    //--------------------------------------------------------------------
    static public void ExitGameSceneAndChangeScene(MB_SCENE scene)
    {
        // The target scene is saved in the scene manager before the exit-room request is sent.
        Instance().ChangeGameState(MB_GAME_STATE.NULL, MB_GAME_ACTION.NONE);
        MBSceneManager.Instance().m_eSceneMoveResultToOther = scene;
        MBNetworkTCP.SendExitRoom();
    }

    //--------------------------------------------------------------------
    static public void CheckOut()
    {
        Debug.Log1( "checkOut" );

        Debug.LogRed( "++ CheckOut" );
        // The mission ticker is reactivated only when an instance exists and is inactive. Missions
        // are then synced with a null argument.
        if (MBMissionTickerManager.Instance != null && !MBMissionTickerManager.Instance.gameObject.activeSelf)
        {
            MBMissionTickerManager.Instance.gameObject.SetActive(true);
        }

        MBUtil.SyncMissions(null);
    }

    // 튜토리얼 데이터 초기화
    //------------------------------------------------------------------------
    public void InitTutorialData(bool _bPracticeTutorial = false)
    {
        // Room info and the manager's own state are reset before the tutorial flag and tutorial
        // room data are applied. This way the reset cannot wipe the tutorial values.
        MBChessManManager.Instance().InitRoomInfo();
        Instance().InitGamePlayManger();

        bPracticeTutorial = _bPracticeTutorial;

        SetTutorialRoomInfo(2);
        SetTutorialCardInfo();

        // The tutorial step starts at 0, while both tracked indices start at -1, one step before
        // the first.
        m_tutoInfo.nTutorialIndex = 0;
        m_nTutoIdx = -1;
        currentTutoIdx = -1;

        m_dTutoRoulleteCost = 0;

        if ((m_objTutorialManager != null))
        {
            m_objTutorialManager.bGameEnd = false;
        }

        //-----------------------------
        // 땅 데이터 로드
        MBLandData.LoadLandData();


        //-----------------------------
        // 씬 넘어가기
        MBSceneManager.Instance().ChangeScene(MB_SCENE._013_GAME, null);
    }

    //------------------------------------------------------------------------
    public bool CheckTutorialDiceInvoke( float fValue )
    {

        // 왼쪽에서 오른쪽으로 갔을 경우 분계선을 찾는다.
        if ( m_fOldValue <= fValue )
        {
            // An equal or rising value only updates the stored value and returns false. Only a
            // value moving back from its peak can trigger a step.
            m_fOldValue = fValue;
            return false;
        }

        // 튜토리얼 시작 
        if ( m_tutoInfo.nTutorialIndex == 6 )
        {
            if ( fValue <= 0.18f )
            {
                // The old value is not updated when true is returned. For example, with an old
                // value of 0.5 at step 6, inputs of 0.15 and then 0.1 both return true.
                return true;
            }
        }
        else if ( m_tutoInfo.nTutorialIndex == 19 )
        {
            if ( fValue <= 0.34f )
            {
                return true;
            }
        }
        

        m_fOldValue = fValue;
        return false;
    }

    //------------------------------------------------------------------------
    public int GetTutoIdx()
    {
        return m_tutoInfo.nTutorialIndex;
    }

    //------------------------------------------------------------------------
    public void SetSlotDataSetting()
    {

        // The slot data object and its lists are created on the first call only. Later calls clear
        // the lists so the data is not appended twice.
        if (m_slotDataArr == null)
        {
            m_slotDataArr = new SlotData();
            m_slotDataArr.m_cardIdArr = new List<int>();
            m_slotDataArr.m_cardGradeArr = new List<int>();
            m_slotDataArr.m_slotSelectArr = new List<int>();
            m_slotDataArr.m_slotResultCardIdArr = new List<int>();
            m_slotDataArr.m_slotResultCardGradeArr = new List<int>();
        }
        else
        {
            m_slotDataArr.m_cardIdArr.Clear();
            m_slotDataArr.m_cardGradeArr.Clear();
            m_slotDataArr.m_slotSelectArr.Clear();
            m_slotDataArr.m_slotResultCardIdArr.Clear();
            m_slotDataArr.m_slotResultCardGradeArr.Clear();
        }

        int[] cardIdArr = TutoData.m_nCardIdArr;
        int[] cardGradeArr = TutoData.m_nCardGradeArr;
        int[] slotSelectArr = TutoData.m_nSlotSelectArr;
        int[] slotResultCardIdArr = TutoData.m_nSlotResultCardIdArr;
        int[] slotResultCardGradeArr = TutoData.m_nSlotResultCardGradeArr;

        // The five TutoData arrays are copied element by element into the matching lists, in
        // order. Index i in each list therefore matches index i in its source array.
        for (int i = 0; i < cardIdArr.Length; i++)
        {
            m_slotDataArr.m_cardIdArr.Add(cardIdArr[i]);
        }

        for (int i = 0; i < cardGradeArr.Length; i++)
        {
            m_slotDataArr.m_cardGradeArr.Add(cardGradeArr[i]);
        }

        for (int i = 0; i < slotSelectArr.Length; i++)
        {
            m_slotDataArr.m_slotSelectArr.Add(slotSelectArr[i]);
        }

        for (int i = 0; i < slotResultCardIdArr.Length; i++)
        {
            m_slotDataArr.m_slotResultCardIdArr.Add(slotResultCardIdArr[i]);
        }

        for (int i = 0; i < slotResultCardGradeArr.Length; i++)
        {
            m_slotDataArr.m_slotResultCardGradeArr.Add(slotResultCardGradeArr[i]);
        }
    }
    //------------------------------------------------------------------
}
