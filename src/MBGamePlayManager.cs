/*
 * Builds the slot popup and the card roulette, and works out the result of a slot spin.
 * SetSlotCardSetting chooses the mini or the normal slot popup and places it. It then fills the
 * three line grids from dicRouletteCard: Gold and Multy cells go to SetSimpleRouletteByType, and
 * the other cells go to SetSimpleRouletteCard or EmptyCardSet. SetSlotData reads the selected
 * entry of each line together with bIsSelectResultCard and derives stop indices, lap counts, coin
 * values and result flags, with some random nudges, then passes them all to
 * MBSimpleRoulette.DataSet. SetSlotData reads m_objOtherBuildPop, so SetSlotCardSetting must run
 * first. SetRouletteState shows the card roulette, which either goes through the server or spins
 * locally, or it hides it.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class MBGamePlayManager
{
    public enum MB_BALLON_TYPE { DICE }

    /// <summary>
    /// Draws one roulette cell for a Gold or Multy entry. The frame is chosen from m_nCardType. Any
    /// other type only turns on objDot and shows no frame.
    /// </summary>
    public void SetSimpleRouletteByType(GameObject _objLine, MBSimpleRouletteData _rouletteData, MB_SlotType e_type)
    {
        // With null data the method logs and returns before touching the cell, so the cell keeps
        // its previous look.
        if (_rouletteData == null)
        {
            Debug.LogError("Data Null");
            return;
        }
        // The cell object must carry an MBSimpleCard. If it does not, the error is logged with the
        // card id and slot type, and nothing is drawn.
        MBSimpleCard simpleCard = _objLine.GetComponent<MBSimpleCard>();
        if (null == simpleCard)
        {
            Debug.LogError("null == simpleCard, card id: " + _rouletteData.m_cardInfo.m_nId + ", slot type: " + e_type);
            return;
        }

        MB_CARD_TYPE cardType = (MB_CARD_TYPE)_rouletteData.m_nCardType;
        GameObject goFrame = null;

        UILabel money;
        UILabel coin;

        // objDot is switched on for every card type, including the types that match neither case
        // below.
        simpleCard.objDot.SetActive(true);

        switch (cardType)
        {
            case MB_CARD_TYPE.Gold:
                {
                goFrame = simpleCard.goGoldFrame;

                // On the NORMAL slot every child of the gold frame is hidden first, so only one
                // size tier shows afterwards.
                if (e_type == MB_SlotType.NORMAL)
                {
                    for (int ii = 0; ii < goFrame.transform.childCount; ++ii)
                    {
                        goFrame.transform.GetChild(ii).gameObject.SetActive(false);
                    }
                
                    // Tiers are upper bounds checked in order. A value of 10 gives _10, 25 gives
                    // _30, 50 gives _50, and 51 or more gives _100.
                    if (_rouletteData.m_nValue <= 10)
                        simpleCard.goGoldFrame_10.SetActive(true);
                    else if (_rouletteData.m_nValue <= 30)
                        simpleCard.goGoldFrame_30.SetActive(true);
                    else if (_rouletteData.m_nValue <= 50)
                        simpleCard.goGoldFrame_50.SetActive(true);
                    else
                        simpleCard.goGoldFrame_100.SetActive(true);
                    simpleCard.goGoldFrame_Money.SetActive(true);
                    simpleCard.goGoldFrame_Money_Str.SetActive(true);

                    // The label shows the raw value with no unit. The unit sprite comes from
                    // goGoldFrame_Money_Str.
                    simpleCard.goGoldFrame_Money.GetComponent<UILabel>().text = string.Format("{0}", _rouletteData.m_nValue);
                }
                else
                {
                    // Other slot types, such as MINI, write the value into the cost label and the
                    // short money unit into the amount label. They leave child visibility as it
                    // was.
                    money = simpleCard.lbGoldFrame_Cost;
                    money.text = _rouletteData.m_nValue.ToString();

                    coin = simpleCard.lbGoldFrame_Amount;
                     coin.text = MBText.carddeck_money_unit_short;
                }

            }
                break;
            case MB_CARD_TYPE.Multy:
                {
                    goFrame = simpleCard.goMultyFrame;
                    // All multiplier children are hidden first. Only a value of 2, 3 or 5 turns
                    // one back on; any other value shows the frame with no multiplier inside it.
                    for (int ii = 0; ii < goFrame.transform.childCount; ++ii)
                    {
                        goFrame.transform.GetChild(ii).gameObject.SetActive(false);
                    }
                    switch (_rouletteData.m_nValue)
                    {
                        case 2: simpleCard.goMultyFrame_X2.SetActive(true); break;
                        case 3: simpleCard.goMultyFrame_X3.SetActive(true); break;
                        case 5: simpleCard.goMultyFrame_X5.SetActive(true); break;
                    }
                }
                break;
            default: break;
        }

        // goFrame stays null for types other than Gold and Multy, so no frame is shown. For the
        // two handled types the frame is activated last, after its children are set.
        if (null != goFrame)
            goFrame.SetActive(true);
    }

    /// <summary>
    /// Prepares the slot popup for the current chessman. The MINI popup is placed over the piece or
    /// the clicked land. The normal popup is centred and turns on the black background.
    /// </summary>
    public void SetSlotCardSetting(MB_SlotType e_type, bool bPlay, bool bGoldkeyLand)
    {
        if (e_type == MB_SlotType.MINI)
        {
            // m_objOtherBuildPop is shared state that SetSlotData reads later, so this assignment
            // must happen before SetSlotData is called.
            m_objOtherBuildPop = Instance().m_SceneGame.m_objSimpleSlotMini;
        }
        else
        {
            m_objOtherBuildPop = Instance().m_SceneGame.m_objSimpleSlot;
            m_SceneGame.SetBlackBgView(true, true);
        }

        // One flag per line. A flag becomes true when any entry in that line has m_bHaveLandmark
        // set.
        bool[] bHaveLandmark = new bool[3];
        Instance().m_nSlotOrder = -1;
        Instance().m_nSlotLandId = -1;

        MBChessMan chessman = GetCurrentChessMan();
        Instance().m_nSlotOrder = (int)chessman.e_Order;
        Instance().m_nSlotLandId = chessman.GetCurrentLand().n_Id;

        // The popup sits 278 above the piece and is clamped to 413. A piece at y=100 gives 378; a
        // piece at y=200 gives 478, which is clamped to 413.
        Vector3 vPos = MBChessManManager.Instance().GetChessManByOrder(chessman.e_Order).transform.localPosition;
        float fOffsetY = 278f;
        float fPosY = vPos.y + fOffsetY;
        fPosY = Mathf.Min(413f, fPosY);

        // When LinkBuyLand is set and it is not this player's turn, the popup is anchored to the
        // clicked land with a smaller offset of 100 instead.
        if (LinkBuyLand && IsMyTurn() == false)
        {
            int nClickLandId = Instance().GetCurrentChessMan().n_ClickLandId;
            MBLand clickLand = MBLandManager.Instance().GetLandById(nClickLandId);
            vPos = clickLand.transform.localPosition;
            fOffsetY = 100f;
            fPosY = vPos.y + fOffsetY;
            fPosY = Mathf.Min(413f, fPosY);
        }
        // The flag is cleared on every call, so the land anchoring applies to one popup only.
        LinkBuyLand = false;

        // MINI uses the computed position, shifted 12 to the left and keeping its z. NORMAL
        // ignores vPos and fPosY and is placed at the local origin.
        if (e_type == MB_SlotType.MINI)
            m_objOtherBuildPop.transform.localPosition = new Vector3(vPos.x - 12f, fPosY, m_objOtherBuildPop.transform.localPosition.z);
        else
            m_objOtherBuildPop.transform.localPosition = Vector3.zero;

        MBSimpleRoulette simpleRoulette = m_objOtherBuildPop.GetComponent<MBSimpleRoulette>();
        // Without MBSimpleRoulette the method returns here. m_nSlotOrder, m_nSlotLandId and the
        // LinkBuyLand reset have already been applied by then, but the popup is not shown.
        if (null == simpleRoulette)
        {
            Debug.LogError("null == simpleRoulette, slot type: " + e_type);
            return;
        }
        simpleRoulette.m_bTotalStart = false;

        // Each line goes back to the origin and its grid is told to reposition, so any scroll
        // offset left from a previous spin does not carry over.
        GameObject goLine1 = simpleRoulette.goLine1;
        goLine1.transform.localPosition = Vector3.zero;
        GameObject goLine2 = simpleRoulette.goLine2;
        goLine2.transform.localPosition = Vector3.zero;
        GameObject goLine3 = simpleRoulette.goLine3;
        goLine3.transform.localPosition = Vector3.zero;

        goLine1.GetComponent<UIGrid>().repositionNow = true;
        goLine2.GetComponent<UIGrid>().repositionNow = true;
        goLine3.GetComponent<UIGrid>().repositionNow = true;

        simpleRoulette.m_eRouletteType = e_type;
        simpleRoulette.SetFrameVisibleOff();
        simpleRoulette.BackGroundViewOff();

        MBLand land;
        // The flag and nation name come from the clicked land when n_ClickLandId is non-zero, and
        // from the land the piece stands on otherwise.
        if (Instance().GetCurrentChessMan().n_ClickLandId != 0)
        {
            int nClickLandId = Instance().GetCurrentChessMan().n_ClickLandId;
            land = MBLandManager.Instance().GetLandById(nClickLandId);
        }
        else
        {
            land = Instance().GetCurrentChessMan().GetCurrentLand();
        }
        simpleRoulette.lbFlagName.text = land.obj_LandData.m_objNation.m_strName;
        simpleRoulette.sprFlagImage.spriteName = land.obj_LandData.m_objNation.m_strSpriteName;

        // Line n is paired with key "n+1line". Entry ii in the list is drawn into child ii of the
        // grid, so each grid needs at least as many children as its list has entries.
        GameObject[] goLines = new GameObject[] { goLine1, goLine2, goLine3 };
        string[] strLineKeys = new string[] { "1line", "2line", "3line" };

        for (int nLine = 0; nLine < goLines.Length; nLine++)
        {
            GameObject goLine = goLines[nLine];
            List<MBSimpleRouletteData> listLine = dicRouletteCard[strLineKeys[nLine]];

            for (int ii = 0; ii < listLine.Count; ii++)
            {
                MB_CARD_TYPE cardType = (MB_CARD_TYPE)listLine[ii].m_nCardType;
                if (listLine[ii].m_bHaveLandmark == true)
                    bHaveLandmark[nLine] = true;

                Transform trCard = goLine.transform.GetChild(ii);
                // The rotation is reset and every child is hidden, so the cell shows only what the
                // branch below turns on.
                trCard.rotation = Quaternion.Euler(0f, 0f, 0f);
                for (int jj = 0; jj < trCard.childCount; jj++)
                {
                    trCard.GetChild(jj).gameObject.SetActive(false);
                }

                if (cardType == MB_CARD_TYPE.Multy || cardType == MB_CARD_TYPE.Gold)
                {
                    SetSimpleRouletteByType(trCard.gameObject, listLine[ii], e_type);
                }
                else if (listLine[ii].m_cardInfo != null)
                {
                    MBCard cardInfo = listLine[ii].m_cardInfo;
                    cardInfo.CardType = cardType;
                    MBSimpleCard simpleCard = trCard.GetComponent<MBSimpleCard>();
                    if (null == simpleCard)
                        Debug.LogError("null == simpleCard, card id: " + cardInfo.m_nId + ", card type: " + cardType);
                    else
                        SetSimpleRouletteCard(simpleCard.goCardFrame, cardInfo, e_type, listLine[ii].m_bBuff);
                }
                else
                {
                    // An entry that is neither Gold nor Multy and has no card info gets the empty
                    // card frame, found by the child name "CardFrame".
                    EmptyCardSet(trCard.Find("CardFrame").gameObject, e_type);
                }
            }
        }

        // Landmark markers appear only on the NORMAL slot. With bGoldkeyLand the real flags are
        // applied first, then all three lines are marked.
        if (e_type == MB_SlotType.NORMAL)
        {
            simpleRoulette.LandMarkCheck(bHaveLandmark);
            if (bGoldkeyLand)
            {
                for (int ii = 0; ii < bHaveLandmark.Length; ii++)
                {
                    bHaveLandmark[ii] = true;
                }
                simpleRoulette.LandMarkCheck(bHaveLandmark);
            }
        }

        // Effects are reset before the popup is activated, so a reused popup does not replay old
        // effects.
        m_objOtherBuildPop.GetComponent<MBSimpleRoulette>().ResetEffect(e_type);
        m_objOtherBuildPop.SetActive(true);
    }

    /// <summary>
    /// Computes the outcome of one spin and hands it to the roulette. nSelectCards is only read
    /// during the in-game tutorial, where it overrides the stop indices.
    /// </summary>
    public void SetSlotData(int[] nSelectCards = null)
    {
        // The slot type follows the same rule as the popup choice: MINI whenever it is not this
        // player's turn.
        MB_SlotType e_type = MB_SlotType.NORMAL;
        if(IsMyTurn() == false) { e_type = MB_SlotType.MINI; }

        MBChessMan chessman = GetCurrentChessMan();
        // Result holds, for each line, the index of the selected entry, and stays 0 for a line
        // with none. LapVal and CoinVal start at 1,2,3 and 8,6,4 and are adjusted below.
        int[] Result = new int[3];
        int[] LapVal = new int[] { 1, 2, 3 };
        int[] CoinVal = new int[] { 8, 6, 4 };

        // 라인별 카드 갯수 저장 배열.
        int[] CardCount = new int[3];
        bool[] bIsSlotCoin = new bool[3];
        bool[] bIsSlotHwatu = new bool[3];
        // CardValue keeps -1 for a line that has no entry with m_bSelect set.
        int[] CardValue = new int[] { -1, -1, -1 };

        // 화투 출력시 필요한 값.
        bool bIsLand = false;
        bool bIsCoin = false;
        bool ResultCoin = false;
        bool bIsMulty = false;
        bool bIsSuperSlot = false;
        int temp = 0;

        // The loop runs to bIsSelectResultCard.Length, so that array must not be longer than the
        // three slots copied into.
        for(int i = 0; i<bIsSelectResultCard.Length; i++)
        {
            bIsSlotCoin[i] = bIsSelectResultCard[i];
        }

        int buildingnum = MBUtil.GetBuildingImageNumFromChessman(MBChessManManager.Instance().GetChessManByOrder(chessman.e_Order));
        CardCount[0] = dicRouletteCard["1line"].Count;
        CardCount[1] = dicRouletteCard["2line"].Count;
        CardCount[2] = dicRouletteCard["3line"].Count;

        // 확률 보정을 위한 변수들.
        // 슈퍼슬롯 받을 확률.
        bool bIsSuperBegin = false;

        // A single roll from 0 to 99 decides the super-begin chance below. Later rolls reuse the
        // variable.
        int nRand = Random.Range(0, 100);
        int nSGCnt = 0;

        // Only the first selected entry in each line counts. It adds 1 for Gold or Multy, and adds
        // 1 for a default card whose value mod 100 is 97, 98 or 99; for example, a value of 1099
        // gives 99, which counts.
        for (int ii = 0; ii < dicRouletteCard["1line"].Count; ii++)
        {
            MB_CARD_TYPE cardType = (MB_CARD_TYPE)dicRouletteCard["1line"][ii].m_nCardType;
            if (dicRouletteCard["1line"][ii].m_bSelect == true)
            {
                if (cardType == MB_CARD_TYPE.Gold || cardType == MB_CARD_TYPE.Multy)
                    ++nSGCnt;
                if (IsDefaultCard(dicRouletteCard["1line"][ii].m_nCardType) == true)
                {
                    int nVal = dicRouletteCard["1line"][ii].m_nValue % 100;
                    switch (nVal)
                    {
                        case 97:
                        case 98:
                        case 99:
                            ++nSGCnt;
                            break;
                    }
                }
                break;
            }
        }

        for (int ii = 0; ii < dicRouletteCard["2line"].Count; ii++)
        {
            MB_CARD_TYPE cardType = (MB_CARD_TYPE)dicRouletteCard["2line"][ii].m_nCardType;
            if (dicRouletteCard["2line"][ii].m_bSelect == true)
            {
                if (cardType == MB_CARD_TYPE.Gold || cardType == MB_CARD_TYPE.Multy)
                    ++nSGCnt;
                if (IsDefaultCard(dicRouletteCard["2line"][ii].m_nCardType) == true)
                {
                    int nVal = dicRouletteCard["2line"][ii].m_nValue % 100;
                    switch (nVal)
                    {
                        case 97:
                        case 98:
                        case 99:
                            ++nSGCnt;
                            break;
                    }
                }
                break;
            }
        }

        for (int ii = 0; ii < dicRouletteCard["3line"].Count; ii++)
        {
            MB_CARD_TYPE cardType = (MB_CARD_TYPE)dicRouletteCard["3line"][ii].m_nCardType;
            if (dicRouletteCard["3line"][ii].m_bSelect == true)
            {
                if (cardType == MB_CARD_TYPE.Gold || cardType == MB_CARD_TYPE.Multy)
                    ++nSGCnt;
                if (IsDefaultCard(dicRouletteCard["3line"][ii].m_nCardType) == true)
                {
                    int nVal = dicRouletteCard["3line"][ii].m_nValue % 100;
                    switch (nVal)
                    {
                        case 97:
                        case 98:
                        case 99:
                            ++nSGCnt;
                            break;
                    }
                }
                break;
            }
        }

        int nSlotGambleProb = 70;

        // bIsSuperBegin is false only when all three lines counted and the roll is 70 or more. For
        // example, nSGCnt 3 with nRand 75 gives false, while nSGCnt 2 always gives true.
        if (nSGCnt < 3 || nRand < nSlotGambleProb)
            bIsSuperBegin = true;

        if (MBTutorialManager.Instance().IsIngameTutorial == true)
            bIsSuperBegin = false;

        // nSlotCnt counts every call. nLapAdd counts only the spins that begin as super.
        ++nSlotCnt;
        if (bIsSuperBegin == true)
            ++nLapAdd;

        if (bIsSuperBegin == true)
        {
            // A super begin sets all laps to zero and uses coin values 10, 6 and 3.
            LapVal[0] = LapVal[1] = LapVal[2] = 0;
            CoinVal[0] = 10;
            CoinVal[1] = 6;
            CoinVal[2] = 3;
        }
        else
        {
            bool bIsSlotSG = false;
            for (int ii = 0; ii < dicRouletteCard["1line"].Count; ii++)
            {
                MB_CARD_TYPE cardType = (MB_CARD_TYPE)dicRouletteCard["1line"][ii].m_nCardType;
                if (dicRouletteCard["1line"][ii].m_bSelect == true)
                {
                    if (IsDefaultCard(dicRouletteCard["1line"][ii].m_nCardType) == true)
                    {
                        int nVal = dicRouletteCard["1line"][ii].m_nValue % 100;
                        if (nVal == 99)
                            bIsSlotSG = true;
                    }
                    break;
                }
            }

            if (bIsSlotSG == true)
            {
                LapVal[0] = 1;
                LapVal[1] = 2;
                LapVal[2] = 3;
            }
            else
            {
                LapVal[0] = 0;
                LapVal[1] = 1;
                LapVal[2] = 2;
            }
        }

        // The tutorial forces laps 1,2,3. Outside it, IsSuperSlot forces 2,3,4 and clears
        // bIsSuperBegin, so the lines below add temp to the laps. CoinVal keeps whatever was set
        // above.
        if (MBTutorialManager.Instance().IsIngameTutorial == true)
        {
            LapVal[0] = 1;
            LapVal[1] = 2;
            LapVal[2] = 3;
        }
        else if (MBUtil.IsSuperSlot() == true)
        {
            bIsSuperBegin = false;
            LapVal[0] = 2;
            LapVal[1] = 3;
            LapVal[2] = 4;
        }

        int prob = 0;
        // For each line, bIsLand is set by a landmark, BONUS or SUPER entry, and bIsCoin by any
        // entry that is not Gold or Multy. Both count only when that line is a result line in
        // bIsSelectResultCard.
        for (int ii = 0; ii < dicRouletteCard["1line"].Count; ii++)
        {
            MB_CARD_TYPE cardType = (MB_CARD_TYPE)dicRouletteCard["1line"][ii].m_nCardType;
            if (dicRouletteCard["1line"][ii].m_bSelect == true)
            {
                if (dicRouletteCard["1line"][ii].m_bLandMark == true
                    || cardType == MB_CARD_TYPE.BONUS
                    || cardType == MB_CARD_TYPE.SUPER)
                {
                    if (bIsSelectResultCard[0] == true)
                        bIsLand = true;
                }
                if (cardType != MB_CARD_TYPE.Gold
                    && cardType != MB_CARD_TYPE.Multy)
                {
                    if (bIsSelectResultCard[0] == true)
                        bIsCoin = true;
                }
                Result[0] = ii;
                CardValue[0] = (int)cardType;
                if (cardType == MB_CARD_TYPE.BONUS
                    || cardType == MB_CARD_TYPE.SUPER)
                {
                    bIsSlotHwatu[0] = true;
                }

                // Result flags are checked in priority order: BONUS or SUPER sets bIsSuperSlot,
                // then Multy sets bIsMulty, then a land found on this or an earlier line sets
                // ResultCoin.
                if (bIsSelectResultCard[0] == true)
                {
                    if (cardType == MB_CARD_TYPE.BONUS
                        || cardType == MB_CARD_TYPE.SUPER)
                    {
                        bIsSuperSlot = true;
                    }
                    else if (cardType == MB_CARD_TYPE.Multy)
                    {
                        bIsMulty = true;
                    }
                    else if (bIsLand == true)
                    {
                        ResultCoin = true;
                    }
                }
                break;
            }
        }
        prob = 0;
        for (int ii = 0; ii < dicRouletteCard["2line"].Count; ii++)
        {
            MB_CARD_TYPE cardType = (MB_CARD_TYPE)dicRouletteCard["2line"][ii].m_nCardType;
            if (dicRouletteCard["2line"][ii].m_bSelect == true)
            {
                if (dicRouletteCard["2line"][ii].m_bLandMark == true
                    || cardType == MB_CARD_TYPE.BONUS
                    || cardType == MB_CARD_TYPE.SUPER)
                {
                    if (bIsSelectResultCard[1] == true)
                        bIsLand = true;
                }
                if (cardType != MB_CARD_TYPE.Gold
                    && cardType != MB_CARD_TYPE.Multy)
                {
                    if (bIsSelectResultCard[1] == true)
                        bIsCoin = true;
                }
                Result[1] = ii;
                CardValue[1] = (int)cardType;
                if (cardType == MB_CARD_TYPE.BONUS
                    || cardType == MB_CARD_TYPE.SUPER)
                {
                    bIsSlotHwatu[1] = true;
                }

                // The pick is nudged against the previous line's position. Result[0]=5 with ii=1
                // adds 1; Result[0]=1 with ii=4 subtracts 1.
                if (Result[0] > 2 && ii < 3)
                    ++temp;
                else if (Result[0] <= 2 && (ii > 2 && ii < 8))
                    --temp;

                if (cardType == MB_CARD_TYPE.Multy
                    || cardType == MB_CARD_TYPE.BONUS
                    || bIsSelectResultCard[1] == false)
                {
                    prob += 10;
                }
                else
                    prob += 3;

                nRand = Random.Range(0, 100);
                if (nRand < prob)
                    ++temp;

                // The lap bonus applies only when not beginning super. For example, with LapVal
                // 0,1,2 and temp 1, LapVal[1] becomes 2.
                if (bIsSuperBegin == false)
                    LapVal[1] += temp;

                if (bIsSelectResultCard[1] == true)
                {
                    if (cardType == MB_CARD_TYPE.BONUS
                        || cardType == MB_CARD_TYPE.SUPER)
                    {
                        bIsSuperSlot = true;
                    }
                    else if (cardType == MB_CARD_TYPE.Multy)
                    {
                        bIsMulty = true;
                    }
                    else if (bIsLand == true)
                    {
                        ResultCoin = true;
                    }
                }
                break;
            }
        }

        prob = 0;
        for (int ii = 0; ii < dicRouletteCard["3line"].Count; ii++)
        {
            MB_CARD_TYPE cardType = (MB_CARD_TYPE)dicRouletteCard["3line"][ii].m_nCardType;
            if (dicRouletteCard["3line"][ii].m_bSelect == true)
            {
                if (dicRouletteCard["3line"][ii].m_bLandMark == true
                    || cardType == MB_CARD_TYPE.BONUS
                    || cardType == MB_CARD_TYPE.SUPER)
                {
                    if (bIsSelectResultCard[2] == true)
                        bIsLand = true;
                }
                if (cardType != MB_CARD_TYPE.Gold
                    && cardType != MB_CARD_TYPE.Multy)
                {
                    if (bIsSelectResultCard[2] == true)
                        bIsCoin = true;
                }
                CardValue[2] = (int)cardType;

                MB_CARD_TYPE cardType01 = (MB_CARD_TYPE)dicRouletteCard["1line"][Result[0]].m_nCardType;
                MB_CARD_TYPE cardType02 = (MB_CARD_TYPE)dicRouletteCard["2line"][Result[1]].m_nCardType;

                Result[2] = ii;
                if (Result[1] > 2 && ii < 3)
                    ++temp;
                else if (Result[1] <= 2 && (ii > 2 && ii < 8))
                    --temp;

                if (cardType == MB_CARD_TYPE.BONUS
                    || cardType == MB_CARD_TYPE.SUPER)
                {
                    bIsSlotHwatu[2] = true;
                }

                if (cardType == MB_CARD_TYPE.Multy
                    || cardType == MB_CARD_TYPE.BONUS)
                {
                    prob += 10;
                }
                else
                    prob += 3;

                if (
                    ((cardType01 == MB_CARD_TYPE.Multy || cardType01 == MB_CARD_TYPE.BONUS)
                         && bIsSelectResultCard[0] == true)
                    ||
                    ((cardType02 == MB_CARD_TYPE.Multy || cardType02 == MB_CARD_TYPE.BONUS)
                         && bIsSelectResultCard[1] == true)
                    )
                    prob += 30;

                if (bIsSelectResultCard[0] == false && bIsSelectResultCard[1] == false)
                    prob += 15;

                if (cardType == MB_CARD_TYPE.BONUS)
                    prob += 3;

                nRand = Random.Range(0, 100);
                if (nRand < prob)
                    ++temp;

                if (bIsSuperBegin == false)
                    LapVal[2] += temp;

                if (bIsSelectResultCard[2] == true)
                {
                    if (cardType == MB_CARD_TYPE.BONUS
                        || cardType == MB_CARD_TYPE.SUPER)
                    {
                        bIsSuperSlot = true;
                    }
                    else if (cardType == MB_CARD_TYPE.Multy)
                    {
                        bIsMulty = true;
                    }
                    else if (bIsLand == true)
                    {
                        ResultCoin = true;
                    }
                }
                break;
            }
        }

        // The popup is shown here if it is not already visible, so this relies on
        // m_objOtherBuildPop having been set by SetSlotCardSetting.
        if (m_objOtherBuildPop.activeSelf == false)
        {
            m_objOtherBuildPop.GetComponent<MBSimpleRoulette>().ResetEffect(e_type);
            m_objOtherBuildPop.SetActive(true);
        }

        if (MBTutorialManager.Instance().IsIngameTutorial == true)
        {
            // In the tutorial a non-empty nSelectCards replaces Result entirely, so its length is
            // the length DataSet receives.
            if (nSelectCards != null && nSelectCards.Length > 0)
            {
                Result = nSelectCards;
            }
        }

		// Land takes priority over coin: 0 means a land result, 1 a coin result, and 2 neither.
		int slotResultType = 0;
		if( bIsLand == true )
		{
			slotResultType = 0;
		}	
		else if( bIsCoin == true )
		{
			slotResultType = 1;
		}	
		else
		{
			slotResultType = 2;
		}

        // Aistate is written only for a bonus result or for land plus Multy, and keeps its earlier
        // value otherwise. Target and order are always written.
        if (bIsSuperSlot == true)
            MBGlobal.Instance().m_aiChatData.Aistate = FM_INGAME_AICHAT_STATE.BonusCard;
        else if (ResultCoin && bIsMulty)
            MBGlobal.Instance().m_aiChatData.Aistate = FM_INGAME_AICHAT_STATE.LandAndMulty;

        MBGlobal.Instance().m_aiChatData.AiTarget = FM_INGAME_CHAT_TARGET.MeAndOther;
        MBGlobal.Instance().m_aiChatData.AiOrder = (int)chessman.e_Order;

        m_objOtherBuildPop.GetComponent<MBSimpleRoulette>().DataSet(Result, LapVal, CardCount, e_type, bIsSlotCoin, bIsSlotHwatu, CardValue, slotResultType, bIsSuperBegin, CoinVal);
    }

	/// <summary>
	/// Returns false for the types 0, 1, 2, 11 and 12, and true for every other integer, negatives
	/// included.
	/// </summary>
	public bool IsDefaultCard(int _nCardType)
	{
		bool bIsCard = false;
		if(_nCardType == 0 || _nCardType == 1 || _nCardType == 2 ||
			_nCardType == 11 || _nCardType == 12)
		{
			bIsCard = false;
		}
		else
		{
			bIsCard = true;
		}
	
		return bIsCard;
	}

    /// <summary>
    /// Starts the spin with the card id stored by SetRouletteState's server path. It needs
    /// m_currentCardRoulette, which SetRouletteState(false) clears to null.
    /// </summary>
    public void SkipExpSetRoulette()
    {
        m_currentCardRoulette.SetRoulette(m_listHandDeckInfo, m_drawingCardID, rouletteSkip, ROULETTE_SPEED.NORMAL);
    }

	/// <summary>
	/// Linear search that returns the first card whose m_currentCardID matches, or null when none
	/// does or the list is empty.
	/// </summary>
	private MBInfoCard FindCardInfoByCurrentID(List<MBInfoCard> listInfoCard, byte _drawingCardID)
    {
        for (uint n = 0; n < listInfoCard.Count; n++)
        {
			MBInfoCard cardInfo = listInfoCard[ (int)n ];
			if( cardInfo.m_currentCardID == _drawingCardID ) {
				return listInfoCard[(int)n];
			}
		} 
        return null;
    }

    public void SetRouletteState(bool bShow)
    {
        if (bShow)
        {
            // The roulette is chosen from the first hand deck entry, so m_listHandDeckInfo must
            // not be empty. nCardType is that roulette index plus one.
            int nCardType = m_listHandDeckInfo[0].m_nRouletteType + 1;

            m_currentCardRoulette = m_CardRouletteList[m_listHandDeckInfo[0].m_nRouletteType];
            if ( null != m_renderTexture ) {
				MBChessMan chessman = GetCurrentChessMan();

				// The render texture is copied and placed over the scene's texture only for the
				// local player. Its visibility follows the result of CopyRenderTexture; for other
				// players it is hidden.
				if( chessman.e_UserType == USER_TPYE.MY ) {
					Scene013Game sceneGame = MBUtil.GetScene013Game();
					if( null != sceneGame ) {
						Vector3 target = sceneGame.m_texRenderTexture.transform.position;
						m_renderTexture.transform.position = new Vector3(target.x, target.y, m_renderTexture.transform.position.z);
						m_renderTexture.gameObject.SetActive(sceneGame.CopyRenderTexture(m_renderTexture));
        			}
				} else {
					m_renderTexture.gameObject.SetActive(false);
				}

				if( m_renderTexture.gameObject.activeSelf && null != MBUtil.GetScene013Game() ) {
					MBUtil.GetScene013Game().RenderTextureActive(true);
				}
            }

            // Outside the tutorial this is the first entry with m_nSelectCard == 1. In the
            // tutorial, the first entry whose m_blnChanceCard differs from the bonus number
            // selects nCardSelectNum rather than i. If nothing matches it stays 0.
            int nOneCardPos = 0;

            for (int i = 0; i < m_listHandDeckInfo.Count; i++)
            {
                if (m_listHandDeckInfo[i].m_nSelectCard == 1 && MBTutorialManager.Instance().IsIngameTutorial == false)
                {
                    nOneCardPos = i;
                    break;
                }
                else
                {
                    if (MBTutorialManager.Instance().IsIngameTutorial == true)
                    {
                        if (m_listHandDeckInfo[i].m_blnChanceCard != MBUtil.GetCardInfoBonusNum())
                        {
                            nOneCardPos = nCardSelectNum;
                            break;
                        }
                    }
                }
            }

            // When the roulette index is 4 (nCardType 5), a fireworks prefab is loaded under the
            // game scene and destroyed after 2 seconds.
            if (nCardType == 5)
            {
				GameObject goFireWarks = MBUtil.LoadPrefabOrigTransform(MBResConst.IN_GAME_PREFAB_PATH + "Firewarks_FFFFFF", MBGamePlayManager.Instance().m_SceneGame.gameObject, true, 1);
				MBGlobal.Instance().DelayFunc(2f, () =>
				{
					MBUtil.DestroyObject(goFireWarks);
				});
            }
            byte nCardID = m_listHandDeckInfo[nOneCardPos].m_currentCardID;

            // ccf:서버에서 이미 처리된 상태로 결과값이 들어오고 있으므로, true로 강제하지만, 원래는 false입니다.
            bool popUp = true;
            // Outside the tutorial the selected card id is sent to the server, and the hand deck
            // and id are stored for SkipExpSetRoulette. No spin starts here.
            if (MBTutorialManager.Instance().IsIngameTutorial == false)
            {
                if (popUp == true)
                {
                    MBNetworkTCP.Send_RoomEcho_SelectCard(m_listHandDeckInfo[nOneCardPos].m_currentCardID);

                    m_listInfoCard = m_listHandDeckInfo;

                    m_drawingCardID = nCardID;
                    bExpEffectSkip = true;
                }
                else
                {
                    m_currentCardRoulette.m_rouletteResultCard = FindCardInfoByCurrentID(m_listHandDeckInfo, nCardID);
                    m_currentCardRoulette.SetRoulette(m_listHandDeckInfo, nCardID, rouletteSkip, ROULETTE_SPEED.NORMAL);
                    bExpEffectSkip = false;
                }
            }
            else
            {
                // In the tutorial the spin starts locally and at once, with the result card looked
                // up from the hand deck by id.
                m_currentCardRoulette.m_rouletteResultCard = FindCardInfoByCurrentID(m_listHandDeckInfo, nCardID);
                m_currentCardRoulette.SetRoulette(m_listHandDeckInfo, nCardID, rouletteSkip, ROULETTE_SPEED.NORMAL);
                bExpEffectSkip = false;
            }
        }
        else
        {
            // Hiding stops any tween on the selected card, hides the roulette and drops both
            // references, so later calls that need m_currentCardRoulette find it null.
            if( null != m_SelectRouletteCard ) {
				iTween.Stop(m_SelectRouletteCard.gameObject);
            }
            m_SelectRouletteCard = null;

			if( null != m_currentCardRoulette ) {
				m_currentCardRoulette.HideCardRoulette();
			}
            m_currentCardRoulette = null;

            // The render texture is always hidden when the roulette closes.
            if ( null != m_renderTexture ) {
                m_renderTexture.gameObject.SetActive(false);
				if( m_renderTexture.gameObject.activeSelf && null != MBUtil.GetScene013Game() ) {
					MBUtil.GetScene013Game().RenderTextureActive(true);
				}
			}
        }
    }
}
