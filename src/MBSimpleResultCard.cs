/*
 * Shows the result of a roulette round as cards. It lays out up to three cards taken from a pool,
 * flips any chance cards, fans out copies for cards whose count is above one, plays card effects,
 * shrinks the cards away, pays the money and builds on the current land. Control passes through a
 * chain of timed callbacks: SetCardFrame → (SetFlipChanceCardStart → SetFlipChanceCardEnd) or
 * CardCloneCopy → CloneMake → CardDisappearEnd → CardEnd → SetMoneyEffectBalloon, CardDestory and
 * MakeBuilding. The steps share their state through fields: the slot list, the buff flag, the
 * landmark flag and grade, and the three holder objects. Each round expects init, then
 * SetCardData, then SetCardFrame.
 */
using System.Collections.Generic;
using UnityEngine;

public class MBSimpleRouletteData
{
    public MBCard m_cardInfo;
    public int m_nLineNum;
    public int m_nCardType;
    public int m_nValue;
    public bool m_bSelect;
    public bool m_bBuff;
    public bool m_bHaveLandmark;
    public bool m_bLandMark;
    public bool m_bBuildingCard;
    public bool m_bGoldKeyLand;
}

/// <summary>
/// Pairs one card object taken from the roulette pool with its card info and its "InfoFrame" child.
/// SetCardFrame adds one of these per card, and the later steps read them for rotation, draw depth,
/// sort order and returning the card to the pool.
/// </summary>
public class MBResultSlotData
{
    public GameObject m_objCard;
    public MBInfoCard m_cardInfo;
    public GameObject m_objInfoFrame;
}

public class MBSimpleResultCard
{
    /// <summary>
    /// Holds one entry per card of m_listCardInfo, in the same order, added by SetCardFrame. The
    /// flip, clone and disappear steps all loop over this list, so it must be filled before any of
    /// them run.
    /// </summary>
    public List<MBResultSlotData> m_slotCardData; // 굴러가는 오브젝트 데이터
    /// <summary>
    /// SetCardData only appends to this list and only init empties it, so calling SetCardData twice
    /// without init doubles the cards.
    /// </summary>
    public List<MBInfoCard> m_listCardInfo; // 서버에서 받아온 룰렛 카드 값을 가지고 있는 주머니
    public GameObject m_objBg;
    /// <summary>
    /// Holds the three holders built by SetParentObj. Card i of a round sits under holder i, which
    /// SetCardFrame slides sideways to its layout slot and CardEnd scales down to zero.
    /// </summary>
    public GameObject[] m_cloneParentArr;

    /// <summary>
    /// Set from SetCardFrame's argument. SetMoneyEffectBalloon pays it out only when it is above
    /// zero, and scales it by 10000 first.
    /// </summary>
    public int m_nTotalMoney; // 룰렛 카드 전체 금액의 꽂고 있는 값
    /// <summary>
    /// True when the round holds a chance card; CardDisappearEnd then plays the extra chance-card
    /// sound.
    /// </summary>
    public bool m_bSelectBonus;


    public MBSimpleResultCard()
    {
        m_listCardInfo = new List<MBInfoCard>();
        m_slotCardData = new List<MBResultSlotData>();

        // Building the holders here needs the game scene's card object to exist already, because
        // SetParentObj parents the holders under it.
        SetParentObj();
    }

