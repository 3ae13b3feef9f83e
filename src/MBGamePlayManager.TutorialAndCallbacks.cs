/*
 * Runs the in-game tutorial as a scripted version of the game state machine. TutoChangeGameState
 * does the one-time work on entering a state, and TutoUpdate advances the timed states every
 * frame, moving on through ChangeGameState or SetNextTutorialIndex. Both share e_GameState and
 * f_StateTimer, and every state entry resets the timer to zero, so per-frame timers count from the
 * switch. Setup helpers fill the room, land, card-deck and slot data with fixed tutorial values,
 * and setTutoSlotCard builds three reel lines of identical cards. The rest is static callbacks
 * that open or remove popups, play sounds or reset board objects, plus small holder types.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using UnityEngine.SceneManagement;


public partial class MBGamePlayManager
{
    // 연출 타입에 따른 슬롯 데이터 설정 함수
    private void setTutoSlotCard(int _lineNum)
    {
        // Always true, so whichever line is built gets its flag in bIsSelectResultCard set.
        bool bIsSelected = true;
        int nLineNum = _lineNum;
        switch (nLineNum)
        {
            case 1:
                // 룰렛 카드 딕션어리 초기화
                if (dicRouletteCard == null)
                {
                    dicRouletteCard = new Dictionary<string, List<MBSimpleRouletteData>>();
                }
                else
                {
                    dicRouletteCard.Clear();
                }
                dicRouletteCard.Add("1line", new List<MBSimpleRouletteData>());

                // 카드 선택 정보 초기화
                if (bIsSelectResultCard == null)
                {
                    // One flag per reel line. An existing array is only cleared, so it keeps
                    // whatever length it already had.
                    bIsSelectResultCard = new bool[3];
                }
                else
                {
                    for (int i = 0; i < bIsSelectResultCard.Length; i++)
                    {
                        bIsSelectResultCard[i] = false;
                    }
                }

                // 슬롯 적중 결과 카드 정보 초기화
                if (listRouletteResultCard == null)
                {
                    listRouletteResultCard = new List<MBInfoCard>();
                }
                else
                {
                    listRouletteResultCard.Clear();
                }

                // 첫 번째 라인만 카드 랜덤 결정
                bIsSelectResultCard[0] = bIsSelected;
                break;
            case 2:
                // Depends on case 1 having created and cleared dicRouletteCard earlier in the same
                // round.
                dicRouletteCard.Add("2line", new List<MBSimpleRouletteData>());
                bIsSelectResultCard[1] = bIsSelected;
                break;
            case 3:
                dicRouletteCard.Add("3line", new List<MBSimpleRouletteData>());
                bIsSelectResultCard[2] = bIsSelected;
                break;
        }

        // Roller UI slot card data 로딩
        int loopMaxCount = 10;
        for (int j = 0; j < loopMaxCount; j++)
        {
            int nCardType = (int)MB_SLOT_REEL_TYPE.HOTEL_CARD;
            int nValue = 81499;
            bool bSelect = true;

            MBSimpleRouletteData slotReelData = new MBSimpleRouletteData();
            slotReelData.m_nLineNum = nLineNum;
            slotReelData.m_nCardType = nCardType;
            slotReelData.m_nValue = nValue;
            slotReelData.m_bSelect = bSelect;

            // 획득한 카드 정보 설정
            if (slotReelData.m_nCardType == (int)MB_SLOT_REEL_TYPE.USER_CARD ||
                slotReelData.m_nCardType == (int)MB_SLOT_REEL_TYPE.HOTEL_CARD)
            {
                // Both user and hotel card types resolve their card info from the value. With the
                // fixed hotel type, this branch runs for every entry.
                MBCard card = GetCardInfoByIdx(nValue);
                slotReelData.m_cardInfo = card;
            }

            // Sends the entry to its own line's list. A line number outside 1–3 builds entries but
            // stores none, and it has no key in the dictionary.
            switch (nLineNum)
            {
                case 1:
                    dicRouletteCard["1line"].Add(slotReelData);
                    break;
                case 2:
                    dicRouletteCard["2line"].Add(slotReelData);
                    break;
                case 3:
                    dicRouletteCard["3line"].Add(slotReelData);
                    break;
            }
        } // End for j

        // After the last line is built, each line is scanned for its first selected entry, and the
        // scan stops there. Because every entry is selected, only index 0 of each line is checked.
        // bHitCard becomes true if that entry is a user or hotel card and the line's flag is set.
        if (nLineNum == 3)
        {
            bool bHitCard = false;
            for (int i = 0; i < dicRouletteCard["1line"].Count; i++)
            {
                MBSimpleRouletteData data = dicRouletteCard["1line"][i];
                if (data.m_bSelect)
                {
                    if (data.m_nCardType == (int)MB_SLOT_REEL_TYPE.USER_CARD ||
                        data.m_nCardType == (int)MB_SLOT_REEL_TYPE.HOTEL_CARD)
                    {
                        if (bIsSelectResultCard[0])
                            bHitCard = true;
                    }
                    break;
                }
            }

            for (int i = 0; i < dicRouletteCard["2line"].Count; i++)
            {
                MBSimpleRouletteData data = dicRouletteCard["2line"][i];
                if (data.m_bSelect)
                {
                    if (data.m_nCardType == (int)MB_SLOT_REEL_TYPE.USER_CARD ||
                        data.m_nCardType == (int)MB_SLOT_REEL_TYPE.HOTEL_CARD)
                    {
                        if (bIsSelectResultCard[1])
                            bHitCard = true;
                    }
                    break;
                }
            }

            for (int i = 0; i < dicRouletteCard["3line"].Count; i++)
            {
                MBSimpleRouletteData data = dicRouletteCard["3line"][i];
                if (data.m_bSelect)
                {
                    if (data.m_nCardType == (int)MB_SLOT_REEL_TYPE.USER_CARD ||
                        data.m_nCardType == (int)MB_SLOT_REEL_TYPE.HOTEL_CARD)
                    {
                        if (bIsSelectResultCard[2])
                            bHitCard = true;
                    }
                    break;
                }
            }
        } // End if Line num
    }

    #region TutorialCodeStart
    /// <summary>
    /// Every call logs the state, stores it in e_GameState and zeroes f_StateTimer before the
    /// switch, so a state entered again restarts its timer. startType is passed on only to the
    /// MOVING and SHOW_ROULETTE_CARD handling.
    /// </summary>
    private void TutoChangeGameState(MB_GAME_STATE e_srcState, MB_GAME_ACTION startType = MB_GAME_ACTION.NONE)
    {
        Debug.Log1("--------- TutoChangeGameState : " + e_srcState + " : TutorialIndex : " + m_tutoInfo.nTutorialIndex + " time : " + Time.realtimeSinceStartup);
        e_GameState = e_srcState;
        f_StateTimer = 0f;
        MBChessMan chessMan;

        switch (e_srcState)
        {
            case MB_GAME_STATE.NULL:

                break;
            // SetTutorialLandInfo must run before the loop, because it assigns the festival event
            // type (to ids 22 and 30) that the loop checks. Chess pieces are loaded last.
            case MB_GAME_STATE.SCENE_LOAD:
                if (GetObjCameraGame() != null)
                {
                    GetObjCameraGame().Enable(false);
                }
                SetTutorialLandInfo();
                foreach (MBLand land in MBLandManager.Instance().l_Land)//랜드 선 연출 제거
                {
                    if (land.e_LandEventType == MB_LAND_EVENT_TYPE.FESTIVAL)
                        land.SetLandOpenFestival();
                }
                MBChessManManager.Instance().LoadInGameChessMan();
                break;
            case MB_GAME_STATE.READY:
                // Passes the result of InitGameDatas(READY, true) to DelayFunc rather than running
                // the setup inline.
                MBGlobal.Instance().DelayFunc(InitGameDatas(MB_GAME_STATE.READY, true));
                break;
            // Disabling the dice button prevents a second press from re-entering this state. The
            // roll is queued only when there is a current piece and it is the local turn.
            case MB_GAME_STATE.DICE_PRESSED:
                if (null != m_objTutorialManager)
                {
                    m_objTutorialManager.m_obj_TargetFocus.SetActive(false);
                }
                obj_GameDiceButton.Enable(false);
                if (GetCurrentChessMan() != null && IsMyTurn() == true)
                {
                    AddGameTutorialAction(MB_GAME_ACTION.DICE_ROLL);//주사위 굴리기
                }

                break;
            case MB_GAME_STATE.GAME_START:
                EnableLandDest(false);
                e_ChessManCurrent = MB_CHESSMAN.NULL;
                break;
            case MB_GAME_STATE.SHOW_OPEN_LAND:
                break;
            // Waits one second, then advances the tutorial script to its next step.
            case MB_GAME_STATE.SCENE_LOAD_FINISHED:
                if (null != m_objTutorialManager)
                {
                }
                MBGlobal.Instance().DelayFunc(1f, () =>
                {
                    SetNextTutorialIndex();
                });
                break;
            // Expects GetCurrentChessMan to return a piece here. On the local turn, the prison
            // dice count is reset to -1, unless the piece is on a travel land or is in prison with
            // a positive count. TutoUpdate shows the dice UI only while that count is negative. On
            // the other player's turn, the dice UI is hidden and the roll is queued automatically.
            case MB_GAME_STATE.DICE:
                chessMan = GetCurrentChessMan();
                StartDiceFlow();
                if (IsMyTurn() == true)
                {
                    if (chessMan.GetCurrentLand().obj_LandData.e_Type != MB_LAND_TYPE.TRAVEL)
                    {
                        if (!(chessMan.GetCurrentLand().obj_LandData.e_Type == MB_LAND_TYPE.PRISON && chessMan.GetPrisonDiceNum() > 0))
                        {
                            chessMan.SetPrisonDiceNum(-1);
                        }
                    }
                }
                else
                {
                    obj_Dice.PlayDiceUIAni(false);
                    AddGameTutorialAction(MB_GAME_ACTION.DICE_ROLL);
                }
                break;
            case MB_GAME_STATE.DICE_ROLL:

                break;
            // Consumes the stored move count, then zeroes it, so a later MOVING entry does not
            // move the piece again.
            case MB_GAME_STATE.MOVING:
                chessMan = GetCurrentChessMan();
                if (chessMan != null)
                {
                    chessMan.MoveToLandByNumber(chessMan.m_nMoveCount, startType);
                    chessMan.m_nMoveCount = 0;
                }
                if (obj_GameDiceButton != null)
                {
                    obj_GameDiceButton.Enable(false);
                }
                break;
            // ORDER_0 is the local player's seat, as SetTutorialRoomInfo assigns it. That player
            // picks a card, while the other seat's card is only shown.
            case MB_GAME_STATE.SHOW_ROULETTE_CARD:
                if (GetCurrentChessMan().e_Order == MB_CHESSMAN.ORDER_0)
                {
                    SelectCard(startType);
                }
                else
                {
                    ShowAnotherCard();
                }
                break;
            // On the other player's turn this state does nothing here and waits for some other
            // call to move on.
            case MB_GAME_STATE.DICE_START:
                // 튜토리얼 주사위 국면
                if (IsMyTurn() == true)
                {
                    ChangeGameState(MB_GAME_STATE.DICE);
                }
                break;
            // Hides both dice displays and sets the piece's GOOD animation. The selected roulette
            // card is hidden only for the local player, and the card UI opens for both.
            case MB_GAME_STATE.CARD_RESULT:
                obj_Dice.PlayDiceUIAni(false);
                Hide3DDice();

                obj_GameDiceButton.Enable(false);
                GetCurrentChessMan().SetAniState(MB_CHESSMAN_ANI_STATE.GOOD);
                if (GetCurrentChessMan().e_Order == MB_CHESSMAN.ORDER_0)
                {
                    m_SelectRouletteCard.HideCard();
                }
                else
                {
                }

                m_objCardUi.ShowUICard();

                break;
            // Queues the land-info update. TutoUpdate then switches to TURN_OVER two seconds after
            // entry.
            case MB_GAME_STATE.CARD_RESULT_FINISHED:
                m_objCardUi.SetCurrentEnableFalse();
                f_StateTimer = 0f;
                AddGameTutorialAction(MB_GAME_ACTION.LAND_INFO_UPDATE);

                break;
            // Only the local player's turn uses up a remaining turn. For example, m_nCurTurn goes
            // from 3 to 2 after the player's turn and stays 3 after the AI's turn. The
            // remaining-turn display is refreshed only when a tutorial manager object exists.
            case MB_GAME_STATE.TURN_OVER:

                // 플레이어 턴이 끝나면 남은 턴 감소
                if (GetCurrentChessMan().e_Order == MB_CHESSMAN.ORDER_0)
                {
                    m_nCurTurn--;
                }

                if (null != m_objTutorialManager)
                {
                    SetRemainTurn(m_nCurTurn);
                }
                SetNextTutorialIndex();
                break;
            case MB_GAME_STATE.SHOW_ROULETTE:
                m_listHandDeckInfo.Clear();
                int nSuperNation = (int)GetCurrentChessMan().GetCurrentLand().obj_LandData.m_objNation.m_eNation;

                nSuperNation = 0;
                for (int reelCount = 0; reelCount < 3; reelCount++)
                {
                    setTutoSlotCard(reelCount + 1);
                } // End for i

                // 선택 강제지 처리
                if (GetCurrentChessMan().e_Order == MB_CHESSMAN.ORDER_0)
                {
                    if ((int)Instance().m_eRouletteType == (int)MB_ROULETTE_TYPE.NORMAL)
                    {
                        SetRouletteState(true);
                    }
                    else
                    {
                        StartSimpleRoulette(true);
                    }
                }
                else
                {
                    StartSimpleRoulette(true);
                }

                break;
            // Removes the dice and the dice button, then opens the end-of-game result popup.
            case MB_GAME_STATE.RESULT:
                Hide3DDice();

                obj_GameDiceButton.Enable(false);
                obj_Dice.PlayDiceUIAni(false);
                MBPopupManager.Instance().AddPopup_GameResult();
                break;
            case MB_GAME_STATE.PRICE_RISE_EFFECT:
                MBLandManager.Instance().ChangeLandColorExceptBirghtLand(false);
                break;

        } // switch end
    }


    /// <summary>
    /// Only stores the action. It runs later in ActionCheckDelay, and only once bAction is set.
    /// </summary>
    public void SetDelayAction(Action _DelayAction)
    {
        DelayAction = _DelayAction;
    }

    /// <summary>
    /// Runs at the start of every TutoUpdate. It fires the stored action once, then clears both the
    /// action and the flag so it cannot repeat. bAction should be set only after SetDelayAction has
    /// stored an action.
    /// </summary>
    void ActionCheckDelay()
    {
        if (bAction)
        {
            DelayAction();
            DelayAction = null;
            bAction = false;
        }
    }

    /// <summary>
    /// Per-frame tutorial tick. It first runs any pending delayed action, then advances the current
    /// state, then updates the popup manager.
    /// </summary>
    private void TutoUpdate()
    {
        ActionCheckDelay();
        MBChessMan chessMan;
        float fDeltaTime = Time.deltaTime;
        switch (e_GameState)
        {
            case MB_GAME_STATE.NULL:
                break;
            // Keeps the camera and money bundle hidden on every frame of loading. The timer grows
            // only after all scenes are loaded and the game scene is current, so the one-second
            // wait before READY is measured from load completion.
            case MB_GAME_STATE.SCENE_LOAD://씬 셋팅 완료 상태

                if (GetObjCameraGame() != null)
                {
                    GetObjCameraGame().Enable(false);
                }

                MBGameUserInfoManager.Instance().UserMoneyBundleEnable(false);

                if (IsGameSceneAllLoaded() && MBSceneManager.Instance().GetCurrentScene() == MB_SCENE._013_GAME)
                {
                    f_StateTimer += fDeltaTime;
                    if (f_StateTimer >= 1f)
                    {
                        ChangeGameState(MB_GAME_STATE.READY);
                    }

                }



                break;
            case MB_GAME_STATE.SHOW_OPEN_LAND://쇼 오픈 랜드

                // Iterates backwards because RemoveAt is called inside the loop, and going
                // backwards keeps the indices of unvisited entries valid. Lands with a multiple
                // value of 0 are removed. In the tutorial that is every land except ids 22 and 30,
                // as SetTutorialLandInfo sets them. Removed lands still get their bank or tax
                // event building, because the local reference is kept.
                for (int i = l_LandOpened.Count - 1; i >= 0; i--)
                {
                    MBLand obj_tempLand = l_LandOpened[i];
                    if (obj_tempLand != null)
                    {
                        obj_tempLand.f_objNameTimer = MBConst.SHOW_OPEN_LAND_TIME;
                        obj_tempLand.bln_Opened = true;
                        if (obj_tempLand.m_nOriginalMultipleValue == 0)
                        {
                            obj_tempLand.e_OpenType = MB_LAND_OPEN_TYPE.START_OPEN;
                            l_LandOpened.RemoveAt(i);
                        }
                        if (obj_tempLand.e_LandEventType == MB_LAND_EVENT_TYPE.FESTIVAL)
                        {
                        }

                        if (obj_tempLand.e_LandEventType == MB_LAND_EVENT_TYPE.BANK)
                        {
                            obj_tempLand.CreateEventBuilding();
                        }
                        else if (obj_tempLand.e_LandEventType == MB_LAND_EVENT_TYPE.TAXPAMENT)
                        {
                            obj_tempLand.CreateEventBuilding();
                        }
                        else if (obj_tempLand.e_LandEventType == MB_LAND_EVENT_TYPE.TAXREFUND)
                        {
                            obj_tempLand.CreateEventBuilding();
                        }
                    }
                }


                // Advanced once per frame. A negative value returns early, which delays the
                // reveal. For example, starting at -3, the first two frames return at -2 and -1,
                // and the third frame proceeds at 0. The backward loop above still runs on those
                // frames.
                n_ShowOpenLandNumber++;
                if (n_ShowOpenLandNumber < 0)
                {
                    return;
                }
                //오픈 된 땅이 남아 있을 경우
                if (n_ShowOpenLandNumber < l_LandOpened.Count)
                {
                    // Marks one more land as opened per frame. Once the index reaches the list
                    // count, the camera is restored, blocks return to normal, and the state
                    // becomes SCENE_LOAD_FINISHED.
                    MBLand obj_tempLand = l_LandOpened[n_ShowOpenLandNumber];
                    if (obj_tempLand != null)
                    {
                        obj_tempLand.bln_Opened = true;
                    }
                }
                //오픈 된 땅을 모두 표시한 경우
                else
                {
                    //표시 끝.
                    SetCombackCamera();
                    MBLandManager.Instance().ChangeBlockToNormal();
                    ChangeGameState(MB_GAME_STATE.SCENE_LOAD_FINISHED);
                }
                break;
            case MB_GAME_STATE.SCENE_LOAD_FINISHED:
                break;
            // Only accumulates time. Leaving this state depends on other calls.
            case MB_GAME_STATE.DICE://주사위를 굴린다
                f_StateTimer += fDeltaTime;
                break;

            // After DICE_ROLL_TIME, the dice UI is shown if the prison dice count is negative and
            // the dice is not already playing. Once DICE_ROLL_TIME plus DICE_ROLL_SHOW_UI_TIME has
            // passed, the first branch wins, hides the UI and advances the tutorial step.
            case MB_GAME_STATE.DICE_ROLL: //주사위를 굴리는 연출

                chessMan = GetCurrentChessMan();
                f_StateTimer += fDeltaTime;

                if (f_StateTimer >= MBConst.DICE_ROLL_TIME + MBConst.DICE_ROLL_SHOW_UI_TIME)
                {
                    obj_Dice.PlayDiceUIAni(false);
                    SetNextTutorialIndex();
                }
                else if (f_StateTimer >= MBConst.DICE_ROLL_TIME && chessMan.GetPrisonDiceNum() < 0 && !obj_Dice.IsPlaying())
                {
                    obj_Dice.PlayDiceUIAni(true);
                }

                break;
            // Two seconds after entry, the turn ends.
            case MB_GAME_STATE.CARD_RESULT_FINISHED: //카드 결과 연출 종료 후 턴 종료
                f_StateTimer += fDeltaTime;
                if (f_StateTimer >= 2f)
                {
                    ChangeGameState(MB_GAME_STATE.TURN_OVER);
                }
                break;
        }

        // The land manager is ticked only in the three selection states, while the popup manager
        // is ticked every frame.
        if (e_GameState == MB_GAME_STATE.OLYMPIC_SELECT ||
            e_GameState == MB_GAME_STATE.TRAVEL_SELECT ||
            e_GameState == MB_GAME_STATE.START_SELECT)
        {
            MBLandManager.Instance().Update();
        }
        MBPopupManager.Instance().Update();
    }

    /// <summary>
    /// Fills seat 0 with the local player's character, nation, nickname and ORDER_0, and not AI.
    /// Every other seat becomes an AI with a fixed character, nation DAY, the shared player name
    /// and ORDER_1. All seats use the local player's dice and dice level, and start dice 4.
    /// l_ChessManRoomInfo must hold at least playerNum entries after SetRoomInfoNumber.
    /// </summary>
    private void SetTutorialRoomInfo(int playerNum = 2)
    {
        MBChessManManager.Instance().InitRoomInfo();
        MBChessManManager.Instance().SetRoomInfoNumber(playerNum);
        Instance().m_nNetworkPlayerNumber = playerNum;

        for (int i = 0; i < playerNum; i++)
        {
            bool isPlayer = false;
            if (i == 0) isPlayer = true;
            else isPlayer = false;

            if (i == 0) MBChessManManager.Instance().l_ChessManRoomInfo[i].nCharacterIndex = MBUserInfo.Instance.usingCharacter.m_nId;
            else MBChessManManager.Instance().l_ChessManRoomInfo[i].nCharacterIndex = 61067;// AI 캐릭터

            if (i == 0) MBChessManManager.Instance().l_ChessManRoomInfo[i].byNation = (byte)MBUserInfo.Instance.usingCharacter.m_eNation;
            else MBChessManManager.Instance().l_ChessManRoomInfo[i].byNation = (byte)NATION_BASIC.DAY;

            if (isPlayer) MBChessManManager.Instance().l_ChessManRoomInfo[i].bAI = false;
            else MBChessManManager.Instance().l_ChessManRoomInfo[i].bAI = true;
            MBChessManManager.Instance().l_ChessManRoomInfo[i].nStartDice = 4;

            if (i == 0) MBChessManManager.Instance().l_ChessManRoomInfo[i].str_UserName = MBUserInfo.Instance.strNickname;
            else MBChessManManager.Instance().l_ChessManRoomInfo[i].str_UserName = MBText.game_PlayerName_1;

            // Fallback starting money for the player when the design data gives 0 or less.
            double myTutoslot = 5e+7;

            if (i == 0)
            {
                // The player starts with the design-data minimum-channel money, or the fallback,
                // minus 1.39e6. For example, the fallback gives 50,000,000 − 1,390,000 =
                // 48,610,000. Every AI seat gets a fixed 2,250,000.
                double tutoCash = MBDesignData.GetRoomNeedsInitMoney_MinChannel();
                double cash = tutoCash > 0 ? tutoCash : myTutoslot;

                cash -= 1.39e+6;
                MBChessManManager.Instance().l_ChessManRoomInfo[i].dCash = cash;
            }
            else MBChessManManager.Instance().l_ChessManRoomInfo[i].dCash = 2.25e+6;

            MBChessManManager.Instance().l_ChessManRoomInfo[i].dTotalMoney = 0;

            if (isPlayer) MBChessManManager.Instance().l_ChessManRoomInfo[i].eOrder = MB_CHESSMAN.ORDER_0;
            else MBChessManManager.Instance().l_ChessManRoomInfo[i].eOrder = MB_CHESSMAN.ORDER_1;

            MBChessManManager.Instance().l_ChessManRoomInfo[i].nDiceIndex = MBUserInfo.Instance.usingDice.m_dataId;
            MBChessManManager.Instance().l_ChessManRoomInfo[i].byDiceLevel = (byte)MBUserInfo.Instance.usingDice.m_nLevel;
        } // End for 카운트
        // Makes the local user the ORDER_0 seat, which the ORDER_0 checks in TutoChangeGameState
        // rely on.
        MBChessManManager.Instance().SetLocalUserOrder(MB_CHESSMAN.ORDER_0);
        Instance().SetPlayType(MB_TYPE_PLAY.SINGLE);
    }
    /// <summary>
    /// Resets the opened-land list, then for every board block reloads the land data and sets the
    /// passage money to the buy price. Ids 22 and 30 become festivals with multiple 1, and all
    /// other lands get multiple 0. Ids 4, 12, 20, 28 and 31 get fixed event types, and every land
    /// is added to the opened list. None of the festival ids overlap the event ids, so no type is
    /// overwritten.
    /// </summary>
    private void SetTutorialLandInfo()
    {
        Instance().InitLandOpendList();//게임 기본 리스트 초기화
        int nLandBlockNumber = MBLandManager.Instance().GetLandBlockNumber();
        MBLand obj_Land = null;

        int nLandNum = 0;
        for (int i = 0; i < nLandBlockNumber; i++)
        {
            obj_Land = MBLandManager.Instance().l_Land[i];
            obj_Land.SetLandData(obj_Land.n_Id);
            obj_Land.SetPassageMoney(obj_Land.obj_LandData.d_PriceBuy);

            if (obj_Land.n_Id == 22 || obj_Land.n_Id == 30)
            {
                obj_Land.m_nOriginalMultipleValue = 1;
                obj_Land.SetLandEventType((int)MB_LAND_EVENT_TYPE.FESTIVAL);
            }
            else
                obj_Land.m_nOriginalMultipleValue = 0;

            if (obj_Land.n_Id == 4/*이벤트 - 은행*/)
            {
                obj_Land.SetLandEventType((int)MB_LAND_EVENT_TYPE.BANK);
            }
            else if (obj_Land.n_Id == 12/*이벤트 - 납세지*/)
            {
                obj_Land.SetLandEventType((int)MB_LAND_EVENT_TYPE.TAXPAMENT);
            }
            else if (obj_Land.n_Id == 20/*이벤트 - 천사*/)
            {
                obj_Land.SetLandEventType((int)MB_LAND_EVENT_TYPE.ANGELPAYMENT);
            }
            else if (obj_Land.n_Id == 28/*이벤트 - 납세지*/)
            {
                obj_Land.SetLandEventType((int)MB_LAND_EVENT_TYPE.TAXPAMENT);
            }
            else if (obj_Land.n_Id == 31/*이벤트 - 세금 환급*/)
            {
                obj_Land.SetLandEventType((int)MB_LAND_EVENT_TYPE.TAXREFUND);
            }
            Instance().AddLandOpenedList(obj_Land);
            if (obj_Land.n_Id != 0 && MBLandManager.Instance().IsEdgeLand(obj_Land.n_Id))
            {
                nLandNum += 4;
            }
            else
            {
                nLandNum++;
            }
        } // End for 
    }

    /// <summary>
    /// Builds the hit-card list from the three slots of m_slotDataArr, keeping slot order and
    /// skipping any slot whose card id is 0 or less. For example, ids {0, 5, 7} give two cards
    /// built from slots 1 and 2, each with the grade from its own slot.
    /// </summary>
    public List<MBInfoCard> GetTutoCardList()
    {
        List<MBInfoCard> tempList = new List<MBInfoCard>();
        if (m_slotDataArr.m_cardIdArr[0] > 0)
        {
            MBCard card0 = GetCardInfoByIdx(m_slotDataArr.m_cardIdArr[0]);
            MBInfoCard hitCard0 = GetInfoCard(card0, m_slotDataArr.m_cardGradeArr[0]);
            tempList.Add(hitCard0);
        }
        if (m_slotDataArr.m_cardIdArr[1] > 0)
        {
            MBCard card1 = GetCardInfoByIdx(m_slotDataArr.m_cardIdArr[1]);
            MBInfoCard hitCard1 = GetInfoCard(card1, m_slotDataArr.m_cardGradeArr[1]);
            tempList.Add(hitCard1);
        }
        if (m_slotDataArr.m_cardIdArr[2] > 0)
        {
            MBCard card2 = GetCardInfoByIdx(m_slotDataArr.m_cardIdArr[2]);
            MBInfoCard hitCard2 = GetInfoCard(card2, m_slotDataArr.m_cardGradeArr[2]);
            tempList.Add(hitCard2);
        }


        return tempList;
    }

    /// <summary>
    /// Rebuilds the tutorial card dictionary from the full static card list. Each card gets its
    /// default price, fixed chance and multiplier values of 2, and its building type as the
    /// roulette button type. Dictionary.Add throws if s_listCard holds the same id twice.
    /// </summary>
    public void RequestFuncTutorialDeck()
    {
        MBTutorialManager.Instance().m_dicTutorialCard.Clear();

        int[] CardIdArr = new int[4] { 73694, 73695, 73696, 73697 };
        int[] TempPrice = new int[4] { 100000, 200000, 300000, 500000 };

        int cardInventoryCount = MBUserInfo.Instance.listCard.Count;

        List<MBInfoCard> tempCardList = new List<MBInfoCard>();
        for (int i = 0; i < MBCard.s_listCard.Count; i++)
        {
            MBCard tempCardData = MBCard.s_listCard[i];
            MBInfoCard tempCard = new MBInfoCard(tempCardData.m_nId);
            if(tempCardData.m_nId == 84199)
                Debug.Log1("카드있다??");
            tempCard.m_basePrice = tempCardData.m_dDefaultPrice;
            tempCard.m_blnChanceCard = 2;
            tempCard.m_nMultyCount = 2;
            tempCard.m_nRouletteStartBtnType = tempCardData.m_nBuildingType;
            tempCard.m_objCard = tempCardData;
            // Scans the whole inventory for each card. If several inventory entries share the id,
            // the last one's inventory id remains, and ExInfoAdd runs once per match.
            for (int j = 0; j < MBUserInfo.Instance.listCard.Count; j++)
            {
                MBInfoCard inventoryCard = MBUserInfo.Instance.listCard[j];
                if(inventoryCard.m_nId == tempCard.m_nId)
                {
                    tempCard.m_i64InvenId = inventoryCard.m_i64InvenId;
                    MBCharacterInfoPopupUpdate.ExInfoAdd(tempCard);
                }
            }

            MBTutorialManager.Instance().m_dicTutorialCard.Add(tempCardData.m_nId, tempCard);
        }
    }

    /// <summary>
    /// Tutorial cards come only from the local rebuild in RequestFuncTutorialDeck.
    /// </summary>
    private void SetTutorialCardInfo()
    {
        RequestFuncTutorialDeck();
    }

    /// <summary>
    /// Does nothing outside the in-game tutorial. Otherwise it resets m_dicSlotData to a single
    /// "normal" list of 13 fixed reels in this order: six card types with value 0, three
    /// multipliers (2, 3, 5), and four gold cards (10, 30, 50, 100).
    /// </summary>
    private void SetTutorialSlotData()
    {
        if (MBTutorialManager.Instance().IsIngameTutorial)
        {
            if (Instance().m_dicSlotData == null)
            {
                Instance().m_dicSlotData = new Dictionary<string, List<MBSlotReelData>>();
            }
            else
            {
                Instance().m_dicSlotData.Clear();
            }

            Instance().m_dicSlotData.Add("normal", new List<MBSlotReelData>());

            AddTutorialSlotData(MB_SLOT_REEL_TYPE.VILLA_CARD, 0); // 빌라
            AddTutorialSlotData(MB_SLOT_REEL_TYPE.BD_CARD, 0); // 빌딩
            AddTutorialSlotData(MB_SLOT_REEL_TYPE.HOTEL_CARD, 0); // 호텔
            AddTutorialSlotData(MB_SLOT_REEL_TYPE.LANDMARK_CARD, 0); // 랜드마크
            AddTutorialSlotData(MB_SLOT_REEL_TYPE.USER_CARD, 0); // 유저 카드
            AddTutorialSlotData(MB_SLOT_REEL_TYPE.CHANCE_CARD, 0); // 찬스
            AddTutorialSlotData(MB_SLOT_REEL_TYPE.MULTY_VALUE_CARD, 2); // 배수
            AddTutorialSlotData(MB_SLOT_REEL_TYPE.MULTY_VALUE_CARD, 3); // 배수
            AddTutorialSlotData(MB_SLOT_REEL_TYPE.MULTY_VALUE_CARD, 5); // 배수
            AddTutorialSlotData(MB_SLOT_REEL_TYPE.GOLD_CARD, 10); // 황금 10
            AddTutorialSlotData(MB_SLOT_REEL_TYPE.GOLD_CARD, 30); // 황금 30
            AddTutorialSlotData(MB_SLOT_REEL_TYPE.GOLD_CARD, 50); // 황금 50
            AddTutorialSlotData(MB_SLOT_REEL_TYPE.GOLD_CARD, 100); // 황금 100
        }
    }

    /// <summary>
    /// Requires the "normal" key to exist, which SetTutorialSlotData creates just before calling
    /// this.
    /// </summary>
    private void AddTutorialSlotData(MB_SLOT_REEL_TYPE eType, int nValue)
    {
        MBSlotReelData moneyKeyCard0 = new MBSlotReelData();
        moneyKeyCard0.eType = eType;
        moneyKeyCard0.nValue = nValue;
        Instance().m_dicSlotData["normal"].Add(moneyKeyCard0);
    }
