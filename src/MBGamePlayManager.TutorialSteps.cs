/*
 * Runs the scripted in-game tutorial. SetNextTutorialIndex moves the step index, loads that step's
 * row from MBInGameTutoData and switches on its step type. Each step starts game actions, state
 * changes and delayed callbacks through DelayFunc. Steps that set bNextTuto chain straight into
 * the next step at the end of the call. Other steps continue later, when a delayed callback,
 * UpdateTutorialAction or the Buster price-rise sequence calls SetNextTutorialIndex again.
 * AddGameTutorialAction carries out single actions such as turn start, dice roll and card info.
 * _SetMoneyInfo, SetRank, BusterModeEffect and UpdateLandPrice share money and price state between
 * the steps: m_nTotalBuildingPrice, dTotalMoney and m_tutoInfo.dicLandBuildingPrice.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public partial class MBGamePlayManager
{
    /// <summary>
    /// nSelectType 0 advances one step from currentTutoIdx. A value of 1 loads the cancel row. Any
    /// other value keeps the TutoData the caller already set and only takes its index. Chained
    /// steps re-enter this method recursively, so one call can run several steps.
    /// </summary>
    public void SetNextTutorialIndex(int nSelectType = 0)
    {
        // m_fOldValue is cleared at the start of every step, whichever way the step was selected.
        m_fOldValue = 0;
        if (nSelectType == 0)
        {
            // 평소 진행
            m_nTutoIdx = currentTutoIdx;
            m_nTutoIdx++;
            // The incremented index is written back so the next normal call continues from here:
            // currentTutoIdx 4 gives m_nTutoIdx 5, and currentTutoIdx becomes 5.
            currentTutoIdx = m_nTutoIdx;
            // If the result is 0 or less, no row is loaded and the previous TutoData stays in
            // place; index 0 returns early below anyway.
            if (m_nTutoIdx > 0)
            {
                TutoData = MBInGameTutoData.GetData(m_nTutoIdx);
                // When normal advancing lands on a TUTO_START_EFT row, it recurses once more to
                // skip it. Its case in the switch is therefore reached through the other select
                // types.
                if (TutoData.m_nTutoType == (int)TutorialStatus.TUTO_START_EFT)
                {
                    SetNextTutorialIndex();
                    return;
                }
            }
        }
        else
        {
            // Only 1 swaps in the cancel row. Any other non-zero value relies on TutoData having
            // been assigned before the call.
            if (nSelectType == 1)
            {// 권유 좀 받고 가세요 거절한거
                TutoData = MBInGameTutoData.GetCancleData();
            }
            // currentTutoIdx is not updated here, so the next normal advance resumes from the old
            // position. For example, currentTutoIdx 7 with a cancel row index of 20 runs step 20,
            // and the following call with 0 runs step 8.
            m_nTutoIdx = TutoData.m_nIdx;
        }
        Debug.Log1("================== m_nTutoIdx " + m_nTutoIdx);

        // Index 0 is the opening: it disables the dice button, ends the order-select display,
        // starts the fade-in after 1.5 seconds and resets the result-slot counter. It returns
        // before any row-driven handling runs.
        if (m_nTutoIdx == 0)
        {
            obj_GameDiceButton.Enable(false, false);
            if (null != m_objTutorialManager)
                m_objTutorialManager.SetFocusData();

            m_objGameOrderSelect.MoveEnd();

            MBGlobal.Instance().DelayFunc(1.5f, delegate ()
            {
                MBGlobal.Instance().m_MainFrame.StartFadeIn(onFadeInFinished);
            });

            m_nResultSlotType = 0;
            return;
        }else if (m_nTutoIdx == 1 && null != m_objTutorialManager)
        {
            m_objTutorialManager.ShowTitleBalloon(TutoData.m_ment);
            return;
        }
        else if (m_nTutoIdx == 3)
        {
            MBGlobal.Instance().DelayFunc(MBConst.POPUP_MY_TURN_WAIT_TIME - 0.5f, delegate ()
            {
                obj_GameDiceButton.Enable(true, false);
                obj_GameDiceButton.SetDiceGaugeOff();
            });
        }

        // m_nSelectCard 1 pauses the dice-double animation for this step; any other value resumes
        // it.
        if (TutoData.m_nSelectCard == 1)
        {
            obj_Dice.PauseDiceDoubleAni();
        }
        else
        {
            obj_Dice.ResumeDiceDoubleAni();
        }

        // An opponent's land-arrival step takes one from m_nCurTurn. The player's turn-change
        // cutscene below refreshes the remaining-turn text from this value.
        if (TutoData.m_nCharTarger == 2 && TutoData.m_nTutoType == (int)TutorialStatus.LAND_ARRIVAL)
        {
            m_nCurTurn--;
        }

        if (TutoData.m_nCharTarger == 1 && TutoData.m_nTutoType == (int)TutorialStatus.TURN_CHANGING_CUTSCENE)
        {
            if (null != m_objTutorialManager)
                SetRemainTurnText(m_nCurTurn);
        }

        // Focus is cleared before the switch, so a dialogue step's own SetFocus call below is what
        // remains visible.
        if (null != m_objTutorialManager)
            m_objTutorialManager.FocusOff();

        bDicePush = false;

        if (null != m_objTutorialManager)
            m_objTutorialManager.CheckMiniBalloon();

        Debug.Log1("========= TutoData.m_nTutoType" + TutoData.m_nTutoType);
        switch (TutoData.m_nTutoType)
        {
            // A dialogue row sets a focus only when its focus scale x is positive. The text "0" in
            // m_ment hides the explain object, and any other text shows it.
            case (int)TutorialStatus.TUTORIAL_DIALOGUE:
                {
                    if (TutoData.m_vFocusScale.x > 0)
                    {
                        if (null != m_objTutorialManager)
                            m_objTutorialManager.SetFocus(TutoData.m_vFocusPos, TutoData.m_vFocusScale);
                    }

                    string strNarration = string.Empty;
                    strNarration = TutoData.m_ment;

                    if (strNarration != "0")
                    {
                        if (null != m_objTutorialManager)
                            m_objTutorialManager.ShowExplainOjbect(true);
                    }
                    else
                    {
                        if (null != m_objTutorialManager)
                            m_objTutorialManager.ShowExplainOjbect(false);
                    }
                }
                break;
            // m_nCharTarger 1 is the player's turn. It shows the turn logo and voice, then after
            // the popup wait makes ORDER_0 current and enters DICE_START. The other branch makes
            // ORDER_1 current at once and drives its roll automatically.
            case (int)TutorialStatus.TURN_CHANGING_CUTSCENE:
                {
                    if (TutoData.m_nCharTarger == 1)
                    {
                        MBPopupManager.Instance().AddPopup_Info(MB_POPUP_INFO.MY_TURN_LOGO, 0);
                        MBSoundManager.Instance().PlayOneVoice("nar_myturn");
                        MBGlobal.Instance().DelayFunc(MBConst.POPUP_MY_TURN_WAIT_TIME - 0.5f, delegate ()
                        {
                            m_nRankArrow = true;
                            MBUtil.GetScene013Game().SetUpMyRenderTexture();
                            obj_GameDiceButton.Enable(false, false);

                            e_ChessManCurrent = MB_CHESSMAN.ORDER_0;

                            AddGameTutorialAction(MB_GAME_ACTION.TURN_START);
                            Instance().ChangeGameState(MB_GAME_STATE.DICE_START, MB_GAME_ACTION.NONE);
                        });
                    }
                    else
                    {
                        e_ChessManCurrent = MB_CHESSMAN.ORDER_1;
                        AddGameTutorialAction(MB_GAME_ACTION.TURN_START);

                        if (null != m_objTutorialManager)
                            m_objTutorialManager.ShowExplainOjbect(false);

                        float fBallonTime = 0;

                        // nFocusTutoIdx is 17 in force-buy mode and 16 otherwise, and it is
                        // compared with the current index.
                        int nFocusTutoIdx = (int)TutorialStatus.NONE;
                        if (MBGlobal.Instance().IsForceBuyTuto)
                        {
                            nFocusTutoIdx = 17;
                        }
                        else
                        {
                            nFocusTutoIdx = 16;
                        }
                        if (m_nTutoIdx == nFocusTutoIdx)
                        {
                            MBGlobal.Instance().DelayFunc(1f, delegate ()
                            {
                                GetCurrentChessMan().BalloonApear(MB_BALLON_TYPE.DICE);
                            });
                            fBallonTime = 2f;
                        }
                        else
                        {
                            MBGlobal.Instance().DelayFunc(1f, delegate ()
                            {
                                GetCurrentChessMan().BalloonApear(MB_BALLON_TYPE.DICE);
                            });
                            fBallonTime = 2f;
                        }

                        // At fBallonTime (2 seconds) the balloon that appeared at 1 second hides.
                        // DICE_ROLL then starts with the dice values stored in the current row.
                        MBGlobal.Instance().DelayFunc(fBallonTime, delegate ()
                        {
                            GetCurrentChessMan().BalloonDisApear();
                            AddGameTutorialAction(MB_GAME_ACTION.DICE_ROLL);
                        });
                    }
                }
                break;
            // Arrival starts the MOVING state unless the piece is already moving, and hides the
            // dice-double UI.
            case (int)TutorialStatus.LAND_ARRIVAL:
                {
                    AddGameTutorialAction(MB_GAME_ACTION.LAND_ARRIVAL);
                    if (obj_Dice.isActiveDiceDouble())
                    {
                        obj_Dice.HideDiceDouble();
                    }
                    if (obj_Dice.isActiveDiceControl())
                    {
                        obj_Dice.HideDiceDouble();
                    }
                }
                break;
            // The current piece takes ownership of the land it stands on, and the tile is redrawn
            // for the new owner.
            case (int)TutorialStatus.TAKE_ON_CARD_INFO:
                {
                    GetCurrentChessMan().GetCurrentLand().ChangeOwner(GetCurrentChessMan().e_Order, false, false);
                    GetCurrentChessMan().GetCurrentLand().ChangeTile(MBLandManager.Instance().GetLandTile(GetCurrentChessMan().GetCurrentLand()));

                    MBLand obj_Land = GetCurrentChessMan().GetCurrentLand();
                    double nPrice = obj_Land.GetPrice();
                    // The price is passed as a negative delta. A land priced 500 takes 500 from
                    // both cash and total, unless _SetMoneyInfo exits early.
                    _SetMoneyInfo(GetCurrentChessMan(), -nPrice);

                    // This step needs no input, so the next step runs at the end of this call.
                    bNextTuto = true;
                }
                break;
            case (int)TutorialStatus.TAKE_ON_CARD_EFT:
                {
                    // The slot data is set before either branch opens the roulette.
                    SetTutorialSlotData();

                    if (TutoData.m_nCharTarger == 1)
                    {
                        // BUILDING_ROULETTE_SELECTING does nothing while m_SelectRouletteCard is
                        // non-null, so clearing it lets the roulette open for the player.
                        m_SelectRouletteCard = null;

                        MBSoundManager.Instance().PlayCharacterVoice(GetCurrentChessMan().CharacterData.m_nId, "buyland");

                        Instance().AddGameTutorialAction(MB_GAME_ACTION.BUILDING_ROULETTE_SELECTING);

                        Instance().SetCombackCamera(1.6f);
                    }
                    else
                    {
                        MBSoundManager.Instance().PlayCharacterVoice(GetCurrentChessMan().CharacterData.m_nId, "buyland");

                        // The opponent skips the selecting action and goes straight to the
                        // roulette state.
                        Instance().ChangeGameState(MB_GAME_STATE.SHOW_ROULETTE, MB_GAME_ACTION.NONE);
                    }
                    bNextTuto = true;
                }
                break;
            case (int)TutorialStatus.TUTO_RENT_OPEN:
                {
                    float fWaitTime = 0;

                    // Every rent-open row except TUTO_RENTOPEN_01 first closes the result card and
                    // waits 1.2 seconds. The first row waits 0 seconds and chains to the next
                    // step.
                    if (TutoData.m_nIdx != (int)TutorialDialogue.TUTO_RENTOPEN_01)
                    {
                        fWaitTime = 1.2f;
                        m_objSlotResultCard.CardEnd(1.5f, 1.0f, MB_GAME_ACTION.NONE);
                    }
                    else
                    {
                        bNextTuto = true;
                    }

                    //주사위 더블 나온 슬롯이 통행료를 따로 세팅해지지 않는 문제로 아래에서 세팅한다.

                    MBGlobal.Instance().DelayFunc(fWaitTime, delegate ()
                    {
                        MBChessMan obj_ChessMan = GetCurrentChessMan();
                        MBLand obj_Land = obj_ChessMan.GetCurrentLand();
                        // The passage money is the land price plus the building total from
                        // RENT_RESULT_OPEN. A land priced 100 with 250 in cards gives 350. The
                        // value is read inside the callback, when the wait has passed.
                        obj_Land.SetPassageMoney(obj_Land.GetPrice() + m_nTotalBuildingPrice, true);
                    });
                }
                break;
            case (int)TutorialStatus.TAKE_ON_CARD_EFT_END:
                {
                    // The nested delays end the game after WIN_POPUP_TIME minus 1 second in total:
                    // first the bankrupt action, then the FINISH state one second later.
                    MBGlobal.Instance().DelayFunc(MBConst.WIN_POPUP_TIME - 2.0f, delegate ()
                    {
                        AddGameTutorialAction(MB_GAME_ACTION.BANKRUPT);
                        GetCurrentChessMan().SetAniState(MB_CHESSMAN_ANI_STATE.GOOD, true, true);
                        MBGlobal.Instance().DelayFunc(1f, delegate ()
                        {
                            Instance().ChangeGameState(MB_GAME_STATE.FINISH, MB_GAME_ACTION.NONE);

                            if (null != m_objTutorialManager)
                                m_objTutorialManager.bGameEnd = true;

                            // A practice tutorial leaves for the main menu and marks the tutorial
                            // ended. Otherwise the row sequence continues with the next step.
                            if (bPracticeTutorial)
                            {
                                Instance().ChangeGameState(MB_GAME_STATE.NULL, MB_GAME_ACTION.NONE);

                                MBTutorialManager.Instance().SetTutorialState(TutorialType.END);
                                MBSceneManager.Instance().ChangeScene(MB_SCENE._010_MAIN_MENU);
                            }
                            else
                            {
                                SetNextTutorialIndex();
                            }

                        });
                    });
                }
                break;
            case (int)TutorialStatus.SET_OLYMPIC_SLOT:
                {
                    // The three preset slot selections are loaded before the roulette starts
                    // spinning all slots.
                    Instance().SetSlotData(m_slotDataArr.m_slotSelectArr[0], m_slotDataArr.m_slotSelectArr[1], m_slotDataArr.m_slotSelectArr[2]);
                    m_objOtherBuildPop.GetComponent<MBSimpleRoulette>().TotalSlotStart();
                }
                break;
            case (int)TutorialStatus.GAME_RESULT:
                {
                    // A stored InGameTutorialEnd flag of 1, or any experience at level index 0,
                    // sends the player straight to the main menu and resets the tutorial data. The
                    // result screen appears only when neither is true.
                    if (PlayerPrefs.GetInt("InGameTutorialEnd", 0) == 1 || MBUserInfo.Instance.GetLvInfo(0).m_exp > 0)
                    {
                        Instance().ChangeGameState(MB_GAME_STATE.NULL, MB_GAME_ACTION.NONE);

                        MBTutorialManager.Instance().SetTutorialState(TutorialType.END);
                        MBSceneManager.Instance().ChangeScene(MB_SCENE._010_MAIN_MENU);

                        InitTutorialData();
                    }
                    else
                    {
                        AddGameTutorialAction(MB_GAME_ACTION.GAME_RESULT);
                    }
                }
                break;
            case (int)TutorialStatus.RENT_RESULT_OPEN:
                {
                    // m_nSlotEnd 2 stops the roulette slots before the results are read.
                    if (TutoData.m_nSlotEnd == 2 && m_objOtherBuildPop != null)
                        m_objOtherBuildPop.GetComponent<MBSimpleRoulette>().SlotStopEnd();

                    MBCard resCard1 = null;
                    // Each of the three slots with a card id above 0 adds an info card of its
                    // grade. The list grows by up to three per call and is not cleared here.
                    if (m_slotDataArr.m_slotResultCardIdArr[0] > 0)
                    {
                        resCard1 = GetCardInfoByIdx(m_slotDataArr.m_slotResultCardIdArr[0]);
                        MBInfoCard nowInfo = GetInfoCard(resCard1, m_slotDataArr.m_slotResultCardGradeArr[0]);
                        listRouletteResultCard.Add(nowInfo);
                    }

                    MBCard resCard2 = null;
                    if (m_slotDataArr.m_slotResultCardIdArr[1] > 0)
                    {
                        resCard2 = GetCardInfoByIdx(m_slotDataArr.m_slotResultCardIdArr[1]);
                        MBInfoCard nowInfo = GetInfoCard(resCard2, m_slotDataArr.m_slotResultCardGradeArr[1]);
                        listRouletteResultCard.Add(nowInfo);
                    }

                    MBCard resCard3 = null;
                    if (m_slotDataArr.m_slotResultCardIdArr[2] > 0)
                    {
                        resCard3 = GetCardInfoByIdx(m_slotDataArr.m_slotResultCardIdArr[2]);

                        MBInfoCard nowInfo = GetInfoCard(resCard3, m_slotDataArr.m_slotResultCardGradeArr[2]);
                        listRouletteResultCard.Add(nowInfo);
                    }

                    // The building total is rebuilt from the default prices of the cards found.
                    // For ids [12, 0, 7], it is the price of card 12 plus that of card 7.
                    // TUTO_RENT_OPEN reads this total later.
                    m_nTotalBuildingPrice = 0;
                    if (null != resCard1)
                        m_nTotalBuildingPrice += resCard1.m_dDefaultPrice;
                    if (null != resCard2)
                        m_nTotalBuildingPrice += resCard2.m_dDefaultPrice;
                    if (null != resCard3)
                        m_nTotalBuildingPrice += resCard3.m_dDefaultPrice;

                    ShowOtherResultCard(MB_GAME_ACTION.NONE);
                    // m_nResultSlotType counts how many result openings have run since index 0
                    // reset it.
                    m_nResultSlotType++;
                }
                break;
            case (int)TutorialStatus.CALL_GOLD_KEY:
                {
                    SetSlotDataSetting();
                    Instance().SetCombackCamera(1.6f);

                    // Only the piece with order 0 plays the GOOD animation here.
                    if (GetCurrentChessMan().e_Order == 0)
                        GetCurrentChessMan().SetAniState(MB_CHESSMAN_ANI_STATE.GOOD, false, true);

                    // Outside force-buy mode the buy-land popup opens with the land's buy price
                    // passed twice. The step chains onward either way.
                    if (!MBGlobal.Instance().IsForceBuyTuto)
                    {
                        MBLandData landData = MBLandManager.Instance().GetLandDataByID(GetCurrentChessMan().GetCurrentLand().n_Id);
                        MBPopupManager.Instance().AddPopup_Buy_Land(GetCurrentChessMan(), GetCurrentChessMan().GetCurrentLand(), landData.d_PriceBuy, landData.d_PriceBuy, 0, 0);
                    }

                    bNextTuto = true;
                }
                break;
            case (int)TutorialStatus.TUTO_START_EFT:
                {
                    MBChessMan obj_ChessMan = GetCurrentChessMan();
                    // This step marks the piece's user info for tutorial placement and makes the
                    // piece visible.
                    obj_ChessMan.obj_UserInfo.m_bSetTutoPosition = true;
                    obj_ChessMan.gameObject.SetActive(true);
                }
                break;
            case (int)TutorialStatus.SELECT_FORCED_BUILDING_PART:
                {
                    // In force-buy mode this step chains on at once. Otherwise it waits for
                    // another caller to advance.
                    if (MBGlobal.Instance().IsForceBuyTuto)
                    {
                        bNextTuto = true;
                    }
                }
                break;
            case (int)TutorialStatus.END_TUTO:
                break;
        }



        // This runs after the switch, so only dialogue rows keep the explain object that their
        // case chose.
        if (TutoData.m_nTutoType != (int)TutorialStatus.TUTORIAL_DIALOGUE)
        {
            if (null != m_objTutorialManager)
                m_objTutorialManager.ShowExplainOjbect(false);
        }

        Debug.Log1("bNextTuto" + bNextTuto);
        if (bNextTuto)
        {
            // The flag is cleared before recursing, so the next step starts with it false. Each
            // chained step adds one level of recursion.
            bNextTuto = false;
            SetNextTutorialIndex();
        }
    }

    /// <summary>
    /// Adds nPrice to both cash and total, plays the money effect and animation, then reranks. With
    /// cash 1000, total 3000 and nPrice -200, the piece ends at 800 and 2800 and plays the cash
    /// animation.
    /// </summary>
    void _SetMoneyInfo(MBChessMan chessman, double nPrice, bool setAll = true)
    {
        MBChessMan chessMan = chessman;

        bool isOnlyTotal = false;
        double cash = 0;
        double curCash = chessMan.GetMoneyCash();
        double curTotal = chessMan.GetMoneyTotal();
        double newCash = curCash + nPrice;
        double newTotal = curTotal + nPrice;

        // Both new values add the same nPrice. A nonzero delta normally takes this branch; with
        // nPrice 0 both comparisons fail and the method returns with nothing changed.
        if (newCash != curCash)
        {
            cash = (double)(newCash - curCash);
        }
        else
        {
            isOnlyTotal = true;
            if (newTotal != curTotal)
            {
                cash = (double)(newTotal - curTotal);
            }
            else
            {
                return;
            }
        }

        // A piece with a nonzero m_dBonusSalary gets no money update here unless the action state
        // is TRAVEL_SELECT.
        if (cash == 0 || chessMan.m_dBonusSalary != 0)
        {
            if (Instance().GetActionState() != MB_ACTION_STATE.TRAVEL_SELECT)
            {
                return;
            }
        }

        if (null != chessMan)
        {
            double effectValue = 0d;
            // The gold effect shows the change in total, which here equals nPrice.
            effectValue = (newTotal - curTotal);
            chessMan.obj_UserInfo.SetGoldEffect(effectValue);
        }

        // SetMoneyData takes the total first and the cash second.
        chessMan.SetMoneyData(newTotal, newCash);

        // A cash change plays the cash animation; a change in total alone plays the total
        // animation.
        if (newCash != curCash)
        {
            chessMan.CashMoneyAni(true, true);
        }
        else
        {
            chessMan.TotalMoneyAni(true);
        }

        SetRank();
    }

    /// <summary>
    /// Acts only in MOVE_FINISHED. On an opponent step, the piece that just moved pays rent to the
    /// land's first listed chess man. The tutorial then advances, whoever the step targets.
    /// </summary>
    public void UpdateTutorialAction()
    {
        if (e_GameState == MB_GAME_STATE.MOVE_FINISHED)
        {
            if (TutoData.m_nCharTarger == 2)
            {
                MBChessMan paymentMan = GetCurrentChessMan();
                MBLand land = paymentMan.GetCurrentLand();
                // The popup shows the full rent, even when the amount paid below is smaller.
                paymentMan.RentCostPopup(land.GetLandUIPassagePrice(), null);

                // Rent is capped at the payer's cash: with 300 cash and 500 rent, 300 moves
                // between the pieces.
                double nPrice = paymentMan.GetMoneyCash() < land.GetLandUIPassagePrice() ? paymentMan.GetMoneyCash() : land.GetLandUIPassagePrice();

                // The transfer is also applied on each side through _SetMoneyInfo, so both pieces
                // run the effect, animation and rerank.
                paymentMan.PayPassageMoneyTo(land.e_Owner, nPrice, false);
                _SetMoneyInfo(paymentMan, -nPrice, false);
                _SetMoneyInfo(land.GetLandChessman()[0], nPrice, false);

                MBChessMan land_onwer = MBChessManManager.Instance().GetChessManByOrder(MB_CHESSMAN.ORDER_0);
                // The ORDER_0 piece plays the provoke animation whoever owns the land, and the
                // paying piece plays the bad one.
                land_onwer.SetAniState(MB_CHESSMAN_ANI_STATE.PROVOKE, false, true);
                GetCurrentChessMan().SetAniState(MB_CHESSMAN_ANI_STATE.BAD, false, true);
            }
            SetNextTutorialIndex();
        }
    }

    /// <summary>
    /// Comparing b to a sorts in descending order, so 500 comes before 300.
    /// </summary>
    int MoneySort(double a, double b)
    {
        return b.CompareTo(a);
    }

    /// <summary>
    /// Ranks pieces by total money, starting at 1; pieces with the same total take the next ranks in
    /// turn.
    /// </summary>
    void SetRank()
    {
        // userData maps each present piece to its total, and the list holds the same totals for
        // sorting. Orders with no piece are skipped.
        Dictionary<MB_CHESSMAN, double> userData = new Dictionary<MB_CHESSMAN, double>();

        List<double> a = new List<double>();
        for (int i = 0; i < (int)Instance().n_ChessManNumber; i++)
        {
            MBChessMan chessMan = MBChessManManager.Instance().GetChessManByOrder((MB_CHESSMAN)i);
            if (chessMan != null)
            {
                userData.Add(chessMan.e_Order, chessMan.GetMoneyTotal());
                a.Add(chessMan.GetMoneyTotal());
            }

        }

        //내림차순
        a.Sort(MoneySort);

        int rank = 1;
        // For each sorted total, the first remaining piece with that exact total takes the next
        // rank and is removed. Totals 300, 500 and 300 give rank 1 to the 500 piece, then ranks 2
        // and 3 to the two 300 pieces in dictionary enumeration order.
        for (int i = 0; i < a.Count; i++)
        {
            foreach (KeyValuePair<MB_CHESSMAN, double> data in userData)
            {
                if (data.Value == a[i])
                {
                    MBChessMan chessMan = MBChessManManager.Instance().GetChessManByOrder(data.Key);
                    chessMan.obj_UserInfo.SetRank(rank);
                    chessMan.SetRank(rank++);
                    userData.Remove(data.Key);
                    // The break right after Remove ends the enumeration, so the changed dictionary
                    // is never enumerated further in this pass.
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Runs one tutorial game action. Several actions read the current piece and its land, so
    /// e_ChessManCurrent must be set before they are called.
    /// </summary>
    public void AddGameTutorialAction(MB_GAME_ACTION emAction)
    {
        MBChessMan chessMan = null;
        MBLand land = null;
        switch (emAction)
        {
            case MB_GAME_ACTION.TURN_START:
                {
                    for (int i = 0; i < (int)n_ChessManNumber; i++)
                    {
                        MBChessMan chessManCount = MBChessManManager.Instance().GetChessManByOrder((MB_CHESSMAN)i);
                        if (chessManCount != null)
                        {
                            chessManCount.obj_UserInfo.SetCurrent(chessManCount.e_Order == e_ChessManCurrent);
                        }
                    }
                    // The camera comeback is skipped while the game is already in COMEBACK_CAMERA.
                    // The UnityEngine.Object cast makes the null test use Unity's equality, which
                    // also treats destroyed objects as null.
                    if (e_GameState != MB_GAME_STATE.COMEBACK_CAMERA)
                    {
                        if ((UnityEngine.Object)GetCurrentChessMan() != (UnityEngine.Object)null)
                            GetCurrentChessMan().TutoComBackCamera();
                    }

                    // Every piece is switched off first, and only the current piece is switched
                    // back on in the loop below.
                    MBChessManManager.Instance().SetChessManActiveAllOff(false);

                    for (int i = 0; i < (int)n_ChessManNumber; i++)
                    {
                        MBChessMan chessManCount = MBChessManManager.Instance().GetChessManByOrder((MB_CHESSMAN)i);
                        if (chessManCount != null)
                        {
                            chessManCount.obj_UserInfo.SetCurrent(chessManCount.e_Order == e_ChessManCurrent);
                            if (chessManCount.e_Order == e_ChessManCurrent)
                            {
                                MBChessManManager.Instance().SetChessManActive(chessManCount, true);
                            }
                        }
                    }
                }
                break;
            case MB_GAME_ACTION.GOLD_KEY_LAND_UPDATE:
                {
                    // The cabin land is used when the tutorial index is TUTO_CONSTRUCTION_EFT; any
                    // other index uses the olympic land.
                    if (m_tutoInfo.nTutorialIndex == (int)GameInfoType.TUTO_CONSTRUCTION_EFT)
                    {
                        land = MBLandManager.Instance().GetLandById((int)SimRouletteData.TUTO_CABIN_ID);
                    }
                    else
                    {
                        land = MBLandManager.Instance().GetLandById((int)SimRouletteData.TUTO_OLYPIC_ID);
                    }

                    if (land != null)
                    {
                        LoadGoldKeyObject(land, true);
                        MBSoundManager.Instance().PlayOneVoice("nar_goldkey");
                    }
                }
                break;
            case MB_GAME_ACTION.DICE_ROLL:
                {
                    ChangeGameState(MB_GAME_STATE.DICE_ROLL);
                    chessMan = GetCurrentChessMan();
                    // The row is reloaded for the current index, and its dice values are fixed. An
                    // m_vDiceNum of (3, 4) gives dice 3 and 4 and a move count of 7; the float
                    // parts are truncated by the int cast.
                    TutoData = MBInGameTutoData.GetData(m_nTutoIdx);

                    n_Dice[0] = (int)TutoData.m_vDiceNum.x;
                    n_Dice[1] = (int)TutoData.m_vDiceNum.y;

                    chessMan.m_nMoveCount = n_Dice[0] + n_Dice[1];
                    chessMan.SetDiceNumber(n_Dice[0], n_Dice[1]);

                    m_CurrentDice3D = chessMan.Get3DDice();
                    if (m_CurrentDice3D != null)
                    {
                        m_CurrentDice3D.ShowDice(GetDice(0), GetDice(1));
                    }
                }
                break;
            case MB_GAME_ACTION.LAND_ARRIVAL:
                {
                    if (e_GameState != MB_GAME_STATE.MOVING)
                    {
                        ChangeGameState(MB_GAME_STATE.MOVING, MB_GAME_ACTION.LAND_ARRIVAL);
                    }
                }
                break;
            case MB_GAME_ACTION.OPEN_CARD_INFO:
                {
                    // While the card result or roulette card is already showing, a repeated call
                    // does nothing, so the card is not counted twice.
                    if (e_GameState == MB_GAME_STATE.CARD_RESULT || e_GameState == MB_GAME_STATE.SHOW_ROULETTE_CARD)
                        break;

                    chessMan = GetCurrentChessMan();
                    land = chessMan.GetCurrentLand();
                    MBInfoCard card = new MBInfoCard();

                    // The player's card comes from m_SelectRouletteCard, which must be set at this
                    // point; the opponent uses otherCard. A bonus chance card also turns on
                    // m_bBuildingParts.
                    if (GetCurrentChessMan().e_Order == 0)
                    {
                        if (m_SelectRouletteCard.InfoCard.m_blnChanceCard == MBUtil.GetCardInfoBonusNum())
                        {
                            Instance().m_bBuildingParts = true;
                        }

                        card.SetData(m_SelectRouletteCard.InfoCard);
                    }
                    else
                    {
                        card.SetData(otherCard);
                    }

                    // Ownership passes to this piece if the land is unowned or belongs to another
                    // team; the buy voice plays only for unowned land.
                    if (land.e_Owner == MB_CHESSMAN.NULL || !MBUtil.IsSameTeam(chessMan.e_Order, land.e_Owner))
                    {
                        if (land.e_Owner == MB_CHESSMAN.NULL)
                        {
                            MBSoundManager.Instance().PlayCharacterVoice(chessMan.CharacterData.m_nId, "buyland");
                        }
                        land.ChangeOwner(chessMan.e_Order, false, false);
                    }

                    land.f_objNameTimer = 0.0001f;
                    chessMan.ChangeState(MB_CHESSMAN_STATE.READY, MB_GAME_ACTION.OPEN_CARD_INFO);

                    m_objCardUi.SetCard(land.n_Id, chessMan.e_Order, card, false, 0, 0d);

                    // Card base prices add up per land id. BusterModeEffect and UpdateLandPrice
                    // read this entry with the indexer, which throws KeyNotFoundException for a
                    // land that never got a card.
                    if (m_tutoInfo.dicLandBuildingPrice.ContainsKey(land.n_Id))
                    {
                        m_tutoInfo.dicLandBuildingPrice[land.n_Id] += card.m_basePrice;
                    }
                    else
                    {
                        m_tutoInfo.dicLandBuildingPrice.Add(land.n_Id, card.m_basePrice);
                    }

                    if (GetCurrentChessMan().e_Order == 0)
                    {
                        ChangeGameState(MB_GAME_STATE.SHOW_ROULETTE_CARD, MB_GAME_ACTION.OPEN_CARD_INFO);
                    }
                    else
                    {
                        ChangeGameState(MB_GAME_STATE.SHOW_ROULETTE_CARD, MB_GAME_ACTION.OPEN_CARD_INFO);
                    }

                    // Display values only: cash 1000, land price 200, roulette cost 50, card base
                    // 300 and total 2000 show as 750 cash and 2250 total. This path does not call
                    // SetMoneyData.
                    double nNowCash = chessMan.GetMoneyCash() - land.GetPrice() - m_dTutoRoulleteCost;
                    double nTotalCash = chessMan.GetMoneyTotal() + card.m_basePrice - m_dTutoRoulleteCost;


                    MBButtonManager.Instance().GetButton(MB_BUTTON_TYPE.GAME_DICE_ROLL).SetMoney(chessMan.e_Order, nNowCash, nTotalCash, false);
                    SetRank();
                }
                break;
            case MB_GAME_ACTION.BUILDING_ROULETTE_SELECTING:
                {
                    chessMan = GetCurrentChessMan();

                    // Only the player's piece opens the roulette here. An already selected card
                    // means the choice is done, and nothing happens.
                    if (chessMan.e_UserType == MB_CHESSMAN_USERTYPE.MY)
                    {
                        if (m_SelectRouletteCard != null)
                        {
                            break;
                        }
                        //룰렛 추가
                        MBSoundManager.Instance().PlayCharacterVoice(chessMan.CharacterData.m_nId, "buyland");

                        ChangeGameState(MB_GAME_STATE.SHOW_ROULETTE, MB_GAME_ACTION.NONE);
                    }
                }
                break;
            case MB_GAME_ACTION.LAND_INFO_UPDATE:
                {
                    chessMan = GetCurrentChessMan();
                    land = chessMan.GetCurrentLand();
                    UpdateLandPrice(land);
                }
                break;
            case MB_GAME_ACTION.GAME_RESULT:
                {
                    m_SceneGame.m_buttonExit.gameObject.SetActive(false);

                    m_SceneGame.HideAutoOffButton(true);         //게임 승리 혹은 패배 시 ui 비활성

                    Hide3DDice();

                    obj_GameDiceButton.Enable(false, false);
                    obj_Dice.PlayDiceUIAni(false);                          //주사위 등장 UI 숨김
                    if (obj_GameDiceFever != null)
                        obj_GameDiceFever.gameObject.SetActive(false);



                    // The end data passed for both pieces is fixed, so the result screen is the
                    // same in every run.
                    MBChessMan tutoChessMan = MBChessManManager.Instance().GetChessManByOrder(MB_CHESSMAN.ORDER_0);  //튜토에서는 무조건 1등
                    tutoChessMan.SetMyRank(MB_CHESSMAN.ORDER_0);
                    tutoChessMan.SetEndData(3, 3, 140, 0, 0, 0, 0 , false , false , false , false , false , 0, 0 , 0 , 0 , 0 , 0 , 0 , 0 , 0 );

                    tutoChessMan = MBChessManManager.Instance().GetChessManByOrder(MB_CHESSMAN.ORDER_1);
                    tutoChessMan.SetMyRank(MB_CHESSMAN.ORDER_1);
                    tutoChessMan.SetEndData(3, 4, 160, 0, 0, 0 , 0 , true , false , false , false , false , 0 , 0 , 0 , 0 , 0 , 0 , 0 , 0 , 0 );

                    Instance().m_SceneGame.SetAutoStateButton(false);
                    Instance().m_SceneGame.HideAutoOffButton(true);
                    // The result popup is loaded under the game UI popup root, initialised, then
                    // centred at the origin of its parent.
                    m_SceneGame.m_resultPop = MBUtil.LoadPrefabOrigTransform(MBResConst.UI_POPUP_PATH + "Popup_Result_new", m_SceneGame.m_objGameUIPopup, true, 1);
                    m_SceneGame.m_scriptResult = m_SceneGame.m_resultPop.GetComponent<MBResultPopup>();
                    m_SceneGame.m_scriptResult.StartInit();
                    m_SceneGame.m_resultPop.transform.localPosition = Vector3.zero;
                }
                break;
            case MB_GAME_ACTION.BANKRUPT:
                // The current piece goes bankrupt, and every other piece in the list plays the
                // provoke animation.
                chessMan = GetCurrentChessMan();
                chessMan.RemoveSellPanel();

                List<MBChessMan> temp = MBChessManManager.Instance().GetChessManList();
                foreach (MBChessMan _man in temp)
                {
                    if (_man == chessMan)
                        continue;

                    _man.SetAniState(MB_CHESSMAN_ANI_STATE.PROVOKE, true, true);
                }
                MBSoundManager.Instance().PlayOneVoice("nar_bankrupt", true, chessMan, 0.7f);
                chessMan.Bankrupt(chessMan.GetMoneyTotal());
                // The dice-roll button gets a fixed cash and total for this piece, instead of
                // values read from its money.
                MBButtonManager.Instance().GetButton(MB_BUTTON_TYPE.GAME_DICE_ROLL).SetMoney(chessMan.e_Order, 0, -1280000, false);

                // The running game action, if any, is told that the bankrupt action has finished.
                if (null != m_CurAction)
                    m_CurAction.ActionFinished(MB_GAME_ACTION.BANKRUPT);

                break;
            case MB_GAME_ACTION.LAND_ARRIVAL_OLYMPIC_SELECT:
                chessMan = GetCurrentChessMan();
                chessMan.ChangeState(MB_CHESSMAN_STATE.READY);

                List<MBLand> land_list = MBLandManager.Instance().GetLandList();
                int olympicIndex = 0;
                for (int i = 0; i < land_list.Count; i++)
                {
                    if (land_list[i].n_Id == (int)LAND_SPECIAL_ID.OLYMPIC)
                    {
                        olympicIndex = i;
                        break;
                    }
                }

                MBSoundManager.Instance().PlayOneShot("pricerocket");

                // The olympic arrival ends in the price-rise sequence for the lands of the current
                // piece.
                BusterModeStart();
                break;
        }


    }


    /// <summary>
    /// The total shown is the piece's cash plus dTotalMoney from the latest price rise. Cash 500
    /// with dTotalMoney 900 shows 500 and 1400, then the ranks are refreshed.
    /// </summary>
    void SetUserMoney(MB_CHESSMAN eChessMan)
    {
        MBChessMan obj_chessMan = MBChessManManager.Instance().GetChessManByOrder(eChessMan);
        double nNowCash = obj_chessMan.GetMoneyCash();
        double nTotalCash = obj_chessMan.GetMoneyCash() + dTotalMoney;
        MBButtonManager.Instance().GetButton(MB_BUTTON_TYPE.GAME_DICE_ROLL).SetMoney(eChessMan, nNowCash, nTotalCash, false);
        SetRank();
    }

    /// <summary>
    /// Raises one land's rent for the price rise. With price 100, building total 200 and original
    /// multiple 1, the value is 300, multiValue 2 and the displayed multiple 3, and dTotalMoney
    /// grows by 900.
    /// </summary>
    void BusterModeEffect(MBLand _obj_Land)
    {
        MBLand obj_Land = _obj_Land;
        double nLandPrice = obj_Land.GetPrice() + m_tutoInfo.dicLandBuildingPrice[obj_Land.n_Id];

        // The olympic multiplier is set to 1 rather than added to, so repeated price rises give
        // the same multiple.
        obj_Land.m_nOlympicMultiplyValue = 1;
        double multiValue = obj_Land.m_nOriginalMultipleValue + obj_Land.m_nOlympicMultiplyValue;
        double passgePrice = nLandPrice;
        // The visual effect starts 1.3 seconds later, while the prices below change at once.
        MBGlobal.Instance().DelayFunc(1.3f, delegate ()
        {
            obj_Land.BusterEffect();
        });

        obj_Land.SetPassageMoney(passgePrice, true);
        obj_Land.SetTotalMultiplePrice(multiValue + 1, false);
        dTotalMoney += nLandPrice * (multiValue + 1);

        obj_Land.SetBuildingTotalMoney(m_tutoInfo.dicLandBuildingPrice[obj_Land.n_Id]);
    }

    void BusterModeStart()
    {
        // dTotalMoney is reset so SetUserMoney shows only this price rise.
        MB_CHESSMAN eChessman = GetCurrentChessMan().e_Order;

        dTotalMoney = 0;

        BusterLandUpdateTutorial(true, eChessman);
    }

    /// <summary>
    /// Runs in two phases. With bBust true, it applies the effects and schedules a call 2 seconds
    /// later with default arguments. That second call restores the board, ends the price-rise state
    /// and advances the tutorial.
    /// </summary>
    void BusterLandUpdateTutorial(bool bBust = false, MB_CHESSMAN eChassMan = MB_CHESSMAN.NULL)
    {
        if (bBust)
        {
            Instance().SetCombackCamera(1.6f);
            MBLandManager.Instance().ClearBrightLand();

            // With a piece given, only that piece's lands get the price-rise effect, and the game
            // state changes. With NULL, every owned land is only highlighted.
            if (eChassMan != MB_CHESSMAN.NULL)
            {
                for (int i = 0; i < MBLandManager.Instance().l_Land.Count; i++)
                {
                    if (MBLandManager.Instance().l_Land[i].e_Owner == eChassMan)
                    {
                        MBLandManager.Instance().l_Land[i].bBustRent = false;
                        MBLandManager.Instance().AddBirghtLand(MBLandManager.Instance().l_Land[i].n_LandDataIdx);
                        BusterModeEffect(MBLandManager.Instance().l_Land[i]);
                    }
                }

                Instance().ChangeGameState(MB_GAME_STATE.PRICE_RISE_EFFECT);
            }
            else
            {

                for (int i = 0; i < MBLandManager.Instance().l_Land.Count; i++)
                {
                    if (MBLandManager.Instance().l_Land[i].e_Owner != MB_CHESSMAN.NULL)
                    {
                        MBLandManager.Instance().l_Land[i].bBustRent = false;
                        MBLandManager.Instance().AddBirghtLand(MBLandManager.Instance().l_Land[i].n_LandDataIdx);
                    }
                }
            }

            // eChassMan is captured for the delayed call. The next tutorial step begins inside
            // BusterLandUpdateTutorial, before SetUserMoney shows the new money.
            MBGlobal.Instance().DelayFunc(2.0f, delegate ()
            {
                BusterLandUpdateTutorial();
                SetUserMoney(eChassMan);
            });
        }
        else
        {
            MBLandManager.Instance().ChangeBlockToNormal();
            Instance().ChangeGameState(MB_GAME_STATE.PRICE_RISE_EFFECT_FINISHED);
            SetNextTutorialIndex();
        }
    }


    /// <summary>
    /// Uses the same value formula as BusterModeEffect but leaves the olympic multiplier and
    /// dTotalMoney unchanged. Price 100, building 200, original 1 and olympic 1 give a passage of
    /// 300 and a multiple of 3.
    /// </summary>
    void UpdateLandPrice(MBLand obj_Land)
    {
        double nLandPrice = obj_Land.GetPrice() + m_tutoInfo.dicLandBuildingPrice[obj_Land.n_Id];
        double multiValue = obj_Land.m_nOriginalMultipleValue + obj_Land.m_nOlympicMultiplyValue;
        double passgePrice = nLandPrice;
        obj_Land.SetTotalMultiplePrice(multiValue + 1, false);
        obj_Land.SetPassageMoney(passgePrice, true);
        obj_Land.SetBuildingTotalMoney(m_tutoInfo.dicLandBuildingPrice[obj_Land.n_Id]);
    }

}
