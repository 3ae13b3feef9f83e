/*
 * Sets up the board and drives the turn flow for the game-play manager. InitGamePlayData resets
 * the per-game state and UI, then places each chessman on its start land and restores its
 * golden-key skill flags from the room info. StartDiceFlow and IsGoToNextTurn open a turn and
 * close it, and CurActionFinished and SetAiDelayTimeAction hand control back to m_CurAction. The
 * travel methods store a destination with SetTravelLandId and later move the chessman there.
 * LoadSuperCard runs a timed coroutine that turns a land into a bonus-card land and then finishes
 * the action. Most methods find the acting chessman through e_ChessManCurrent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class MBGamePlayManager
{
    //--------------------------------------
    //  Function
    //--------------------------------------

    public void InitGamePlayData()
    {
        IsStartPosSound = false;

        // The existing list is cleared instead of replaced, so any code that already holds this
        // list instance still sees the current contents.
        if (m_listLanditemActiveInfo == null)
        {
            m_listLanditemActiveInfo = new List<FMLanditemActiveInfo>();
        }
        else
        {
            m_listLanditemActiveInfo.Clear();
        }

        this.InitGameData();

        m_lWaitPacketTime = -100L;

        // 현재 턴 체스맨 초기화;
        e_ChessManCurrent = MB_CHESSMAN.NULL;
        
        // 초기 주사위 더블을 위해 0,0을 입력
        n_Dice[0] = 0;
        n_Dice[1] = 0;

        // 초기의 땅 분양 비용 증가치가 실행되지 않도록 조정
        d_PriceRiseMultipleValue = 0f;
        
        // 초기 독점자 NULL로 지정.
        m_eMonopolyUser = MB_CHESSMAN.NULL;

        m_bCreateBuilding = false;

        m_SceneGame.SetAutoStateButton(false);

        m_bRoomBan = false;

        // 랜드 상태 초기화
        MBLandManager.Instance().InitLandListInfo();


        // 캐릭터 정보를 모두 지운다
        MBChessManManager.Instance().SetPlayData();

        // 아이템 UI 셋팅
        this.InitCardObject();

        // 재접속 시 배경음 설정
        m_SceneGame.SetBackGround();

        // 스페셜 랜드 이펙트 설정
        m_SceneGame.EmoticonSet();

        // Initialize 되었을 시 튜토리얼 비활성화
        if (m_objTutorialManager != null)
        {   
            // Outside the in-game tutorial, the event tutorial data is loaded and its object is
            // hidden. During the in-game tutorial, the object is shown instead.
            if (MBTutorialManager.Instance().IsIngameTutorial == false)
            {
                m_objTutorialManager.LoadEventTutorialData();
                m_objTutorialManager.gameObject.SetActive(false);
            }
            else
            {
                m_objTutorialManager.gameObject.SetActive(true);
            }
        }

        //재접속 시
        for (int t = 0; t < n_ChessManNumber; t++)
        {
            // The first pass resets and hides every chessman's user-info UI so that
            // CreateUserInfo, called after the loop, starts from a blank state. Positioning is
            // done in a separate second pass after that call.
            MBChessMan chessMan = MBChessManManager.Instance().GetChessManByIndex(t);
            if (chessMan != null)
            {
                chessMan.InitUserInfoUI();
                chessMan.Enable(false);
            }
        }
        MBGameUserInfoManager.Instance().CreateUserInfo();


        for (int i = 0; i < n_ChessManNumber; i++)
        {
            MBChessMan goldKeyChessMan = MBChessManManager.Instance().GetChessManByIndex(i);
            if (goldKeyChessMan != null)
            {
                // 시작 지역에 겹쳐 있는 현재 캐릭터의 위치 조정
                float _OverMargin = 0.05f;
                // Each chessman is shifted from its start land by 0.05 per index along the land's
                // overlap direction. For example, index 2 with direction (1, 0) moves 0.1 along x.
                // Depth is GetLandPosZ(0) minus POS_GAP_Z_CHARACTER times (3 - order), so order 0
                // is offset by three gaps and order 3 by none. This gives every order its own
                // depth.
                MBLand startLand = goldKeyChessMan.GetCurrentLand();
                Vector3 startPos = startLand.transform.localPosition;
                int temp = i;
                Vector2 vDirection = startLand.GetChessManOverLapDirection();
                goldKeyChessMan.transform.localPosition = new Vector3(startPos.x + _OverMargin * temp * vDirection.x , startPos.y + _OverMargin * temp * vDirection.y,
                    MBLandManager.Instance().GetLandPosZ(0) - MBConst.POS_GAP_Z_CHARACTER * (3 - (int)goldKeyChessMan.e_Order));

                goldKeyChessMan.obj_Shadow.transform.localPosition = new Vector3(0, 0, 0);
                
                // The dice data is read from the room-info entry at the same index i as the
                // chessman, so both lists must share one ordering.
                int diceIndex = MBChessManManager.Instance().l_ChessManRoomInfo[i].nDiceIndex;
                byte diceLevel = MBChessManManager.Instance().l_ChessManRoomInfo[i].byDiceLevel;

                goldKeyChessMan.LoadDice(diceIndex, diceLevel);

                goldKeyChessMan.LoadMoneyBundle();
                
                // Golden keys are matched by eOrder rather than by index, so every room-info entry
                // is scanned. Each PRISONEXIT, TRANSFERFREE or DOUBLEDICE key sets the skill flag
                // and its reserve icon code, and each key type passes its own code to
                // SetPrisonExitReserve. Any other key index is ignored.
                for (int u = 0; u < MBChessManManager.Instance().l_ChessManRoomInfo.Count; u++)
                {
                    MBChessManRoomInfo cmri = MBChessManManager.Instance().l_ChessManRoomInfo[u];
                    if ((cmri.l_goldKeyIdx != null) && (cmri.l_goldKeyIdx.Count > 0) && (cmri.eOrder == goldKeyChessMan.e_Order))
                    {
                        for (int y = 0; y < cmri.l_goldKeyIdx.Count; y++)
                        {
                            int durationIcon = cmri.l_goldKeyIdx[y];
                            if (durationIcon == (int)MB_SKILL_GOLDKEY.PRISONEXIT)
                            {
                                goldKeyChessMan.m_dIcGoldKeySkill[MB_SKILL_GOLDKEY.PRISONEXIT] = true;
                                goldKeyChessMan.obj_UserInfo.SetPrisonExitReserve(true, 101);
                            }
                            else if (durationIcon == (int)MB_SKILL_GOLDKEY.TRANSFERFREE)
                            {
                                goldKeyChessMan.m_dIcGoldKeySkill[MB_SKILL_GOLDKEY.TRANSFERFREE] = true;
                                goldKeyChessMan.bFreePassTransfer = true;
                                goldKeyChessMan.obj_UserInfo.SetPrisonExitReserve(true, 103);
                            }
                            else if (durationIcon == (int)MB_SKILL_GOLDKEY.DOUBLEDICE)
                            {
                                goldKeyChessMan.m_dIcGoldKeySkill[MB_SKILL_GOLDKEY.DOUBLEDICE] = true;
                                goldKeyChessMan.bDoubleDiceNum = true;
                                goldKeyChessMan.obj_UserInfo.SetPrisonExitReserve(true, 102);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// This coroutine requests user info one chessman at a time. After each send, it yields frame
    /// by frame until that chessman has a character and at least one landmark count, and only then
    /// sends the next request. Entries that are null are skipped without waiting.
    /// </summary>
    public IEnumerator SendUserInfo()
    {

        for (int i = 0; i < n_ChessManNumber; i++)
        {
            MBChessMan curChessMan = MBChessManManager.Instance().GetChessManByIndex(i);
            if (curChessMan != null)
            {
                MBNetworkTCP.SendUserInfo(curChessMan.e_Order);
                while (curChessMan.obj_UserInfo.m_usingCharacter == null || curChessMan.m_nLandMarkTotalCnt < 1) 
                {
                    yield return null;
                }
            }
        }

    }

    public MBChessMan GetCurrentChessMan()
    {
        return MBChessManManager.Instance().GetChessManByOrder(e_ChessManCurrent);
    }

    /// <summary>
    /// The multi-land chessman is stored separately from e_ChessManCurrent, so it can differ from
    /// the chessman whose turn it is.
    /// </summary>
    public MB_CHESSMAN GetMultyLandChessman()
    {
        return e_LandChessManCurrent;
    }

    public void SetMultyLandChessman(MB_CHESSMAN _curChessman)
    {
        e_LandChessManCurrent = _curChessman;
    }

    //  멀티랜드 캐릭터 정렬
    public void SetLandChessManSortPos()
    {
        // Only the land under the current turn's chessman is re-sorted. If there is no current
        // chessman, nothing happens.
        MBChessMan curChessMan = GetCurrentChessMan();

        if (curChessMan == null)
        {
            return;
        }

        curChessMan.GetCurrentLand().UpdateStartCharacterPos();
    }

    public void CurActionFinished(MB_GAME_ACTION stopType = MB_GAME_ACTION.NONE)
    {
        // bActioning is cleared before the current action is told it finished, so anything
        // ActionFinished triggers already sees the manager as idle.
        bActioning = false;
        if (MBGamePlayManager.Instance().m_CurAction != null)
        {
            MBGamePlayManager.Instance().m_CurAction.ActionFinished(stopType);
        }
    }

    //AI 딜레이 타임을 두어 넘겨주도록 처리.
    public void SetAiDelayTimeAction(MBChessMan curChessMan, MB_GAME_ACTION stopType = MB_GAME_ACTION.NONE, FM_AiDelayType eDelayType = FM_AiDelayType.Default)
    {
        // Only DEVICE_AI chessmen get a delay. The Speed type waits a random 1.5 to 3 seconds, and
        // every other type waits 0 to 1 second, which replaces the initial 1f. A human chessman
        // finishes at once, with the same two steps as CurActionFinished. The delayed lambda reads
        // m_CurAction when it runs, not when it is scheduled.
        bool isAI = curChessMan.e_UserType == MB_USER_TYPE.DEVICE_AI ? true : false;
        float delayTime = 1f;
        
        if (eDelayType == FM_AiDelayType.Speed)
        {
            delayTime = UnityEngine.Random.Range(1.5f, 3f);
        }
        else
        {
            delayTime = UnityEngine.Random.Range(0f, 1f);
        }
        
        if (isAI)
        {
            MBGlobal.Instance().DelayFunc(delayTime, () => {
                bActioning = false;
                if (MBGamePlayManager.Instance().m_CurAction != null)
                {
                    MBGamePlayManager.Instance().m_CurAction.ActionFinished(stopType);
                }

            });
        } 
        else
        {
            bActioning = false;
            if (MBGamePlayManager.Instance().m_CurAction != null)
            {
                MBGamePlayManager.Instance().m_CurAction.ActionFinished(stopType);
            }
        }
    }

    bool IsForcePassTurn()
    {
        MBChessMan curChessMan = GetCurrentChessMan();
        if (curChessMan == null)
        {
            return false;
        }
        // A chessman standing on a TRAVEL or PRISON land forces the turn to pass even after a
        // double. IsGoToNextTurn uses this as its last skip check.
        if (MBLandManager.Instance().GetLandById(curChessMan.n_LandId).obj_LandData.e_Type == MB_LAND_TYPE.TRAVEL)
        {
            return true;
        }
        else if (MBLandManager.Instance().GetLandById(curChessMan.n_LandId).obj_LandData.e_Type == MB_LAND_TYPE.PRISON)
        {
            return true;
        }

        return false;
    }
    
    //보드 사이즈에 따른 확대.축소 비율을 결정
    public float GetBoardResizedScale()
    {
        // Larger boards are scaled down: size 8 gives 0.875, size 9 gives 13/16 = 0.8125, and size
        // 7 or any other size gives 1.
        switch(MBConst.BOARD_SIZE)
        {
            case 7:
                return 1f;
            case 8:
                return (float)7/8;
            case 9:
                return (float)13/16;
        }
        
        return 1f;
    }
    
    public void StartDiceFlow()
    {
        MBChessMan curChessMan = this.GetCurrentChessMan();

        // The 3D dice and the dice-button animation are hidden first, so the turn always starts
        // with the dice cleared before the button state is chosen.
        Hide3DDice();

        // 주사위 버튼 UI 를 안보이게 한다.
        obj_Dice.PlayDiceUIAni(false);

        if (curChessMan.e_UserType == MB_USER_TYPE.HUMAN)
        {
            if (Instance().IsFirstAirPlan == false)
            {
                //감옥과 여행에서 주사위 활성화 처리
                MBLand nowLand = curChessMan.GetCurrentLand();
                // On a prison or travel land, the human's button is shown only when ForceDiceUi is
                // set. ForceDiceUi is forced on in prison once GetPrisonDiceNum is zero or less,
                // and it is reset after one use so it applies to a single turn. On any other land
                // the button is always enabled.
                if (nowLand != null && nowLand.obj_LandData.e_Type == MB_LAND_TYPE.PRISON || nowLand.obj_LandData.e_Type == MB_LAND_TYPE.TRAVEL)
                {
                    if (nowLand.obj_LandData.e_Type == MB_LAND_TYPE.PRISON && curChessMan.GetPrisonDiceNum() <= 0)
                    {
                        ForceDiceUi = true;
                    }
                    if (ForceDiceUi)
                    {
                        obj_GameDiceButton.Enable(true, false);
                        ForceDiceUi = false;
                    }
                    else{
                        obj_GameDiceButton.Enable(false, false);
                    }
                }
                else //일반 지역
                {
                    obj_GameDiceButton.Enable(true, false);
                }

                m_SceneGame.EmoticonBalloon = false;
            }

            m_SceneGame.HideAutoOffButton(false);
        }
        else 
        {
            // AI and other non-human chessmen never get an active dice button.
            obj_GameDiceButton.Enable(false, false);
        }

        //주사위 대기시간 표시
        if (MBTutorialManager.Instance().IsIngameTutorial)
        {
            // The tutorial hides the timer children of the dice button. Otherwise the current
            // chessman's turn gauge starts with DICE_ROLL_SELECT_TIME as a DICE gauge.
            obj_GameDiceButton.transform.Find("TimeBG").gameObject.SetActive(false);
            obj_GameDiceButton.transform.Find("Time").gameObject.SetActive(false);
        }
        else 
        {
            GetCurrentChessMan().obj_UserInfo.SetTurnGaugeStart(true, MBConst.DICE_ROLL_SELECT_TIME, FM_GAUGE_TYPE.DICE);
        }
    }
    
    /// <summary>
    /// Initialize board to start a new game
    /// </summary>
    void InitReGameBoard()
    {
        // Runs the same steps as InitGameBoard, except that obj_MenuRemainTurn is activated
        // without a null check and the pool log text differs. Keep the two in step when changing
        // either one.
        m_bBankruptExit = false;

        // 파산 종료 버튼 숨기기.
        m_SceneGame.m_buttonExit.gameObject.SetActive(false);

        // TargetLand BackGround Off
        EnableLandDest(false);

        GetObjCameraGame().Enable(true);
        
        // The building pool is re-initialised only when one exists. After that, every non-null
        // land and chessman object is reactivated for the new game.
        MBGameObjectPool buildPool = MBLandManager.Instance().GetBuildingPool();
        if (buildPool != null)
        {
            Debug.LogRed("### InitReGame Pool Init.");
            buildPool.Init();
        }

        for (int j = 0; j < MBLandManager.Instance().l_Land.Count; ++j)
        {
            MBLand land = MBLandManager.Instance().l_Land[j];
            if (land != null)
            {
                land.gameObject.SetActive(true);
            }
        }
        for (int i = 0; i < MBChessManManager.Instance().GetChessManList().Count; i++)
        {
            MBChessMan chessMan = MBChessManManager.Instance().GetChessManList()[i];
            if (chessMan != null)
            {
                chessMan.gameObject.SetActive(true);
            }
        }

        obj_MenuRemainTurn.SetActive(true);
    }

    /// <summary>
    /// Initialize board to start a new game
    /// </summary>
    void InitGameBoard()
    {
        m_bBankruptExit = false;

        // 파산 종료 버튼 숨기기.
        m_SceneGame.m_buttonExit.gameObject.SetActive(false);

        // TargetLand BackGround Off
        EnableLandDest(false);

        GetObjCameraGame().Enable(true);

        MBGameObjectPool buildPool = MBLandManager.Instance().GetBuildingPool();
        if (buildPool != null)
        {
            Debug.LogRed("### InitGame Pool Init.");
            buildPool.Init();
        }

        for (int j = 0; j < MBLandManager.Instance().l_Land.Count; ++j)
        {
            MBLand land = MBLandManager.Instance().l_Land[j];
            if (land != null)
            {
                land.gameObject.SetActive(true);
            }
        }

        for (int i = 0; i < MBChessManManager.Instance().GetChessManList().Count; i++)
        {
            MBChessMan chessMan = MBChessManManager.Instance().GetChessManList()[i];
            if (chessMan != null)
            {
                chessMan.gameObject.SetActive(true);
            }
        }
        // Unlike InitReGameBoard, this version tolerates a missing remaining-turn menu.
        if (obj_MenuRemainTurn != null)
        {
            obj_MenuRemainTurn.SetActive(true);
        }
    }

    public void InitLandOpendList()
    {
        // -1 is the reset value for the shown-land counter. The list is created once and then only
        // cleared, which AddLandOpenedList relies on.
        n_ShowOpenLandNumber = -1;
        if(l_LandOpened == null)
        {
            l_LandOpened = new List<MBLand>();
        }
        l_LandOpened.Clear();
    }

    /// <summary>
    /// 선물 미션 정보 초기화
    /// </summary>
    public void InitMissionKeyList(int nKeyNum)
    {
        // A new array sized nKeyNum replaces the previous one. SetBase is called on each array
        // slot directly, so every default entry is set up in place.
        m_missionkeyStructArr = new MissionKeyStruct[nKeyNum];

        for (int i = 0; i < m_missionkeyStructArr.Length; i++)
        {
            m_missionkeyStructArr[i].SetBase();
        }
    }

    /// <summary>
    /// 슈퍼주사위 정보 초기화
    /// </summary>
    public void InitSuperKeyList(int nKeyNum)
    {
        // The array is allocated only when it is null. If it already exists, its length is kept,
        // nKeyNum has no effect, and all existing entries are reset with SetBase.
        if (m_superkeyStructArr == null)
        {
            m_superkeyStructArr = new MBGamePlayManager.SuperKeyStruct[nKeyNum];
        }
        
        for (int i = 0; i < m_superkeyStructArr.Length; i++)
        {
            m_superkeyStructArr[i].SetBase();
        }
    }

    /// <summary>
    /// 미션 슈퍼주사위 정보 초기화
    /// </summary>
    public void InitSpMissionKeyList(int nKeyNum)
    {
        // Like InitMissionKeyList, this always allocates a fresh array of nKeyNum entries and
        // resets each one.
        m_SPMissionArr = new SPMissionKey[nKeyNum];
        
        for (int i = 0; i < m_SPMissionArr.Length; i++)
        {
            m_SPMissionArr[i].SetBase();
        }
    }

    //--------------------------------
    //  Additional Function
    //--------------------------------
    /// <summary>
    /// for BuyLand multy에서 카메라 포커스된 지역만 Highlight되도록 설정.
    /// </summary>
    public void AddLandOpenedList(MBLand obj_Land)
    {
        // A null land is ignored. l_LandOpened must already exist, which InitLandOpendList
        // ensures. The tiny positive timer value starts the land's name timer.
        if (obj_Land != null)
        {
            // for set up Timer
            obj_Land.f_objNameTimer = 0.0001f;
            l_LandOpened.Add(obj_Land);
        }
    }

    public void SetCheckBlue(Vector3 vPos)
    {
        m_SceneGame.m_objCheckBlue.transform.localPosition = vPos;

        string strType = "";
        if (Instance().ePlayType == MB_TYPE_PLAY.TEAM)
        {
            // The colour part of the sprite name comes from the team in TEAM play and from the
            // user-info index otherwise.
            strType = MBUtil.GetUserTeamColorName(GetCurrentChessMan().e_Team);
        }
        else 
        {
            strType = MBUtil.GetUserColorName(GetCurrentChessMan().nUserInfoIndex);
        }

        string spriteName = "arrow_me_" + strType;
        
        // The fever flag is consumed here. A colour name C gives "arrow_me_C_fever" once, and
        // every later call gives "arrow_me_C_new" until the flag is set again.
        if (obj_GameDiceButton != null && obj_GameDiceButton.bFeverArrow)
        {
            spriteName = spriteName + "_fever";
            obj_GameDiceButton.bFeverArrow = false;
        }
        else
        {
            spriteName = spriteName + "_new";
        }

        // The chessman-over object is reparented under the blue check marker so that both are
        // placed together at vPos.
        MBUtil.ChangeParent(Instance().m_SceneGame.m_objChessManOver, m_SceneGame.m_objCheckBlue, true);

        UISprite arrowMe = m_SceneGame.m_objCheckBlue.transform.Find("arrow_me").GetComponent<UISprite>();

        if (arrowMe != null)
        {
            arrowMe.spriteName = spriteName;
            arrowMe.MakePixelPerfect();
        }

        // A position of (0, 0) in x and y means no destination, so the marker is hidden. Any other
        // position shows it, and z is ignored for this check.
        if (vPos.x == 0 && vPos.y == 0)
        {
            Instance().EnableLandDest(false);
        }
        else
        {
            Instance().EnableLandDest(true);
        }
    }

    public void SetActiveBestNation(bool bActive)
    {
        m_SceneGame.m_objBestNation.SetActive(bActive);
    }

    // 선택된 땅 표시(파랑색 바탕 오브젝트 세팅)
    public void EnableLandDest(bool blnSrc)
    {
        m_SceneGame.m_objCheckBlue.SetActive(blnSrc);
    }

    /// <summary>
    /// current 위치에서 주사위 값 이동한 위치의 값 반환
    /// </summary>
    /// <param name="n_Amount">주사위 값</param>
    public int GetLandIdFrom(int n_CurrentLandId, int n_Amount)
    {
        // Walks n_Amount used lands from the given land and skips any land where IsUseLand is
        // false. Going forward, ids past GetLastId wrap to 0. Going backward, ids below 0 wrap to
        // GetLastId. An amount of 0 returns the starting id. For example, start 5 and amount 3 on
        // a fully used board gives 8. Start 1 and amount -2 gives 0 and then the last id.
        MBLand cl = MBLandManager.Instance().GetLandById(n_CurrentLandId);
        int landId = cl.n_Id;

        // 앞으로 이동
        if (n_Amount > 0)
        {
            while (n_Amount > 0)
            {
                n_Amount--;
                landId++;
                // 점령안된 땅은 패스
                while (MBLandManager.Instance().IsUseLand(landId) == false)
                {
                    landId++;
                    if (landId > MBLandManager.Instance().GetLastId())
                    {
                        landId = 0;
                    }
                }
            }

            return landId;
        }

        while (n_Amount < 0)
        {
            n_Amount++;
            landId--;
            // 시작점으로 이동
            if (landId < 0)
            {
                landId = MBLandManager.Instance().GetLastId();
            }
            // 점령안된 땅은 패스
            while (MBLandManager.Instance().IsUseLand(landId) == false)
            {
                landId--;
                if (landId < 0)
                {
                    landId = MBLandManager.Instance().GetLastId();
                }
            }
        }
        return landId;
    }

    public void GoldKeyUse(MBChessMan obj_ChessMan, bool blnBoardToNormal = true)
    {
        if (obj_ChessMan == null)
        {
            return;
        }
        // 슈퍼 주사위 가지고 있던 시간동안 사용했으므로 UI 사라지게
        if (obj_ChessMan.obj_GoldKey != null)
        {
            // The key is always taken out of the static golden-key list. Restoring the board is
            // further limited to the local player's turn, and it checks the current turn's
            // chessman rather than obj_ChessMan.
            MBGoldKey.l_GoldKey.Remove(obj_ChessMan.obj_GoldKey);
            if (blnBoardToNormal)
            {
                if (Instance().IsMyTurn() == false)
                {
                    return;
                }

                MBChessMan curChessMan = Instance().GetCurrentChessMan();
                MBGoldKey gk = curChessMan.obj_GoldKey;
                if (gk == null)
                {
                    return;
                }
                // 슈퍼주사위 이미지 클릭 시 동일 지역만 아니면 다른 좌표로 컨트롤이 가능한 상태
                // 슈퍼주사위 이동 완료, 혹은 부정 행위로 인해 블록상태 정상으로 복구.
                MBLandManager.Instance().ChangeBlockToNormal();
            }
        }
    }

    /// <summary>
    /// Gives the rank slot position. When n_ChessManNumber equals CHESSMAN_NUMBER, ranks 0 to 3
    /// step down by 2.6 from y 4.5. With three chessmen, ranks 0 to 2 step down by 2.6 from y 3.3.
    /// Otherwise ranks 0 and 1 sit at y 2.6 and -0.6. Any unlisted rank falls back to y 0.
    /// </summary>
    private Vector3 GetRankPosition(int n_SrcRank)
    {
        if (n_ChessManNumber == MBConst.CHESSMAN_NUMBER)
        {
            switch (n_SrcRank)
            {
                case 0:
                    return new Vector3(-2, 4.5f, -2);
                case 1:
                    return new Vector3(-2, 1.9f, -2);
                case 2:
                    return new Vector3(-2, -0.7f, -2);
                case 3:
                    return new Vector3(-2, -3.3f, -2);
            }
        }
        else if (n_ChessManNumber == 3)
        {
            switch (n_SrcRank)
            {
                case 0:
                    return new Vector3(-2, 3.3f, -2);
                case 1:
                    return new Vector3(-2, 0.7f, -2);
                case 2:
                    return new Vector3(-2, -1.9f, -2);
            }
        }
        else
        {
            switch (n_SrcRank)
            {
                case 0:
                    return new Vector3(-2, 2.6f, -2);
                case 1:
                    return new Vector3(-2, -0.6f, -2);
            }
        }

        return new Vector3(-2, 0, -2);
    }
    
    
    // 한판(Double 기능을 고려해 묶음턴 추가)이 끝나면 다음턴으로 넘어간다.
    // 한판안에 묶인(더블등에 의한)것에 해당되면 false, 넘어가면 true
    public bool IsGoToNextTurn()
    {
        // A double keeps the turn unless the chessman is bankrupt, has a pending travel land (id 0
        // or higher), or stands on a travel or prison land. The pending travel id is reset to -1
        // on every call, so this should run once per finished turn. With no current chessman, the
        // result depends only on IsDouble.
        MBChessMan curChessMan = GetCurrentChessMan();
        bool bSkipIsDouble = false;
        if (curChessMan == null == true)
        {
            bSkipIsDouble = false;
        }
        else if (curChessMan.IsBankrupt)
        {
            bSkipIsDouble = true;
        }
        else if (curChessMan.GetTravelLandId() >= 0)
        {
            bSkipIsDouble = true;
        }
        else //CHANGE : if CurrentChessMan is HERE, ChessMan is passed to next turn
        {
            bSkipIsDouble = IsForcePassTurn();
        }

        if (curChessMan != null)
        {
            curChessMan.SetTravelLandId(-1);
        }
        // double true 는 그 체스맨만 한번더 기회가 있는 것
        if (IsDouble() == false || bSkipIsDouble == true)
        {
            return true;
        }
        return false;
    }

    // 게임이 시작하는데 필요한 리소스를 모두 읽었는지 여부
    public bool IsGameSceneAllLoaded()
    {
        // 튜토리얼 아닐 때 처리
        if (!MBTutorialManager.Instance().IsIngameTutorial && !MBNetworkTcpManager.Instance().IsConnected())
        {
            // Each failed check logs a distinct code under "Stop_Action" and stops. The checks run
            // in a fixed order, so the logged code identifies the first failing condition. The
            // connection is required only outside the in-game tutorial.
            MBLogFileManager.Instance().SetAddFileList("Stop_Action", "0");
            return false;
        }

        if (MBLandManager.Instance().GetLandList().Count < MBLandManager.Instance().GetLandBlockNumber())
        {
            MBLogFileManager.Instance().SetAddFileList("Stop_Action", "1");
            return false;
        }

        if (MBChessManManager.Instance().GetChessManCnt() != n_ChessManNumber)
        {
            MBLogFileManager.Instance().SetAddFileList("Stop_Action", "2");
            return false;
        }

        // Loading counts as complete only while the game state is NULL, SCENE_LOAD or READY. Any
        // later state reports not loaded.
        if (e_GameState != MB_GAME_STATE.NULL && e_GameState != MB_GAME_STATE.SCENE_LOAD && e_GameState != MB_GAME_STATE.READY)
        {
            MBLogFileManager.Instance().SetAddFileList("Stop_Action", "3");
            return false;
        }

        if (obj_Dice == null)
        {
            MBLogFileManager.Instance().SetAddFileList("Stop_Action", "4");
            return false;
        }

        if (obj_GameDiceButton == null)
        {
            MBLogFileManager.Instance().SetAddFileList("Stop_Action", "5");
            return false;
        }

        if (MBNetworkTCP.IsLandDataLoaded() == false)
        {
            MBLogFileManager.Instance().SetAddFileList("Stop_Action", "6");
            return false;
        }

        if (m_objProfileImg == null)
        {
            MBLogFileManager.Instance().SetAddFileList("Stop_Action", "7");
            return false;
        }

        if (MBGameUserInfoManager.Instance().GetUserMoneyBundle() == null)
        {
            MBLogFileManager.Instance().SetAddFileList("Stop_Action", "8");
            return false;
        }

        // The per-land check runs only when IsDirectLogin is false. Null lands fail the check.
        // Edge lands are exempt from the land-data requirement.
        if (!MBGlobal.Instance().IsDirectLogin)
        {
            foreach (MBLand land in MBLandManager.Instance().l_Land)
            {
                if (land == null)
                {
                    MBLogFileManager.Instance().SetAddFileList("Stop_Action", "9");
                    return false;
                }

                // 가장자리 가리개용 땅은 ms_landData가 없을 수 있으므로 우회한다
                if (MBLandManager.Instance().IsEdgeLand(land.n_Id))
                {
                    continue;
                }

                if (land.obj_LandData == null)
                {
                    MBLogFileManager.Instance().SetAddFileList("Stop_Action", "10");
                    return false;
                }
            }
        }

        return true;
    }

    public bool IsEchoServerRole()
    {
        // Returns true only when the local player's room info exists and its user type is OWNER.
        MBChessManRoomInfo roomManData = MBChessManManager.Instance().GetMyRoomInfo();

        if (roomManData == null)
        {
            return false;
        }
        else if (roomManData.e_RoomUserType == MB_ROOM_UER_TYPE.OWNER)
        {   
            return true;
        }

        return false;
    }

    // 지정된 랜드로 이동처리 설정.
    public void SetTravelLand(MBChessMan curChessMan, int landID)
    {
        // 럭키항공로케트 이펙트에서 하나의 캐릭만 사용하니 카톡통화 아이콘이 같이 보여지는현상.
        MBPopupManager.Instance().HideOrderBallloon(curChessMan.e_Order);
        // The stored id is read later by AirBalloonEnd and PlaneFly as the destination, and
        // IsGoToNextTurn resets it.
        curChessMan.SetTravelLandId(landID);
    }

    public void FlyStart(MBChessMan curChessMan, MB_GAME_ACTION startType = MB_GAME_ACTION.NONE)
    {
        // A chessman already in TRAVEL state is left alone, so the state change and the jump delay
        // are not applied twice.
        if (curChessMan.e_ChessManState == MB_CHESSMAN_STATE.TRAVEL)
        {
            // Ignore
            return;
        }

        curChessMan.ChangeState(MB_CHESSMAN_STATE.TRAVEL, startType);
        curChessMan.bJumpAniDelay = true;
    }

    public void PlaneFlyStart(MBChessMan curChessMan, int landID, MB_GAME_ACTION startType = MB_GAME_ACTION.NONE)
    {
        if (curChessMan.e_ChessManState == MB_CHESSMAN_STATE.TRAVEL)
        {
            // Ignore
            return;
        }

        // The destination id is stored before the state changes to TRAVEL. The order balloon is
        // hidden afterwards.
        curChessMan.SetTravelLandId(landID);        
        curChessMan.ChangeState(MB_CHESSMAN_STATE.TRAVEL, startType);
        MBPopupManager.Instance().HideOrderBallloon(curChessMan.e_Order);
    }
    
    public void AirBalloonEnd(MBChessMan curChessMan)
    {
        // The chessman is removed from land id 24 and then placed on its stored travel land id.
        // The turn arrow and hidden name are applied 0.05 seconds later.
        MBLand curLand = MBLandManager.Instance().GetLandById(24);
        curLand.RemoveOnChessMan(curChessMan.e_Order);
        Instance().EnableLandDest(false);
        curChessMan.Enable(true);
        curChessMan.IsLockVisibleIcon = false;
        curChessMan.SetLandItemIconVisible(true, false);
        curChessMan.n_LandId = curChessMan.GetTravelLandId();
        curLand = MBLandManager.Instance().GetLandById(curChessMan.n_LandId);

        MBGlobal.Instance().DelayFunc(0.05f, () =>
        {
            curChessMan.SetTurnArrowVisible(true);
            curChessMan.SetNameVisible(false);
        });
    }

    // 비행기 이벤트 실행.
    public void PlaneFly(MBChessMan curChessMan, bool bStartEffect)
    {
        // The chessman is taken off land 24 at once. The move waits 1.7 seconds, or 1.9 seconds
        // with the start effect, and then puts the chessman at the destination's board position
        // with its scale, a fixed rotation and the GAMESTART animation.
        MBLand curLand = MBLandManager.Instance().GetLandById(24);
        curLand.RemoveOnChessMan(curChessMan.e_Order);

        float delayTime = 1.7f;
        if (bStartEffect)
        {
            delayTime = 1.9f;
        }
        MBGlobal.Instance().DelayFunc(delayTime, () =>
        {
            Instance().EnableLandDest(false);
            curChessMan.Enable(true);
            curChessMan.n_LandId = curChessMan.GetTravelLandId();
            curLand = MBLandManager.Instance().GetLandById(curChessMan.n_LandId);
            curChessMan.transform.localPosition = curLand.GetCharacterBoardPos();
            curChessMan.ApplyScale(true);

            // 틀어졌던 회전
            curChessMan.transform.localRotation = Quaternion.Euler(17f, 180f, -5.3f);
            curChessMan.SetAniState(MB_CHESSMAN_ANI_STATE.GAMESTART, true, true);
            MBGlobal.Instance().DelayFunc(0.05f, () =>
            {
                curChessMan.SetTurnArrowVisible(true);
                curChessMan.SetNameVisible(false);
            });
        });
    }

    public void LoadPartsIdleObject()
    {
    }
    
    public void LoadPartsGetObject()
    {
        // Spawns the parts-get effect and plays its sound 0.4 seconds later.
        GameObject getObj = MBUtil.LoadPrefabOrigTransform(MBResConst.IN_GAME_PREFAB_PATH + "puzle_fade away_1", m_SceneGame.m_objGameUI, false, 1);

        MBSoundManager.Instance().PlayOneShotDelay("get_cardparts", 0.4f);

        // In the PARTS event tutorial, the curve is lengthened to 3 seconds plus five tutorial
        // waits. At 1.2 seconds the tween is paused, and the tutorial text's callback resumes it.
        if (null != m_objTutorialManager && m_objTutorialManager.CheckEventTutorial(EVENT_TUTORIAL_TYPE.PARTS))
        {
            NcCurveAnimation curve = getObj.GetComponent<NcCurveAnimation>();
            curve.m_fDurationTime = 3f + MBConst.EVENT_TUTORIAL_WAIT_TIME * 5;
            MBGlobal.Instance().DelayFunc(1.2f, () =>
            {
                MBUtil.SetTweenPlay(getObj, false);
                m_objTutorialManager.ShowEventTutorialText(EVENT_TUTORIAL_TYPE.PARTS, () =>
                {
                    MBUtil.SetTweenPlay(getObj, true);
                }, true);
            });
        }

        // After 0.8 seconds a count badge is attached to the effect, but only when the puzzle
        // event value is positive. A value of 3, for example, shows "x3".
        MBGlobal.Instance().DelayFunc(0.8f, () =>
        {
            int itemCnt = MBInGameUserData.Instance().GetEventValue(MB_EVENT_TYPE.MB_EVENT_PUZZLE);
            if (itemCnt > 0)
            {
                GameObject Item_ui = MBUtil.LoadPrefabOrigTransform(MBResConst.UI_COMMON_PATH + "sale11", getObj, true, 1);
                
                UILabel  itemCntLbl = Item_ui.transform.Find("text1").GetComponent<UILabel>();
                itemCntLbl.text = "x"+itemCnt.ToString();
            }
        });
    }
    
    #region Super Card
    public void LoadSuperCard(MBLand land, bool bGoldKey, int LandNum = 0, MB_GAME_ACTION stopType = MB_GAME_ACTION.NONE)
    {
        // The coroutine runs on MBGlobal's m_MainFrame rather than on this class.
        MBGlobal.Instance().m_MainFrame.StartCoroutine(this.SetSuperCard(land, bGoldKey, LandNum, stopType));
    }

    IEnumerator SetSuperCard(MBLand land, bool bGoldKey, int LandNum = 0, MB_GAME_ACTION stopType = MB_GAME_ACTION.NONE)
    {
        // Waits 1 second, shows the gold-card notice, then marks the land as a gold-key land and
        // gold slot before loading its key object and highlighting it. After POPUP_INFO_SHOW_TIME,
        // the blocks return to normal.
        yield return new WaitForSeconds(1.0f);

        MBPopupManager.Instance().AddPopup_Info(MB_POPUP_INFO.NOTICE_GOLDCARD, 0);
    
        land.m_bGoldKeyLand = true;
        land.m_bGoldSlot = true;

        LoadGoldKeyObject(land, false, LandNum);
        MBSoundManager.Instance().PlayOneVoice("nar_bonus_gen", false, null, 1f, true);
        MBLandManager.Instance().ChangeHighlightLand(new List<MBLand> { land }, false, true);
        yield return new WaitForSeconds(MBConst.POPUP_INFO_SHOW_TIME);
        MBLandManager.Instance().ChangeBlockToNormal();
   
        // 찬스카드 셋팅
        int isTutorial = PlayerPrefs.GetInt(MBUtil.GetTutorialKey(MBUserInfo.Instance.strUID, FM_EVENT_TUTORIAL.BonusCard), 0);
        // The bonus-card tutorial runs at most once per user, because the PlayerPrefs flag is
        // keyed by the user id and set to 1 at once. It also needs the tutorial to be enabled, the
        // land still marked as a gold-key land, and a level below EVENT_TUTO_LIMIT_LV.
        if (MBConst.EVENT_TUTORIAL_ENABLE &&
            isTutorial == 0 &&
            land.m_bGoldKeyLand &&
            MBUserInfo.Instance.nLevel.Val < MBConst.EVENT_TUTO_LIMIT_LV
           )
        {
            PlayerPrefs.SetInt(MBUtil.GetTutorialKey(MBUserInfo.Instance.strUID, FM_EVENT_TUTORIAL.BonusCard), 1);
            
            System.Action func = () =>
            {
                this.ActionFinish(stopType);
            };

            // Here ActionFinish waits for the balloon's callback. If EventTutoStart is still set
            // after EVENT_TUTORIAL_WAIT_TIME plus 2 seconds, the balloon is hidden.
            land.ShowTutorialBalloon(true, FM_EVENT_TUTORIAL.BonusCard, func);
            MBGlobal.Instance().DelayFunc(MBConst.EVENT_TUTORIAL_WAIT_TIME + 2f, () =>
            {
                if (land.EventTutoStart)
                {
                    land.ShowTutorialBalloon(false, FM_EVENT_TUTORIAL.Max, null);
                }
            });
        }
        else
        {
            // Without the tutorial, the action finishes right after the highlight is cleared.
            this.ActionFinish(stopType);
        }
    }
    #endregion
}