#endregion

    #region GameCallback
    /// <summary>
    /// Static, so the flag is shared by every instance. Nothing here resets it.
    /// </summary>
    public static bool m_bExitGameScene = false;
    #endregion

    #region CanNotTravel
    /// <summary>
    /// Restores the camera and closes the travel-limit popup with no delay.
    /// </summary>
    private static void OnCanNotTravelCallback()
    {
        Instance().SetCombackCamera();
        MBPopupManager.Instance().RemoveGamePopupUi(MB_POPUP_TYPE.TRAVEL_LIMIT, 0f);
    }
    #endregion

    #region 핫 타임이 끝날 때 연출된 건물들의 변경 전 정보 재설정하도록 한다.
    /// <summary>
    /// A null piece list skips everything. Each non-null piece whose building-up skill check passes
    /// gets the skill-up popup for the hot-time-end event.
    /// </summary>
    private static void OnShowStopHotTimeCallback()
    {
        if (MBChessManManager.Instance().GetChessManList() != null)
        {
            for (int i = 0; i < MBChessManManager.Instance().GetChessManList().Count; i++)
            {
                MBChessMan temp_Chess = MBChessManManager.Instance().GetChessManList()[i];
                if (temp_Chess != null)
                {
                    if (temp_Chess.IsCharSkillAction_My_Ally_BuildingUp())
                    {
                        temp_Chess.SkillUpPopup(SERVER_EVENT_LIST_TYPE.HOT_TIME_END);
                    }
                }
            }
        }
    }
    #endregion

    #region 카드 정렬 함수
    /// <summary>
    /// Comparison for List.Sort that orders by card type, ascending. List.Sort is not stable, so
    /// entries with the same type may change order.
    /// </summary>
    static int UpDownAscending(MBSimpleRouletteData obj_1, MBSimpleRouletteData obj_2)
    {
        return obj_1.m_nCardType.CompareTo(obj_2.m_nCardType);
    }
    #endregion

    #region OnShowNotify_Casinomonopoly
    /// <summary>
    /// Each monopoly type (LINE, COMBO, FESTIVAL) has a pair of callbacks: the plain one opens the
    /// win popup and the _Empty one opens the lose popup.
    /// </summary>
    private static void OnShowNotify_Casinomonopoly_Line()
    {
        MBPopupManager.Instance().AddPopup_MonopolyWin(MB_MONOPOLY_TYPE.LINE);
    }

    private static void OnShowNotify_Casinomonopoly_Line_Empty()
    {
        MBPopupManager.Instance().AddPopup_MonopolyLose(MB_MONOPOLY_TYPE.LINE);
    }

    private static void OnShowNotify_Casinomonopoly_Combo()
    {
        MBPopupManager.Instance().AddPopup_MonopolyWin(MB_MONOPOLY_TYPE.COMBO);
    }

    private static void OnShowNotify_Casinomonopoly_Combo_Empty()
    {
        MBPopupManager.Instance().AddPopup_MonopolyLose(MB_MONOPOLY_TYPE.COMBO);
    }

    private static void OnShowNotify_Casinomonopoly_Festival()
    {
        MBPopupManager.Instance().AddPopup_MonopolyWin(MB_MONOPOLY_TYPE.FESTIVAL);
    }

    private static void OnShowNotify_Casinomonopoly_Festival_Empty()
    {
        MBPopupManager.Instance().AddPopup_MonopolyLose(MB_MONOPOLY_TYPE.FESTIVAL);
    }
    #endregion

    #region OnShowNotify_CharEvent_NoneBuilding(게임 종료 시 결과 팝업 표시용 카드 슬롯 효과 끝 처리 콜백)
    /// <summary>
    /// Moves the singleton into RESULT with no action, which opens the result popup.
    /// </summary>
    private static void OnShowNotify_CharEvent_NoneBuilding()
    {
        Instance().ChangeGameState(MB_GAME_STATE.RESULT, MB_GAME_ACTION.NONE);
    }
    #endregion

    #region - 게임 누적 슬롯 카드 확인 팝업
    /// <summary>
    /// Plays the named voice clip once, without looping, at full volume.
    /// </summary>
    private static void OnShowGameResultCallback()
    {
        MBSoundManager.Instance().PlayOneVoice("nar_anger", false, null, 1f);
    }

    /// <summary>
    /// Plays the named effect sound once, without looping, at full volume.
    /// </summary>
    private static void OnShowGameResultParticleCallback()
    {
        MBSoundManager.Instance().PlayOneEffect("danger_monopoly", false, null, 1f);
    }
    #endregion

    #region 천사의 축복 관련
    /// <summary>
    /// Closes the angel-select popup with no delay.
    /// </summary>
    private static void OnAngelSelectDice1Callback()
    {
        MBPopupManager.Instance().RemoveGamePopupUi(MB_POPUP_TYPE.ANGEL_SELECT, 0f);
    }
    #endregion

    #region OnRemove_Check_Arrow
    /// <summary>
    /// Removes the check arrow from every land in the manager's list.
    /// </summary>
    private static void OnRemove_Check_Arrow_Callback()
    {
        List<MBLand> list_temp_Land = MBLandManager.Instance().GetLandList();
        for (int i = 0; i < list_temp_Land.Count; i++)
        {
            list_temp_Land[i].RemoveCheckArrow();
        }
    }
    #endregion



    #region CardThunderBurstData
    /// <summary>
    /// The constructor creates all four lists, so they are never null after construction. ListClear
    /// empties all four together, so none keeps entries from a previous use.
    /// </summary>
    public class BurstData
    {
        public List<int> idx;                                     //옥션관련 인덱스
        public List<double> transValue;                           //옥션 통행료(방해받은 통행료)
        public List<double> passValue;                            //옥션 통행료(이동했을 경우 결산 시 계산될 통행료)
        public List<double> multyPrice;                           //옥션 통행료(배수 적용 통행료)


        public BurstData()
        {
            idx = new List<int>();                                     //옥션관련 인덱스
            transValue = new List<double>();                           //옥션 통행료(방해받은 통행료)
            passValue = new List<double>();                            //옥션 통행료(이동했을 경우 결산 시 계산될 통행료)
            multyPrice = new List<double>();                           //옥션 통행료(배수 적용 통행료)
        }

        public void ListClear()
        {
            idx.Clear();                                     //옥션관련 인덱스
            transValue.Clear();                           //옥션 통행료(방해받은 통행료)
            passValue.Clear();                            //옥션 통행료(이동했을 경우 결산 시 계산될 통행료)
            multyPrice.Clear();                           //옥션 통행료(배수 적용 통행료)
        }
    }
    #endregion

    #region 미션정보 구조체
    /// <summary>
    /// Defaults of landId -1 and eOrder NULL mean no land or seat is assigned yet. cardInfo starts
    /// as a fresh object rather than null.
    /// </summary>
    public class MissionBuildInfo
    {
        public int landId;                       //토지 아이디
        public MBInfoCard cardInfo;              //건물 카드정보
        public MB_CHESSMAN eOrder;


        public MissionBuildInfo()
        {
            landId = -1;
            cardInfo = new MBInfoCard();
            eOrder = MB_CHESSMAN.NULL;          //실제 진행순서

        }

    }
    #endregion




    #region 황금열쇠 구조체
    /// <summary>
    /// This is a struct, so its setters change only the copy they are called on. Calling them on an
    /// element read from a List or on a local copy leaves the stored value unchanged.
    /// </summary>
    public struct GoldKeyStruct
    {
        public int nIdx;
        public int nLandNum;
        public GameObject goldkeyObj;

        /// <summary>
        /// Drops the object reference without destroying it. Call DestoryObj first if the object
        /// should go.
        /// </summary>
        public void SetBase()
        {
            nIdx = 0;
            nLandNum = 0;
            goldkeyObj = null;

        }


        public void SetGameObject(GameObject _obj)
        {
            goldkeyObj = _obj;
        }

        public GameObject GetGameObject()
        {
            return goldkeyObj;
        }

        public void SetLandNum(int _landNum)
        {
            nLandNum = _landNum;
        }

        public int GetLandNum()
        {
            return nLandNum;
        }

        public void DestoryObj()
        {
            UnityEngine.Object.Destroy(goldkeyObj);
        }
    }
    #endregion

    #region 미션열쇠 구조체
    /// <summary>
    /// A struct, so setters only change the copy they are called on. vPos is cached when the object
    /// is set.
    /// </summary>
    public struct MissionKeyStruct
    {
        public int nIdx;
        public int nLandNum;
        public Vector3 vPos;
        public GameObject objMissionkey;

        public void SetBase()
        {
            nIdx = 0;
            nLandNum = 0;
            objMissionkey = null;
            vPos = Vector3.zero;
        }


        /// <summary>
        /// Reads the transform immediately, so _obj must not be null.
        /// </summary>
        public void SetGameObject(GameObject _obj)
        {
            objMissionkey = _obj;
            vPos = objMissionkey.transform.localPosition;
        }

        public GameObject GetGameObject()
        {
            return objMissionkey;
        }

        public void SetLandNum(int _landNum)
        {
            nLandNum = _landNum;
        }

        public int GetLandNum()
        {
            return nLandNum;
        }

        /// <summary>
        /// Finds the icon and arrow sprites by child path and sets their names from the tile color.
        /// It does nothing when no object is held.
        /// </summary>
        public void SetChangeTexture(MB_LAND_TILE eColorId)
        {
            if (objMissionkey != null)
            {
                UISprite iconSprite = objMissionkey.transform.Find("Mission_icon/mission_icon").GetComponent<UISprite>();
                UISprite arrowSprite = objMissionkey.transform.Find("Mission_icon/mission_icon_arrow").GetComponent<UISprite>();

                string sSpriteName = MBUtil.GetMissionSpriteName(eColorId);
                string sArrowName = MBUtil.GetMissionArrowName(eColorId);

                iconSprite.spriteName = sSpriteName;
                arrowSprite.spriteName = sArrowName;
            }
        }

        /// <summary>
        /// Destroys through MBUtil, and only when an object is held.
        /// </summary>
        public void DestoryObj()
        {
            if (objMissionkey != null)
                MBUtil.DestroyObject(objMissionkey);
        }
    }
    #endregion

    #region 슈퍼키 구조체
    /// <summary>
    /// Same layout as GoldKeyStruct. It is a struct, so setters only change the copy they are
    /// called on.
    /// </summary>
    public struct SuperKeyStruct
    {
        public int nIdx;
        public int nLandNum;
        public GameObject superkeyObj;

        public void SetBase()
        {
            nIdx = 0;
            nLandNum = 0;
            superkeyObj = null;

        }


        public void SetGameObject(GameObject _obj)
        {
            superkeyObj = _obj;
        }

        public GameObject GetGameObject()
        {
            return superkeyObj;
        }

        public void SetLandNum(int _landNum)
        {
            nLandNum = _landNum;
        }

        public int GetLandNum()
        {
            return nLandNum;
        }

        public void DestoryObj()
        {
            UnityEngine.Object.Destroy(superkeyObj);
        }
    }
    #endregion

    #region 꽝 미션열쇠
    /// <summary>
    /// Same members as MissionKeyStruct, with the same value-copy rule for its setters.
    /// </summary>
    public struct SPMissionKey
    {
        public int nIdx;
        public int nLandNum;
        public Vector3 vPos;
        public GameObject objMissionkey;

        public void SetBase()
        {
            nIdx = 0;
            nLandNum = 0;
            objMissionkey = null;
            vPos = Vector3.zero;
        }


        /// <summary>
        /// Reads the transform immediately, so _obj must not be null.
        /// </summary>
        public void SetGameObject(GameObject _obj)
        {
            objMissionkey = _obj;
            vPos = objMissionkey.transform.localPosition;
        }

        public GameObject GetGameObject()
        {
            return objMissionkey;
        }

        public void SetLandNum(int _landNum)
        {
            nLandNum = _landNum;
        }

        public int GetLandNum()
        {
            return nLandNum;
        }

        /// <summary>
        /// Does nothing without an object. Otherwise it looks up the two child sprites by path and
        /// renames them from the tile color.
        /// </summary>
        public void SetChangeTexture(MB_LAND_TILE eColorId)
        {
            if (objMissionkey != null)
            {
                UISprite iconSprite = objMissionkey.transform.Find("Mission_icon/mission_icon").GetComponent<UISprite>();
                UISprite arrowSprite = objMissionkey.transform.Find("Mission_icon/mission_icon_arrow").GetComponent<UISprite>();

                string sSpriteName = MBUtil.GetMissionSpriteName(eColorId);
                string sArrowName = MBUtil.GetMissionArrowName(eColorId);

                iconSprite.spriteName = sSpriteName;
                arrowSprite.spriteName = sArrowName;
            }
        }

        public void DestoryObj()
        {
            if (objMissionkey != null)
                MBUtil.DestroyObject(objMissionkey);
        }
    }
    #endregion

    #region 천사의 축복 구조체
    public partial class Angeldata
    {
        public bool m_bAngelHelp;              //천사 지원 시 라운드 종료까지 1회 지원
        public MBChessMan m_angelPayer;        //지불자
        public MBChessMan m_angelHelper;       //지원자
        public int m_nAngelReson;              //사유
        public int m_nAngleHelpCnt;            //천사 카운트
        public float m_fAngleMultyValue;       //지원/결제
        public string m_strPayMoney;           //결제 금액
        public double m_dAngelPayMoney;        //결제 금액
        public double m_dAddMoney;             //지원 금액

        /// <summary>
        /// Leaves every field at its default, so the payer and helper start null and the counts and
        /// amounts start at zero.
        /// </summary>
        public Angeldata()
        {
        }

    }
    #endregion


}