    public void init()
    {
        // Resets the per-round state before SetCardData. The holders are kept and only their
        // position and scale are restored, because SetCardFrame moved them sideways and CardEnd
        // scaled them to zero.
        m_listCardInfo.Clear();
        m_slotCardData.Clear();
        m_bSelectBonus = false;
        m_cardBuff = false;
        // Only the first holder is checked. When it is missing, a new set of three holders is
        // built.
        if (m_cloneParentArr != null && m_cloneParentArr.Length > 0 && m_cloneParentArr[0] != null)
        {
            for (int i = 0; i < m_cloneParentArr.Length; i++)
            {
                m_cloneParentArr[i].transform.localPosition = Vector3.zero;
                m_cloneParentArr[i].transform.localScale = Vector3.one;
            }
        }
        else
            SetParentObj();
    }
    public void SetParentObj()
    {
        // Creates three empty holders on the UI layer, under the scene's card object, each at the
        // local origin with unit scale. Three matches the largest number of card positions that
        // SetCardFrame lays out.
        m_cloneParentArr = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            m_cloneParentArr[i] = new GameObject();
            m_cloneParentArr[i].name = string.Format("cloneParent {0}", i);
            m_cloneParentArr[i].transform.parent = MBGamePlayManager.Instance().m_SceneGame.m_objGameCard.transform;
            m_cloneParentArr[i].transform.localPosition = Vector3.zero;
            m_cloneParentArr[i].transform.localScale = Vector3.one;

            MBUtil.SetLayerIncludeChild(m_cloneParentArr[i], (int)MB_LAYER_TYPE.UI);
        }
    }

    public void SetCardData(List<MBInfoCard> l_cardInfo)
    {
        // Adds the cards in the order given, and SetCardFrame lays them out in that order.
        for (int i = 0; i < l_cardInfo.Count; i++)
            m_listCardInfo.Add(l_cardInfo[i]);
    }

    //infoCard의 정보가 있는경우에 보이는 카드
    public bool ViewObjCard(MBInfoCard _infoCard)
    {
        bool mbflag = true;

        // Both paths leave the flag true, so every card counts as visible. Each card then gets a
        // layout slot and may load its effect in CardDisappearEnd.
        if (_infoCard.m_blnChanceCard == 0 || _infoCard.m_blnChanceCard == 1)
        {
            mbflag = true;
        }
        return mbflag;
    }


    //뒷뱐침이 생기는 경우
    private void CloneMake(int[] nMultyCount, MB_GAME_ACTION startType = MB_GAME_ACTION.NONE)
    {
        // Sets the draw depth of each original card's InfoFrame. Clone i gets 59 - i, so the
        // original stays on top of its fan and each later clone sits further back.
        int nCardMaxDepth = 60;
        float nCardPos = 0;
        float fGapValue = 0;
        int nHalfMuti = 0;

        // The fan layout comes only from the first card's count and is reused for every holder.
        // The original turns to nCardPos degrees and clone i to nCardPos - gap*(i+1). For a count
        // of 3: the original sits at 4 and the clones at 0 and -4. For 6: the gap is 2 and
        // nCardPos is 3*2 = 6, so the original sits at 6 and the five clones at 4, 2, 0, -2 and
        // -4.
        switch (nMultyCount[0])
        {
            // For a count of 2, the original sits at 3 and the single clone at 3 - 6 = -3, so the
            // fan is split evenly around upright.
            case 2:
                nCardPos = 3;
                fGapValue = 6;
                break;
            case 3:
                nCardPos = 4;
                fGapValue = 4;
                break;

            case 4:
                nCardPos = 4;
                fGapValue = 4;
                break;
            case 5:
                nCardPos = 4;
                fGapValue = 2;
                break;
            case 6:
                fGapValue = 2;
                nHalfMuti = nMultyCount[0] / 2;
                nCardPos = nHalfMuti * fGapValue;
                break;
            case 9:
                fGapValue = 2;
                nHalfMuti = nMultyCount[0] / 2;
                nCardPos = nHalfMuti * fGapValue;
                break;
            case 10:
                fGapValue = 2;
                nHalfMuti = nMultyCount[0] / 2;
                nCardPos = nHalfMuti * fGapValue;
                break;
            case 15:
                fGapValue = 2;
                nHalfMuti = nMultyCount[0] / 2;
                nCardPos = nHalfMuti * fGapValue;
                break;
            case 25:
                fGapValue = 2;
                nHalfMuti = nMultyCount[0] / 2;
                nCardPos = nHalfMuti * fGapValue;
                break;
            // Counts that are not listed fall back to the 4/4 spacing used for counts 3 and 4.
            default:
                nCardPos = 4;
                fGapValue = 4;
                break;
        }


        GameObject objCard;
        GameObject[] objCloneCard;
        for (int j = 0; j < nMultyCount.Length; j++)
        {
            // Copies the DefaultObj built by SetCardFrame, including its card child. Each copy
            // therefore pivots 700 units below the card, just like the original.
            objCard = m_cloneParentArr[j].transform.Find("DefaultObj").gameObject;
            objCloneCard = new GameObject[nMultyCount[j]];
            // Makes the count minus one copies, because the original card is itself one member of
            // the fan.
            for (int i = 0; i < nMultyCount[j] - 1; i++)
            {
                objCloneCard[i] = GameObject.Instantiate(objCard) as GameObject;
                objCloneCard[i].transform.parent = m_cloneParentArr[j].transform;
                objCloneCard[i].name = string.Format("cloneCard{0}", i);

                // GetChild(0) is the copied card. The depth of its InfoFrame panel sets the
                // stacking order inside the fan.
                objCloneCard[i].transform.GetChild(0).Find("InfoFrame").GetComponent<UIPanel>().depth = nCardMaxDepth - i - 1;

                // The copies start on the original pivot and spread out only through the rotation
                // tween.
                objCloneCard[i].transform.localPosition = objCard.transform.localPosition;
                objCloneCard[i].transform.localScale = objCard.transform.localScale;


                objCloneCard[i].SetActive(true);

                iTween.RotateTo(objCloneCard[i], iTween.Hash("rotation", new Vector3(0, 0, nCardPos - fGapValue * i - fGapValue), "islocal", true, "easetype", iTween.EaseType.easeInCubic, "time", 0.1f));
            }
        } //for 문

        for (int i = 0; i < m_slotCardData.Count; i++)
        {
            // Rotates the DefaultObj that parents each original card, so the card swings around
            // the pivot 700 units below it.
            GameObject objParent = m_slotCardData[i].m_objCard.transform.parent.gameObject;

            m_slotCardData[i].m_objInfoFrame.GetComponent<UIPanel>().depth = nCardMaxDepth;

            iTween.RotateTo(objParent, iTween.Hash("rotation", new Vector3(0, 0, nCardPos), "islocal", true, "easetype", iTween.EaseType.easeInCubic, "time", 0.1f));

        }

        //카드 작동이 끝난후 다시 이동해서 사라진다.
        MBGlobal.Instance().DelayFunc(0.1f, () =>
        {
            // Runs 0.1 s after the tweens start, which equals their 0.1 s duration, so the fan has
            // finished turning before the effects load.
            CardDisappearEnd(startType);
        });
    }

    public void CardCloneCopy(MB_GAME_ACTION startType = MB_GAME_ACTION.NONE)
    {
        // Takes each slot's multiply count in slot order, so that CloneMake can size the fan of
        // each holder.
        int[] nMultyCount = new int[m_slotCardData.Count];
        for (int i = 0; i < nMultyCount.Length; i++)
        {
            nMultyCount[i] = m_slotCardData[i].m_cardInfo.m_nMultyCount;

        }
        float fDelay = 0.2f;
        // When any card has a buff, the fan waits 1.6 s instead of 0.2 s. This leaves room for
        // BuffEffect's fx, which appears at 1.0 s and is removed at 1.5 s.
        if (m_cardBuff)
        {
            fDelay = 1.6f;
        }
        MBGlobal.Instance().DelayFunc(fDelay, () =>
        {
            CloneMake(nMultyCount, startType);
        });
    }

    /// <summary>
    /// 카드가 제 자리 도착
    /// </summary>
    public void CardEnd(float _fCardDisappearTime = 1.5f, float _fCardDisappearAniTime = 1.0f, MB_GAME_ACTION startType = MB_GAME_ACTION.NONE)
    {
        Debug.Log1("CardEnd");
        // The first argument is the wait before paying, destroying and building; the second is the
        // delay before the holders shrink. CardDisappearEnd passes 1.11 and 1.0, so the holders
        // shrink from 1.0 s to 1.1 s and the rest runs at 1.11 s, after they are gone.
        float cardDelayTime = _fCardDisappearTime;  //더주머니
        float CardAniTime = _fCardDisappearAniTime; //깜빡거리는 시간

        // Scaling the holders shrinks every original card and clone under them at once. init
        // restores their scale for the next round.
        for (int i = 0; i < m_cloneParentArr.Length; i++)
        {
            iTween.ScaleTo(m_cloneParentArr[i], iTween.Hash("scale", Vector3.zero,
                                                          "easetype", iTween.EaseType.easeOutSine,
                                                          "time", 0.1f,
                                                          "delay", CardAniTime));
        }

        // 일정시간 기다렸다가 카드 사라지기
        MBGlobal.Instance().DelayFunc(cardDelayTime, () =>
         {
             // The order matters for MakeBuilding. When there is money, SetMoneyEffectBalloon puts
             // the action into SLOT_MONEY_BALLOON, and MakeBuilding's delayed step skips
             // ActionFinish in that state.
             MBSoundManager.Instance().PlayOneShot("getout_card", 1);

             // 돈 이동
             SetMoneyEffectBalloon();
             CardDestory();  // 카드 오브젝트 제거

             //건물 짓기
             MakeBuilding(startType);

         });

    }//public void CardEnd()

    /// <summary>
    /// 카드가 딱! 그 자리에서 임팩트 있게 사라지기 150502
    /// </summary>
    public void CardDisappearEnd(MB_GAME_ACTION startType = MB_GAME_ACTION.NONE)
    {

        for (int i = 0; i < m_slotCardData.Count; i++)
        {
            if (ViewObjCard(m_slotCardData[i].m_cardInfo))
            {

                // Raises each card's InfoFrame to the roulette-card sort order so that its effect
                // draws above the board. CardDestory sets it back to DEFAULT.
                UIPanel infoFrame = m_slotCardData[i].m_objInfoFrame.GetComponent<UIPanel>();


                infoFrame.sortingOrder = (int)MB_SORTORDER.ROULLETE_CARD;
                // Card effects are skipped on devices reported as very low or low performance, and
                // also whenever the main frame is missing.
                bool isNotLoadCardEffect = false;
                if (MBGlobal.Instance().m_MainFrame != null)
                {
                    if (MBGlobal.Instance().m_MainFrame.m_androidPerformanceLevel == AND_PERFORMANCE_LEVEL.VERY_LOW ||
                       MBGlobal.Instance().m_MainFrame.m_androidPerformanceLevel == AND_PERFORMANCE_LEVEL.LOW)
                    {
                        isNotLoadCardEffect = true;
                    }
                }
                else
                {
                    isNotLoadCardEffect = true;
                }

                if (isNotLoadCardEffect == false)
                {
                    MBUtil.LoadCardEffect(m_slotCardData[i].m_cardInfo, m_slotCardData[i].m_objCard, MBGamePlayManager.Instance().IsMyTurn());
                }

            }
        }

        float fCardDisappearTime = 1.2f;  //깜빡깜빡하는 시간
        float fCardDisappearAniTime = 0;
        if (m_slotCardData.Count == 1)
        {
            fCardDisappearTime = 1.0f;
        }
        else if (m_slotCardData.Count == 2)
        {
            fCardDisappearTime = 1.1f;
        }

        // The interval used from here is 1.0 s, so the disappear animation time comes to 1.11 s.
        fCardDisappearTime = 1.0f;
        fCardDisappearAniTime = fCardDisappearTime + 0.11f;

        if (m_bSelectBonus == true)
        {
            MBSoundManager.Instance().PlayOneShot("get_chancecard4", 1);
        }

        //tutorial일떈 특별한 경우이므로 여기를 넘어간다.
        if (!MBTutorialManager.Instance().IsIngameTutorial)
        {
            CardEnd(fCardDisappearAniTime, fCardDisappearTime, startType);

        }
        else
        {
            // Advancing the tutorial index is the only step on this path, so this class does not
            // shrink, pay out or destroy the cards here.
            MBGamePlayManager.Instance().SetNextTutorialIndex(0);
        }



    }//public void CardDisappearEnd()

    /// <summary>
    /// 룰렛 카드를 체스맨 머리위에서 사라지게 하는데 사라지는순간 체스맨아래 건물을 짓습니다.
    /// 이 함수에서 건물을 짓습니다.
    /// </summary>
    /// 
    public void MakeBuilding(MB_GAME_ACTION startType = MB_GAME_ACTION.NONE)
    {
        MBChessMan chessMan = null;
        // A slot order of -1 means the current chessman plays the pose; any other value picks that
        // chessman by its order.
        if (MBGamePlayManager.Instance().m_nSlotOrder == -1)
            chessMan = MBGamePlayManager.Instance().GetCurrentChessMan();
        else
            chessMan = MBChessManManager.Instance().GetChessManByOrder((MB_CHESSMAN)MBGamePlayManager.Instance().m_nSlotOrder);

        // This land gets the building, any ownership change and, on mission tiles, the mission
        // fly.
        MBLand cardLand = MBLandManager.Instance().GetCurrentLand(true);

        //BGM과 시작..
        chessMan.SetAniState(MB_CHESSMAN_ANI_STATE.GOOD, true, true);

        float fDelayTime = 1.5f;

        if (m_bLandMark == true)
        {
            // The callback reads cardLand and m_nMaxLandGrade when it runs, so both must still
            // hold this round's values.
            MBGlobal.Instance().DelayFunc(0, () =>
            {
                Vector3 pos = cardLand.transform.localPosition;

                string pathFormat = string.Format("{0}Text_Landmark_1", MBResConst.IN_GAME_PREFAB_PATH);
                GameObject objNoti = MBUtil.LoadPrefabOrigTransform(pathFormat, MBGamePlayManager.Instance().m_SceneGame.m_objChessManOver, true);
                // Places the landmark notice 297 units above the land's position, under the layer
                // drawn over the chessmen.
                objNoti.transform.localPosition = new Vector3(pos.x, pos.y + 297, pos.z);

                fDelayTime += 0.8f;

                // m_nMaxLandGrade is the highest grade that SetCardFrame found among landmark
                // cards. A grade of 5 or more picks the other narration.
                if (m_nMaxLandGrade >= 5)
                {
                    MBSoundManager.Instance().PlayOneVoice("nar_landmark_make6");
                }
                else
                {
                    MBSoundManager.Instance().PlayOneVoice("nar_landmark_make");
                }
            });
        } //if..

        if (MBGamePlayManager.Instance().m_MissionClass != null)
        {
            int nMissionCurType = MBGamePlayManager.Instance().m_MissionClass.m_nCurType;

            // For these build missions with a buy-land reward, the land passes to the current
            // chessman right away, before the delayed building step.
            if (nMissionCurType == (int)M_MISSION_TYPE.TRIANGLE_BUILD_5 ||
                nMissionCurType == (int)M_MISSION_TYPE.BUILD_9 ||
                nMissionCurType == (int)M_MISSION_TYPE.BUILD_10 ||
                nMissionCurType == (int)M_MISSION_TYPE.BUILD_15
                )
            {
                if (MBGamePlayManager.Instance().m_MissionClass.m_nRewardType == (int)MB_MISSION_REWARD_TYPE.BUY_LAND)
                {
                    cardLand.ChangeOwner(MBGamePlayManager.Instance().GetCurrentChessMan().e_Order);

                }

            }

        }

        // 미션 칸일 경우.
        if (cardLand.m_bMission)
            MBGamePlayManager.Instance().SetActionState(MB_ACTION_STATE.INGAMEMSSION);


        // The building waits 0.3 s, so the ownership and action-state changes above are already in
        // place when SimpleRouletteBuilding runs.
        MBGlobal.Instance().DelayFunc(0.3f, () =>
        {

            // 건물 짓기.
            cardLand.SimpleRouletteBuilding(MBGamePlayManager.Instance().GetCurrentChessMan().e_Order);

            // 미션칸일경우.
            if (cardLand.m_bMission == true)
            {
                // In team play the land changes hands only when its owner is on another team.
                // Otherwise the current chessman always becomes the owner.
                if (MBGamePlayManager.Instance().ePlayType == MB_TYPE_PLAY.TEAM)
                {
                    //결과 룰렛이 만들어진 후에 시행해야 되는 작업
                    if (MBUtil.IsSameTeam(cardLand.e_Owner, MBGamePlayManager.Instance().GetCurrentChessMan().e_Order) == false)
                    {
                        cardLand.ChangeOwner(MBGamePlayManager.Instance().GetCurrentChessMan().e_Order);
                    }
                }
                else
                {
                    cardLand.ChangeOwner(MBGamePlayManager.Instance().GetCurrentChessMan().e_Order);
                }


                // In change mode, when the mission holder and the owner match (same team, in team
                // play), the action is finished here and PlayMissionFly(false, ...) runs.
                // Otherwise PlayMissionFly(true, ...) runs without finishing the action here.
                if (MBGamePlayManager.Instance().m_bMissionChangeMode)
                {
                    if (MBGamePlayManager.Instance().ePlayType == MB_TYPE_PLAY.TEAM)
                    {
                        bool owerFlag = MBUtil.IsSameTeam(cardLand.m_eMissonOrder, cardLand.m_eOwner);

                        if (owerFlag == true)
                        {
                            // ActionFinish is skipped in the tutorial, when there is no current
                            // action, and while the state is SLOT_MONEY_BALLOON.
                            if (!MBTutorialManager.Instance().IsIngameTutorial && MBGamePlayManager.Instance().m_CurAction != null)
                            {
                                if (MBGamePlayManager.Instance().GetActionState() != MB_ACTION_STATE.SLOT_MONEY_BALLOON)
                                {
                                    MBGamePlayManager.Instance().ActionFinish(startType);
                                }

                            }

                            if (MBTutorialManager.Instance().IsIngameTutorial == true)
                            {
                                MBGamePlayManager.Instance().SetNextTutorialIndex(0);
                            }

                            cardLand.PlayMissionFly(false, false, startType);
                        }
                        else
                        {
                            cardLand.PlayMissionFly(true, false, startType);
                        }
                    }
                    else
                    {

                        //actionFinish는 액션의 마무리를 해주는데 해주면 턴을 다음사람으로 바꿉니다.
                        //이제 미션이 변경될경우 돈 계산도 나가지고 미션fly도 나가서 액션finish도 같이 작동합니다.
                        //이럴경우 턴이 계속 다음놈에게 바뀌어 스템이 안되는 현상이 나타나 막아줍니다. 150427
                        if (cardLand.m_eMissonOrder == cardLand.m_eOwner)
                        {
                            if (!MBTutorialManager.Instance().IsIngameTutorial && MBGamePlayManager.Instance().m_CurAction != null)
                            {
                                if (MBGamePlayManager.Instance().GetActionState() != MB_ACTION_STATE.SLOT_MONEY_BALLOON)
                                {
                                    MBGamePlayManager.Instance().ActionFinish(startType);
                                }

                            }

                            if (MBTutorialManager.Instance().IsIngameTutorial == true)
                            {
                                MBGamePlayManager.Instance().SetNextTutorialIndex(0);
                            }

                            cardLand.PlayMissionFly(false, false, startType);
                        }
                        else
                        {
                            cardLand.PlayMissionFly(true, false, startType);
                        }
                    }
 
                }
                else
                {
                    cardLand.m_bMission = false;
                    //미션 타일을 밟고있지만 미션의 타입이 이번타입에서 클리어 된 케이스에 true는 변화가 가능한 것으로 해놨으니 여기서 false로 변경해줍니다.
                    //150429
                    cardLand.PlayMissionFly(true, false, startType);
                }


            } // 미션 칸일경우
            else
            {
                // Land that is not a mission tile uses the same guards before finishing the
                // action.
                if (!MBTutorialManager.Instance().IsIngameTutorial && MBGamePlayManager.Instance().m_CurAction != null)
                {
                    if (MBGamePlayManager.Instance().GetActionState() != MB_ACTION_STATE.SLOT_MONEY_BALLOON)
                    {
                        MBGamePlayManager.Instance().ActionFinish(startType);
                    }

                }

                if (MBTutorialManager.Instance().IsIngameTutorial == true)
                {
                    // In the tutorial, the next step is advanced 3.0 s later rather than at once.
                    MBGlobal.Instance().DelayFunc(3.0f, () =>
                    {
                        MBGamePlayManager.Instance().SetNextTutorialIndex(0);
                    });
                }

            }//미션 칸이 아닐경우


        });


    }


    public void CardDestory()
    {
        // Cards go back to the roulette pool only when the pool is in use. Their rotation and sort
        // order are reset first, so a reused card comes out upright and at the default order.
        if (m_slotCardData != null && MBGamePlayManager.Instance().IsRouletteCardPool())
        {
            for (int i = 0; i < m_slotCardData.Count; ++i)
            {
                if (null != m_slotCardData[i].m_objCard)
                {
                    m_slotCardData[i].m_objCard.SetActive(false);
                    if (null != m_slotCardData[i].m_objInfoFrame)
                    {
                        // Undoes the 180-degree turn that SetFlipChanceCardStart gave a chance
                        // card's InfoFrame.
                        m_slotCardData[i].m_objInfoFrame.transform.localRotation = Quaternion.identity;

                        UIPanel uiPanel = m_slotCardData[i].m_objInfoFrame.GetComponent<UIPanel>();
                        if (uiPanel != null)
                        {
                            uiPanel.sortingOrder = (int)MB_SORTORDER.DEFAULT;
                        }
                    }

                    MBGameObjectPool cardPool = MBGamePlayManager.Instance().GetRouletteCardPool();
                    if (cardPool != null)
                    {
                        cardPool.Store(m_slotCardData[i].m_objCard);
                    }
                }
            }
        }

        // Removes every child of each holder, which means the DefaultObj of each original card and
        // all fan copies made by CloneMake.
        if (m_cloneParentArr != null)
        {
            for (int i = 0; i < m_cloneParentArr.Length; ++i)
            {
                if (null != m_cloneParentArr[i])
                {
                    for (int j = 0; j < m_cloneParentArr[i].transform.childCount; ++j)
                    {
                        Transform trans = m_cloneParentArr[i].transform.GetChild(j);
                        if (trans != null)
                        {
                            MBUtil.DestroyObject(trans.gameObject);
                        }
                    }
                }
            }
        }


        if (MBGamePlayManager.Instance().m_SceneGame != null)
        {
            // Hides the black background shown behind the cards.
            MBGamePlayManager.Instance().m_SceneGame.SetBlackBgView(false);
        }
    }


    /// <summary>
    /// 찬스카드가 제 자리 돌아가면 00.5초 뒤에 뒤집히기 시작
    /// </summary>
    public void SetFlipChanceCardEnd(MB_GAME_ACTION startType = MB_GAME_ACTION.NONE)
    {
        // This is the second half of the flip. Chance cards now stand at 90 degrees, edge on, so
        // hiding InfoOver is not seen, and the turn to 180 degrees brings the pre-turned InfoFrame
        // round to face forward.
        float fMoveCardTime = 0.2f;
        bool bCloneCopy = false;
        for (int i = 0; i < m_slotCardData.Count; i++)
        {
            if (m_slotCardData[i].m_cardInfo.m_blnChanceCard == 1)
            {
                m_slotCardData[i].m_objCard.transform.Find("InfoOver").gameObject.SetActive(false);
                iTween.RotateTo(m_slotCardData[i].m_objCard,
                        iTween.Hash("y", 180,
                        "islocal", true,
                        "easetype", iTween.EaseType.linear,
                        "time", fMoveCardTime));
            }
            // Any card with a count above 1 sends the whole round through the clone fan instead of
            // the direct disappear step.
            if (m_slotCardData[i].m_cardInfo.m_nMultyCount > 1)
                bCloneCopy = true;
        }



        MBGlobal.Instance().DelayFunc(fMoveCardTime + 0.1f,
        () =>
        {
            if (bCloneCopy == true)
            {
                for (int i = 0; i < m_slotCardData.Count; i++)
                {                    
                    // Stops tweens still running on the cards, such as the flip rotation, before
                    // the fan step begins.
                    iTween.Stop(m_slotCardData[i].m_objCard);
                }

                CardCloneCopy(startType);
            }
            else
            {
                // Uses the same buff rule as CardCloneCopy: the wait is 1.0 s instead of 0.5 s
                // when a buff card is present.
                float delay = 0.5f;
                if (m_cardBuff)
                {
                    delay = 1f;
                }
                MBGlobal.Instance().DelayFunc(delay, () =>
                {

                    CardDisappearEnd(startType);
                });
            }
        });
    }

    public void SetFlipChanceCardStart(MB_GAME_ACTION startType = MB_GAME_ACTION.NONE)
    {
        // This is the first half of the flip. Only cards with chance flag 1 turn to 90 degrees
        // over 0.2 s, and SetFlipChanceCardEnd is called once that time has passed.
        float fMoveCardTime = 0.2f;
        for (int i = 0; i < m_slotCardData.Count; i++)
        {
            if (m_slotCardData[i].m_cardInfo.m_blnChanceCard == 1)
            {
                // Turns the face side ahead of time, so that after the card's full 180-degree turn
                // the InfoFrame faces forward. CardDestory resets it.
                m_slotCardData[i].m_objInfoFrame.transform.localRotation = Quaternion.Euler(0, 180, 0);
                iTween.RotateTo(m_slotCardData[i].m_objCard,
                        iTween.Hash("y", 90,
                        "islocal", true,
                        "easetype", iTween.EaseType.linear,
                        "time", fMoveCardTime));
            }
        }
        MBGlobal.Instance().DelayFunc(fMoveCardTime, () =>
        {

            SetFlipChanceCardEnd(startType);
        });
    }

    public void SetMoneyEffectBalloon()
    {
        // Does nothing when the total is zero or negative. Otherwise it sets the state to
        // SLOT_MONEY_BALLOON and pays from no chessman (NULL) to the current chessman.
        if (m_nTotalMoney > 0)
        {
            MBGamePlayManager.Instance().SetActionState(MB_ACTION_STATE.SLOT_MONEY_BALLOON);

            // 지급받는 체스맨
            MBChessMan payChessMan = MBGamePlayManager.Instance().GetCurrentChessMan();

            // For example, a total of 25 pays 250000.
            double pey_money = m_nTotalMoney * 10000;
            MBGamePlayManager.Instance().m_SceneGame.m_objMoneyProcess.PayMoney(MB_CHESSMAN.NULL, payChessMan.e_Order, pey_money);
        }
    }
    /// <summary>
    /// Set by SetCardFrame when any card matches a buff id on the current land, and cleared by
    /// init. It lengthens the waits in CardCloneCopy and SetFlipChanceCardEnd.
    /// </summary>
    public bool m_cardBuff;
    /// <summary>
    /// Holds the highest grade among the landmark cards that SetCardFrame found; MakeBuilding uses
    /// it to choose the narration.
    /// </summary>
    public int m_nMaxLandGrade;
    /// <summary>
    /// Set when any card counted as a landmark in SetCardFrame; MakeBuilding then shows the
    /// landmark notice.
    /// </summary>
    public bool m_bLandMark;
    /// <summary>
    /// This is the round's main entry, called after init and SetCardData. It records the total
    /// money and builds one pooled card per entry with its frame, buff and landmark data. Then it
    /// starts the flip chain, the fan or the direct disappear step.
    /// </summary>
    public void SetCardFrame(int nTotalMoney, MB_GAME_ACTION startType = MB_GAME_ACTION.NONE)
    {
        // 전체 금액
        m_nTotalMoney = nTotalMoney;

        // 부모
        GameObject objParent = MBGamePlayManager.Instance().m_SceneGame.m_objGameCard;

        // 룰렛 갯수 체크
        int rouletteVisibleCount = 0;
        // Counts the cards that get a layout slot. On this player's turn it also records every
        // card id in the in-game buff list.
        for (int i = 0; i < m_listCardInfo.Count; i++)
        {
            if (ViewObjCard(m_listCardInfo[i]) == true)
                rouletteVisibleCount++;
            if(MBGamePlayManager.Instance().IsMyTurn())
            {
                //카드 버프 넣어주기
                MBUserInfo.Instance.m_BuffList_INGAME.Add(m_listCardInfo[i].m_nId);               
            }
        }

        // 카드 그리기 포지션
        float[] fPos = new float[rouletteVisibleCount];
        float fCardScale = 1;
        // One card is centered at 0.9 scale. Two cards sit at ±200, widened to ±250 when the first
        // card fans out. Three cards sit at -360, 0 and 360 at 0.7 scale. Other counts leave the
        // positions at 0 and the scale at 1.
        switch (rouletteVisibleCount)
        {
            case 1:
                fPos[0] = 0;
                fCardScale = 0.9f;
                break;

            case 2:
                if (m_listCardInfo[0].m_nMultyCount > 1)
                {
                    fPos[0] = -250;
                    fPos[1] = 250;
                }
                else
                {
                    fPos[0] = -200;
                    fPos[1] = 200;
                }
                fCardScale = 0.75f;
                break;

            case 3:
                fPos[0] = -360;
                fPos[1] = 0;
                fPos[2] = 360;
                fCardScale = 0.7f;
                break;

        }

        bool bBonusCard = false;
        int newCloneIdx = 0;
        bool bWithClon = false;
        m_bLandMark = false;
        m_nMaxLandGrade = 0;
        MBLand cardLand = MBLandManager.Instance().GetCurrentLand(false);


        for (int i = 0; i < m_listCardInfo.Count; i++)
        {
            //소지카드가 복사 된다고하면 복사되기전 원본을 따로 관리한다.
            //복사시에 원본을 복사시키고 복사된 놈들과 원본을 index로 처리한다.            
            GameObject objDefaultItem = new GameObject("DefaultObj");

            //DefaultObj로 복사를 한다.
            objDefaultItem.transform.parent = m_cloneParentArr[newCloneIdx].transform;
            objDefaultItem.transform.localScale = Vector3.one;
            // The pivot sits 700 units below and the card 700 units above it. The card therefore
            // rests at the holder's origin, while any rotation of DefaultObj swings it in an arc.
            objDefaultItem.transform.localPosition = new Vector3(0, -700, 0);
            // Card i goes into holder i, which is moved to its slot x taken from fPos.
            m_cloneParentArr[newCloneIdx].transform.localPosition = new Vector3(fPos[newCloneIdx], 0, 0);

            MBUtil.SetLayerIncludeChild(objDefaultItem, (int)MB_LAYER_TYPE.UI);

            //카드하나를 받아옴 원본 
            MBGameObjectPool rouletteCardPool = MBGamePlayManager.Instance().GetRouletteCardPool();
            // Takes a card from the roulette pool; CardDestory returns it there.
            GameObject objItem = rouletteCardPool.Get(objDefaultItem.transform);
            objItem.SetActive(true);

            // 카드 프레임 레이아웃, 등급 세팅
            MBRouletteFrame cardFrame = MBUtil.GetComponent<MBRouletteFrame>(objItem);
            cardFrame.SetCard(m_listCardInfo[i], 20);


            cardFrame.SetMultyTag(m_listCardInfo[i].m_nMultyCount);

            //기본 기획사 카드 일경우 카드의 배경을 껴줘야지
            if (MBUtil.IsDefaultBuilding(m_listCardInfo[i].m_objCard))
            {
                // Default building cards get the NULL grade frame image.
                cardFrame.SetFrameImage(MB_CARD_GRADE.NULL);
            }

            //카드 버프타입 넣어주기
            if (MBUtil.RoomSerVersion >= 181228)
            {
                // At or above the room server version threshold, buffs are matched against the
                // land's own buff ids on this player's turn and against its other-player ids on
                // other turns. Below the threshold, they are matched only on this player's turn.
                if (MBGamePlayManager.Instance().IsMyTurn())
                {
                    if (cardLand.m_listCardBuffId.Count > 0)
                    {
                        for (int j = 0; j < cardLand.m_listCardBuffId.Count; j++)
                        {
                            if (cardLand.m_listCardBuffId[j] == m_listCardInfo[i].m_nId)
                            {
                                // A match flags the round as buffed, marks the frame and schedules
                                // BuffEffect. A repeated id in the list schedules it again.
                                m_cardBuff = true;
                                cardFrame.SetCardBuff(true);
                                BuffEffect(objItem, cardFrame);

                            }
                        }
                    }

                }
                else
                {
                    if (cardLand.m_listOtherCardBuffId.Count > 0)
                    {
                        for (int j = 0; j < cardLand.m_listOtherCardBuffId.Count; j++)
                        {
                            Debug.Log1("cardLand.m_listOtherCardBuffId[k] : " + cardLand.m_listOtherCardBuffId[j]);
                            if (cardLand.m_listOtherCardBuffId[j] == m_listCardInfo[i].m_nId)
                            {
                                m_cardBuff = true;
                                cardFrame.SetCardBuff(true);
                                BuffEffect(objItem, cardFrame);


                            }
                        }
                    }

                }

            }
            else
            {
                if (MBGamePlayManager.Instance().IsMyTurn())
                {
                    if (cardLand.m_listCardBuffId.Count > 0)
                    {
                        for (int j = 0; j < cardLand.m_listCardBuffId.Count; j++)
                        {
                            if (cardLand.m_listCardBuffId[j] == m_listCardInfo[i].m_nId)
                            {
                                m_cardBuff = true;
                                cardFrame.SetCardBuff(true);

                                BuffEffect(objItem, cardFrame);
                            }
                        }
                    }
                }
            }

            // 카드 포지션 지정, parent 설정
            objItem.transform.parent = objDefaultItem.transform;
            objItem.transform.localPosition = new Vector3(0, 700, 0);
            // The scale follows the slot count chosen above.
            objItem.transform.localScale = Vector3.one * fCardScale;

            // 랜드마크인지 체크, 최고 랜드마크 등급 저장
            if (MBUtil.IsBasicLandMarkCard(m_listCardInfo[i]) || m_listCardInfo[i].m_blnChanceCard == 1 || m_listCardInfo[i].m_blnChanceCard == 0)
            {
                // A basic landmark card, or a card whose chance flag is 0 or 1, counts as a
                // landmark, and the highest grade among them is kept.
                m_bLandMark = true;
                if (m_nMaxLandGrade < (int)m_listCardInfo[i].grade)
                    m_nMaxLandGrade = (int)m_listCardInfo[i].grade;
            }

            //찬스 카드면..
            if (m_listCardInfo[i].m_blnChanceCard == 1)
            {
                // Chance cards show their back first, and the flip chain turns them over.
                cardFrame.SetBackImg(true);
                bBonusCard = true;
            }

            if (m_listCardInfo[i].m_nMultyCount > 1)
            {
                bWithClon = true;
            }
            cardFrame.SetRouletteCardSet(m_listCardInfo[i]);
            cardFrame.RemoveLevel();
            objItem.name = string.Format("resultCard{0}", i);

            MBResultSlotData item = new MBResultSlotData();
            item.m_objCard = objItem;
            item.m_cardInfo = m_listCardInfo[i];
            item.m_objInfoFrame = objItem.transform.Find("InfoFrame").gameObject;
            // Entries are added in card order, so slot i lines up with holder i and with
            // nMultyCount[i] in CardCloneCopy.
            m_slotCardData.Add(item);
            newCloneIdx++;
        }//for..

        // The land's buff ids are cleared after matching. Its own ids are cleared only on this
        // player's turn; at or above the version threshold, the other-player ids are also cleared
        // on every turn.
        if (MBUtil.RoomSerVersion >= 181228)
        {
            if (MBGamePlayManager.Instance().IsMyTurn())
            {
                cardLand.BuffInit();
            }
            cardLand.InitOtherBuffCard();
        }
        else
        {
            if (MBGamePlayManager.Instance().IsMyTurn())
            {
                cardLand.BuffInit();
            }
        }


        MBSoundManager.Instance().PlayOneShot("put_card");

        // 찬스 카드가 있는지 여부
        m_bSelectBonus = bBonusCard;

        // 찬스 카드면 뒤집어 주고 일반 카드면 시간차 후에 카드를 제자리로
        if (bBonusCard == true)
        {
            // Chance cards come first: a round with any chance card flips before anything else,
            // and SetFlipChanceCardEnd then chooses between the fan and the direct disappear step.
            SetFlipChanceCardStart(startType);
        }
        else
        {
            if (bWithClon)
            {
                CardCloneCopy(startType);
            }
            else
            {
                // Plain rounds, with no chance card and no multiple counts, wait 0.5 s before the
                // disappear step.
                MBGlobal.Instance().DelayFunc(0.5f, () =>
                 {


                     CardDisappearEnd(startType);
                 });
            }

        }

    }


    /// <summary>
    /// buff카드 사용시 fx넣어주기..
    /// </summary>
    public void BuffEffect(GameObject objcard, MBRouletteFrame cardFrame)
    {
        //지금 버프 카테고리가 있지만 나중에 생길일은 없을거 같아서 fx불러주는 방식으로 해보자... 
        GameObject buffObj = null;
        // Shows a fade fx on the card's InfoFrame from 1.0 s to 1.5 s after the call, and clears
        // the frame's buff mark when the fx appears.
        float fDelayTime = 1.0f;
        MBGlobal.Instance().DelayFunc(fDelayTime, () =>
        {
            buffObj = MBUtil.LoadPrefabInitTransform(string.Format("{0}{1}", MBResConst.BUNDLE_INGAME_PATH, "100_Fade_FX"),
                                                     objcard.transform.Find("InfoFrame").gameObject);
            buffObj.transform.localPosition = new Vector3(-136.58f, 0);
            cardFrame.SetCardBuff(false);
        });
        fDelayTime += 0.5f;
        MBGlobal.Instance().DelayFunc(fDelayTime, () =>
        {
            // Both callbacks share buffObj. The removal checks for null in case the first callback
            // has not assigned it.
            if (buffObj != null)
            {
                MBUtil.DestroyObject(buffObj);
            }
        });
    }
}//public class MBSimpleResultCard
