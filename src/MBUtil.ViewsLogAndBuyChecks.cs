/*
 * Shared static helpers for NGUI screens and purchases. They fill character and dice thumbnail
 * widgets from an MBUIBinder, lay out or remove the children of a scroll root by position, and
 * gate debug logging on MBBuildSetting.IS_DEBUG_MODE. They also reverse the byte order of numbers
 * on little-endian hosts and check whether the user has the currency or room for an item. The
 * inventory checks size a shortfall, pick a shop item from it and confirm with a popup, then chain
 * CheckForBuy into a RequestFuncBuyItem coroutine whose response runs the caller's onAdded.
 * PushNickNamePopup validates a typed name and reopens itself after each error popup closes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static partial class MBUtil
{
    /// <summary>
    /// The integer value of inputName is the key PushNickNamePopup uses to read the typed text from
    /// the popup's m_msgResponse.
    /// </summary>
    public static class MBDIC { public enum DIC_INPUT_NAME { inputName } }	// MBInputNamePopup's response keys

    /// <summary>
    /// Fills a thumbnail whose widgets are found by child name: Img, Frame, GradeBg, LvText,
    /// GradeText and Flag. Img, Frame, GradeBg and Flag are skipped when the binder lacks them.
    /// LvText is used without a lookup check, so the binder has to provide it.
    /// </summary>
    public static void SetCharacterSmallImg(MBUIBinder uiBinder, MBInfoCharacterData srcInfoChar, bool blnLvStr = true)
    {
        // A null character, a null binder or character data that resolves to null all return
        // before any widget is touched, so a partial fill never happens.
        if (srcInfoChar == null) { return; }
        if (uiBinder == null) { return; }

        MBCharacterData srcCharData = srcInfoChar.GetCharacterData();
        if (srcCharData == null) { return; }
        GameObject bgObj = GetCardFrame(srcInfoChar.GetCharacterData().m_eGrade);

        if (uiBinder.GetUI("Img") != null)
            uiBinder.GetUI("Img").GetComponent<UISprite>().spriteName = srcCharData.m_strThumbFile;
        // One grade suffix drives both sprites and the outline color below: a suffix s yields
        // cha_thumbnail_box_s for the frame and cha_thumbnail_lv_s for the level background.
        string strGradeFrameName = GetGradeFrameName(srcCharData);
        if (uiBinder.GetUI("Frame") != null)
            uiBinder.GetUI("Frame").GetComponent<UISprite>().spriteName = string.Format("cha_thumbnail_box_{0}", strGradeFrameName);
        if (uiBinder.GetUI("GradeBg") != null)
            uiBinder.GetUI("GradeBg").GetComponent<UISprite>().spriteName = string.Format("cha_thumbnail_lv_{0}", strGradeFrameName);
        if (blnLvStr)
        {
            uiBinder.GetUI("LvText").SetActive(true);
            // Label state persists on the component, so each branch sets applyGradient explicitly.
            // Without the false in the other branch, a label that once showed MAX would keep its
            // gradient on a normal level.
            if (srcInfoChar.IsLevelMax)
            {
                uiBinder.GetUI("LvText").GetComponent<UILabel>().text = string.Format("Lv.{0}", "MAX");
                uiBinder.GetUI("LvText").GetComponent<UILabel>().applyGradient = true;
                uiBinder.GetUI("LvText").GetComponent<UILabel>().gradientBottom = MBConstUI.characterMaxLevelLabel_gradientBottom;
                uiBinder.GetUI("LvText").GetComponent<UILabel>().gradientTop = MBConstUI.characterMaxLevelLabel_gradientTop;
            }
            else
            {
                // The stored level is zero-based and is shown one higher: m_nLevel 0 displays Lv.1
                // and 4 displays Lv.5.
                uiBinder.GetUI("LvText").GetComponent<UILabel>().text = string.Format("Lv.{0}", srcInfoChar.m_nLevel + 1);
                uiBinder.GetUI("LvText").GetComponent<UILabel>().applyGradient = false;
                uiBinder.GetUI("LvText").GetComponent<UILabel>().color = MBConstUI.characterLevelLabel_color;
            }
        }
        else
        {
            uiBinder.GetUI("LvText").SetActive(false);
        }

        MBNGUIUtil.SetLabelText(uiBinder.GetUI("GradeText"), srcInfoChar.GetCharacterData().gradeString);
        // GetGradeColor takes the same frame suffix as the sprites, so the outline of the grade
        // text always matches the frame chosen above.
        MBNGUIUtil.SetOutlineColor(uiBinder.GetUI("GradeText"), GetGradeColor(strGradeFrameName));
        if (uiBinder.GetUI("Flag") != null)
        {
            // Flag is assigned only when the object also carries a UISprite. The sprite name is
            // the nation sprite name used unchanged.
            UISprite uiSpriteFlag = uiBinder.GetUI<UISprite>("Flag");
            if (uiSpriteFlag != null)
                uiSpriteFlag.spriteName = MBNationData.GetNationSpriteName(srcInfoChar.m_eNation);
        }
    }

    /// <summary>
    /// Fills the same data into a binder addressed by index: 0 thumbnail, 1 border, 2 grade badge,
    /// 3 grade label, 4 level label, 5 flag, and 6 and 7 background tints. No slot is null-checked,
    /// so all eight must be bound with the components used here. Border and badge sprite names come
    /// from GetUserColorName of the grade, e.g. cha_border_ and cha_grade_ followed by that name.
    /// </summary>
    public static void SetCharacterSmallImgNew(MBUIBinder uiBinder, MBInfoCharacterData srcInfoChar, bool blnLvStr = true)
    {
        if (srcInfoChar == null) { return; }
        if (uiBinder == null) { return; }

        MBCharacterData srcCharData = srcInfoChar.GetCharacterData();
        if (srcCharData == null) { return; }
        GameObject bgObj = GetCardFrame(srcInfoChar.GetCharacterData().m_eGrade);

        uiBinder.GetUI(0).GetComponent<UISprite>().spriteName = srcCharData.m_strThumbFile;
        
        string strGradeFrameName = GetGradeFrameName(srcCharData);
        uiBinder.GetUI(1).GetComponent<UISprite>().spriteName = string.Format("cha_border_{0}", GetUserColorName(srcCharData.m_eGrade));
        uiBinder.GetUI(2).GetComponent<UISprite>().spriteName = string.Format("cha_grade_{0}", GetUserColorName(srcCharData.m_eGrade));
        if (blnLvStr)
        {
            uiBinder.GetUI(4).SetActive(true);
            var lv = uiBinder.GetUI(4).GetComponent<UILabel>();
            if (srcInfoChar.IsLevelMax)
            {
                // Unlike the name-addressed variant, the max case shows MAX without the Lv.
                // prefix, while other levels still show Lv. with the zero-based level plus one.
                lv.text = "MAX";
                lv.applyGradient = true;
                lv.gradientBottom = MBConstUI.characterMaxLevelLabel_gradientBottom;
                lv.gradientTop = MBConstUI.characterMaxLevelLabel_gradientTop;
            }
            else
            {
                lv.text = string.Format("Lv.{0}", srcInfoChar.m_nLevel + 1);
                lv.applyGradient = false;
                lv.color = MBConstUI.characterLevelLabel_color;
            }
        }
        else
        {
            uiBinder.GetUI(4).SetActive(false);
        }

        MBNGUIUtil.SetLabelText(uiBinder.GetUI(3), srcInfoChar.GetCharacterData().gradeString);
        // GetCharGradeColor is looked up by grade directly and cast to Color32 for the outline
        // setter.
        MBNGUIUtil.SetOutlineColor(uiBinder.GetUI(3), (Color32)GetCharGradeColor(srcCharData.m_eGrade));

        var uiSpriteFlag = uiBinder.GetUI(5).GetComponent<UISprite>();
        // Here the nation sprite name gets a flag_ prefix, so the atlas for this layout uses
        // different names than the one behind SetCharacterSmallImg.
        uiSpriteFlag.spriteName = "flag_" + MBNationData.GetNationSpriteName(srcInfoChar.m_eNation);
        var bgsprite1 = uiBinder.GetUI(6).GetComponent<UISprite>();
        // The two background tints are separate per-grade colors, so each grade can shade the card
        // in two tones.
        bgsprite1.color = GetCharBg1ColorByIdx(srcCharData.m_eGrade);
        var bgsprite2 = uiBinder.GetUI(7).GetComponent<UISprite>();
        bgsprite2.color = GetCharBg2ColorByIdx(srcCharData.m_eGrade);

    }

    /// <summary>
    /// Binder slots: 0 name label, 1 level label, 2 thumbnail, 4 a label that takes the level color
    /// when owned and the price when not, 5 a price-type selector. infoDiceData is dereferenced
    /// before any check, so it must not be null. bUseInGame true leaves slots 4 and 5 untouched, so
    /// an in-game binder can omit them. bUseState is not read in this method.
    /// </summary>
    public static void SetDiceInfo(MBUIBinder uiBinder, MBInfoDiceData infoDiceData, bool bUseState = true, bool bUseInGame = false)
    {
        MBDiceData srcDiceData = infoDiceData.GetDiceData();
        if (srcDiceData == null) { return; }

        uiBinder.GetUI(0).GetComponent<UILabel>().text = srcDiceData.m_strName;
        uiBinder.GetUI(2).GetComponent<UISprite>().spriteName = srcDiceData.m_strThumbFile;
        
        if (infoDiceData.IsRetain)
        {
            // 보유중
            if (infoDiceData.IsLevelMax)
            {
                // Max level uses the dice gradient constants and leaves slot 4 as it was.
                uiBinder.GetUI(1).GetComponent<UILabel>().text = string.Format("Lv.{0}", "MAX");
                uiBinder.GetUI(1).GetComponent<UILabel>().applyGradient = true;
                uiBinder.GetUI(1).GetComponent<UILabel>().gradientBottom = MBConstUI.diceMaxLevelLabel_gradientBottom;
                uiBinder.GetUI(1).GetComponent<UILabel>().gradientTop = MBConstUI.diceMaxLevelLabel_gradientTop;
            }
            else
            {
                // The zero-based level is shown plus one, e.g. m_nLevel 2 gives Lv.3.
                uiBinder.GetUI(1).GetComponent<UILabel>().text = string.Format("Lv.{0}", infoDiceData.m_nLevel + 1);
                if (!bUseInGame)
                {
                    uiBinder.GetUI(4).GetComponent<UILabel>().applyGradient = false;
                    uiBinder.GetUI(4).GetComponent<UILabel>().color = MBConstUI.diceLevelLabel_color;
                }
            }
        }
        else
        {
            // 미보유
            uiBinder.GetUI(1).GetComponent<UILabel>().text = null;
            if (!bUseInGame)
            {
                // The price is shown with thousands separators via GetCommaNumber. The selector
                // index is the raw MB_SHOP_TYPE_PRICE value, so the selector's entries have to
                // follow the enum's order.
                uiBinder.GetUI(4).GetComponent<UILabel>().text = GetCommaNumber(srcDiceData.m_nPrice);
                uiBinder.GetUI(5).GetComponent<MBUISelector>().SetActiveUI((int)srcDiceData.m_ePriceType);
            }
        }
    }

    /// <summary>
    /// Maps a price type to a currency icon sprite. Types without a case get a null sprite name.
    /// Nothing happens if the object is null or has no UISprite.
    /// </summary>
    public static void SetPriceType(GameObject objSrc, MB_SHOP_TYPE_PRICE eType)
    {
        if (objSrc == null) { return; }
        UISprite uiSprite = objSrc.GetComponent<UISprite>();
        if (uiSprite != null)
        {
            switch (eType)
            {
                case MB_SHOP_TYPE_PRICE.GOLD:
                    uiSprite.spriteName = "coin";
                    break;
                case MB_SHOP_TYPE_PRICE.DIAMOND:
                    uiSprite.spriteName = "jewel";
                    break;
                case MB_SHOP_TYPE_PRICE.FRIENDPOINT_GIFTBOX:
                    uiSprite.spriteName = "icon5";
                    break;
                case MB_SHOP_TYPE_PRICE.CASH:
                    uiSprite.spriteName = "ticket2";
                    break;
                case MB_SHOP_TYPE_PRICE.SNS_INVITE:
                    uiSprite.spriteName = "friend";
                    break;
                default:
                    uiSprite.spriteName = null;
                    break;
            }
        }
    }

    /// <summary>
    /// Inserts objToAdd among objRoot's children in positional order and lays every element out
    /// again in a line from vStartPos, spaced fDistanceBetweenElement apart. A negative nAddIdx
    /// appends at the end. An index above the current child count makes List.Insert throw before
    /// anything is reparented.
    /// </summary>
    public static void AddScrollElement(GameObject objRoot, GameObject objToAdd,MB_DIRECTION eDirection, Vector3 vStartPos, float fDistanceBetweenElement, int nAddIdx = -1)
    {
        if (objRoot == null || objToAdd == null) { return; }
        List<GameObject> listElement = new List<GameObject>();
        // Scale is captured before reparenting and restored after, because Unity's parent setter
        // keeps the world transform and would otherwise change localScale to compensate for the
        // new parent.
        Vector3 vScale = objToAdd.transform.localScale;
        for (int i = 0; i < objRoot.transform.childCount; i++)
        {
            listElement.Add(objRoot.transform.GetChild(i).gameObject);
        }

        // Sorting gives the current visual order: x ascending for HORIZON and y descending for
        // VERTICAL, so index 0 is the leftmost or topmost child.
        switch (eDirection)
        {
            case MB_DIRECTION.HORIZON:
                {
                    listElement.Sort((GameObject obj_1, GameObject obj_2) =>
                    {
                        return obj_1.transform.localPosition.x.CompareTo(obj_2.transform.localPosition.x);
                    });
                }
                break;
            case MB_DIRECTION.VERTICAL:
                {
                    listElement.Sort((GameObject obj_1, GameObject obj_2) =>
                    {
                        return obj_2.transform.localPosition.y.CompareTo(obj_1.transform.localPosition.y);
                    });
                }
                break;
        }
        // With three children and nAddIdx -1, the new element goes to index 3, after the last one.
        if (nAddIdx < 0) { nAddIdx = listElement.Count; }
        listElement.Insert(nAddIdx, objToAdd);
        objToAdd.transform.parent = objRoot.transform;
        objToAdd.transform.localScale = vScale;
        // Positions are rebuilt from scratch, so earlier gaps or overlaps are removed. With
        // vStartPos (0,0,0) and spacing 100, HORIZON gives x 0, 100, 200. VERTICAL adds i times
        // the spacing to y, so a spacing of -80 gives y 0, -80, -160 down the list.
        for(int i = 0; i < listElement.Count; i++)
        {
            switch(eDirection)
            {
                case MB_DIRECTION.HORIZON:
                    {
                        listElement[i].transform.localPosition = new Vector3(vStartPos.x + (i * fDistanceBetweenElement), vStartPos.y, vStartPos.z);
                    }
                    break;
                case MB_DIRECTION.VERTICAL:
                    {
                        listElement[i].transform.localPosition = new Vector3(vStartPos.x, vStartPos.y + (i * fDistanceBetweenElement), vStartPos.z);
                    }
                    break;
            }
        }

        while (listElement.Count > 0)
        {
            listElement.RemoveAt(0);
        }
        listElement.Clear();

        // objRoot must have a parent, because the panel lookup goes through
        // objRoot.transform.parent. A UIPanel found there is refreshed so NGUI redraws the moved
        // widgets.
        if (objRoot.transform.parent.gameObject.GetComponent<UIPanel>() != null)
        {
            objRoot.transform.parent.gameObject.GetComponent<UIPanel>().Refresh();
        }
    }

    /// <summary>
    /// Removes objToRemove and shifts each later element into its predecessor's position, closing
    /// the gap without recomputing spacing. The sort matches AddScrollElement, so both agree on
    /// order. objRoot needs at least one child because element 0 is read before the search. If
    /// objToRemove is not among the children, no element moves, but it is still detached and
    /// destroyed.
    /// </summary>
    public static void RemoveScrollElement(GameObject objRoot, GameObject objToRemove, MB_DIRECTION eDirection)
    {
        if (objRoot == null || objToRemove == null) { return; }
        List<GameObject> listElement = new List<GameObject>();
        for (int i = 0; i < objRoot.transform.childCount; i++)
        {
            listElement.Add(objRoot.transform.GetChild(i).gameObject);
        }
        
        switch (eDirection)
        {
            case MB_DIRECTION.HORIZON:
                {
                    listElement.Sort((GameObject obj_1, GameObject obj_2) =>
                    {
                        return obj_1.transform.localPosition.x.CompareTo(obj_2.transform.localPosition.x);
                    });
                }
                break;
            case MB_DIRECTION.VERTICAL:
                {
                    listElement.Sort((GameObject obj_1, GameObject obj_2) =>
                    {
                        return obj_2.transform.localPosition.y.CompareTo(obj_1.transform.localPosition.y);
                    });
                }
                break;
        }
        bool bFind = false;
        Vector3 vTmp = listElement[0].transform.localPosition;
        // Once the target is found its position is held, and each later element takes the held
        // position and passes its own on. With positions 0, 100, 200, 300 and the element at 100
        // removed, the third element moves to 100 and the fourth to 200.
        for (int i = 0; i < listElement.Count; i++)
        {
            if (listElement[i] == objToRemove)
            {
                bFind = true;
                vTmp = listElement[i].transform.localPosition;
                continue;
            }
            else if (bFind)
            {
                Vector3 vTmpSub = vTmp;
                vTmp = listElement[i].transform.localPosition;
                listElement[i].transform.localPosition = vTmpSub;
            }
        }
        while (listElement.Count > 0)
        {
            listElement.RemoveAt(0);
        }
        listElement.Clear();

        // Detaching first takes the object out of objRoot at once. Destroy only completes after
        // the current frame, so without this a later call in the same frame would still count it
        // as a child.
        objToRemove.transform.parent = null;
        GameObject.Destroy(objToRemove);

        if (objRoot.transform.parent.gameObject.GetComponent<UIPanel>() != null)
        {
            objRoot.transform.parent.gameObject.GetComponent<UIPanel>().Refresh();
        }
    }

    /// <summary>
    /// Writes to the Unity console only when IS_DEBUG_MODE is true. Otherwise the call does
    /// nothing.
    /// </summary>
    public static void Log(string str_Text)
    {
        if (MBBuildSetting.IS_DEBUG_MODE == false)
            return;

        Debug.Log(str_Text);
    }

    public static void LogError(string str_Text)
    {
        // Same gate as Log. In non-debug builds even errors are not written.
        if (MBBuildSetting.IS_DEBUG_MODE == false)
            return;

        Debug.LogError(str_Text);
    }

    /// <summary>
    /// In debug mode, also builds an MBLog entry with a count of 1 and no stack trace and adds it
    /// to the main frame's on-screen log, so MBGlobal's m_MainFrame must exist. The logType is kept
    /// only on the entry; the console line always uses Debug.Log.
    /// </summary>
    public static void LogScreen(string str_Text, LogType logType = LogType.Log)
    {
        if (MBBuildSetting.IS_DEBUG_MODE == false)
            return;

        Debug.Log(str_Text);
        MBLog log = new MBLog()
        {
            message = str_Text,
            stackTrace = null,
            type = logType,
            logCnt = 1
        };
        MBGlobal.Instance().m_MainFrame.AddScreenLog(log);
    }

    /// <summary>
    /// endian 변환
    /// </summary>
    public static void ConvertEndian(ref Int16 pInt16Value)
    {
        // Reverses the bytes only on little-endian hosts, so a value is converted to or from
        // big-endian order. On a big-endian host it is already in that order and is left
        // unchanged. For example, Int16 0x0102 (258) becomes 0x0201 (513). Applying the call twice
        // restores the original value.
        if (!BitConverter.IsLittleEndian)
            return;

        byte[] byteArray = BitConverter.GetBytes(pInt16Value);
        Array.Reverse(byteArray);

        pInt16Value = BitConverter.ToInt16(byteArray, 0);
    }

    /// <summary>
    /// endian 변환
    /// </summary>
    public static void ConvertEndian(ref UInt16 pUInt16Value)
    {
        // Same reversal for two unsigned bytes: 0x00FF (255) becomes 0xFF00 (65280).
        if (!BitConverter.IsLittleEndian)
            return;

        byte[] byteArray = BitConverter.GetBytes(pUInt16Value);
        Array.Reverse(byteArray);

        pUInt16Value = BitConverter.ToUInt16(byteArray, 0);
    }

    /// <summary>
    /// endian 변환
    /// </summary>
    public static void ConvertEndian(ref Int32 pInt32Value)
    {
        // For four bytes, 1 (0x00000001) becomes 0x01000000, which is 16777216.
        if (!BitConverter.IsLittleEndian)
            return;

        byte[] byteArray = BitConverter.GetBytes(pInt32Value);
        Array.Reverse(byteArray);

        pInt32Value = BitConverter.ToInt32(byteArray, 0);
    }

    /// <summary>
    /// endian 변환
    /// </summary>
    public static void ConvertEndian(ref UInt32 pUint32Value)
    {
        // Unsigned four-byte form of the same swap. The reversed bit pattern is read back without
        // sign handling.
        if (!BitConverter.IsLittleEndian)
            return;

        byte[] byteArray = BitConverter.GetBytes(pUint32Value);
        Array.Reverse(byteArray);

        pUint32Value = BitConverter.ToUInt32(byteArray, 0);
    }

    /// <summary>
    /// endian 변환
    /// </summary>
    public static void ConvertEndian(ref Int64 pInt64Value)
    {
        // Eight-byte swap. The reversed bytes can turn a small positive number into a negative one
        // when the top byte gets its high bit set.
        if (!BitConverter.IsLittleEndian)
            return;

        byte[] byteArray = BitConverter.GetBytes(pInt64Value);
        Array.Reverse(byteArray);

        pInt64Value = BitConverter.ToInt64(byteArray, 0);
    }

    /// <summary>
    /// endian 변환
    /// </summary>
    public static void ConvertEndian(ref UInt64 pUint64Value)
    {
        // Unsigned eight-byte form of the same swap.
        if (!BitConverter.IsLittleEndian)
            return;

        byte[] byteArray = BitConverter.GetBytes(pUint64Value);
        Array.Reverse(byteArray);

        pUint64Value = BitConverter.ToUInt64(byteArray, 0);
    }

    /// <summary>
    /// Reverses the eight IEEE 754 bytes of the double, so the bit pattern is swapped, not the
    /// numeric value. The intermediate result is generally not a meaningful number until it is
    /// swapped back.
    /// </summary>
    public static void ConvertEndian(ref double pDoubleValue)
    {
        if (!BitConverter.IsLittleEndian)
            return;

        byte[] byteArray = BitConverter.GetBytes(pDoubleValue);
        System.Array.Reverse(byteArray);

        pDoubleValue = BitConverter.ToDouble(byteArray, 0);
    }

    /// <summary>
    /// While detached, localScale equals world scale, so assigning it there sets the world scale.
    /// Reattaching with the parent setter keeps that world scale and converts it into the parent's
    /// local space. targetObject must not be null.
    /// </summary>
    public static void SetWorldScale(GameObject targetObject, Vector3 vWorldScale)
    {
        Transform originParent = targetObject.transform.parent;
        targetObject.transform.parent = null;
        targetObject.transform.localScale = vWorldScale;
        targetObject.transform.parent = originParent;
    }

    /// <summary>
    /// Decides whether num more characters fit. Above MBDesignData.characterInvenCntMax it shows a
    /// cap popup. With num 0 (a plain expansion request) or a shortfall, it offers a slot expansion
    /// item. Otherwise it calls onSuccess at once. After a purchase only onAdded runs, and only on
    /// a successful response; onSuccess is not called on that path.
    /// </summary>
    public static void CheckForBuyCharacterInven(int num, Action onSuccess = null, Action onAdded = null)
    {
        MBUserInfo user = MBUserInfo.Instance;
        // lackNum counts missing slots: 40 characters, num 3 and 42 slots give 1. Zero or less
        // means there is room.
        int lackNum = user.listCharacter.Count + num - user.m_nCharacterSlotNumber;
        if (user.listCharacter.Count + num > MBDesignData.characterInvenCntMax)
        {
            //최대 슬롯 이상
            MBBasicBtn1Popup popup = MBUIStateManager.Instance.PushPopupBasic1BtnOk(MBText.reward_lackdeckspace_title, MBText.character_slot_max_text, 2, (int)MB_BTN_TEXT_TYPE.OK, false, false, false);
            popup.GetComponent<UIPanel>().sortingOrder = 12;
        }
        else if (num == 0 || lackNum > 0)
        {
            MBShopItem item = null;
            MBBasicBtn1Popup popup = null;
            if (num == 0)
            {
                // For num 0 the smallest expansion item, index 0, is offered.
                item = MBGlobal.Instance().CharInvenItem(0);
                popup = MBUIStateManager.Instance.PushPopupBasic2BtnOkOrCancel(MBText.carddeck_slot_add_title, string.Format(MBText.carddeck_slot_add_text, item.GetPriceTypeString(), item.nPrice, item.nCount), false, true);
            }
            else
            {
                // Every five missing slots step to the next expansion item: lackNum 1 to 5 gives
                // index 0 and 6 to 10 gives index 1.
                int idx = (lackNum - 1) / 5;
                item = MBGlobal.Instance().CharInvenItem(idx);
                MBSoundManager.Instance().PlayOneShot("lack_source");
                popup = MBUIStateManager.Instance.PushPopupBasic2BtnOkOrCancel(MBText.carddeck_slot_add_title, string.Format(MBText.character_slot_lack_add_text, item.GetPriceTypeString(), item.nPrice, item.nCount, lackNum), false, false);
            }

            // Confirming first checks the user's balance against nPriceSale, while the popup text
            // shows nPrice. Only if the user can pay is the buy request started as a coroutine on
            // MBNetworkHTTP. Its onDone shows a success popup with the added count and then calls
            // onAdded. A failed response shows nothing here.
            popup.m_onBtn0 = () =>
            {
                CheckForBuy(item.eTypePrice, item.nPriceSale, () =>
                {
                    Debug.Log5("### Inventory Buy: " + item.eTypeItem.ToString());
                    BuyItemResponse kResponse = new BuyItemResponse();
                    kResponse.onDone = (NetResponse result) =>
                    {
                        if (result.isSuccess())
                        {
                            MBPopupLayer tempPop = MBUIStateManager.Instance.PushPopupBasic1BtnOk(MBText.carddeck_slot_add_title, string.Format(MBText.carddeck_slot_expand_success, item.nCount), 2, (int)MB_BTN_TEXT_TYPE.OK, false, false, false);
                            if (onAdded != null)
                            {
                                onAdded();
                            }
                        }
                    };
                    MBNetworkHTTP.Instance().StartCoroutine(MBNetworkHTTP.Instance().RequestFuncBuyItem(item, kResponse));
                });
            };
        }else
        {
            if (onSuccess != null)
            {
                onSuccess();
            }
        }
    }
    /// <summary>
    /// Same flow as the character check, for listCard and m_nCardSlotNumber, with items from
    /// BuildingInvenItem. Here the cap popup is triggered by the current slot count instead of a
    /// design maximum. The closure keeps item, so the confirm button buys exactly the item named in
    /// the popup text.
    /// </summary>
    public static void CheckForBuyCardInven(int num, Action onSuccess = null, Action onAdded = null)
    {
        MBUserInfo user = MBUserInfo.Instance;
        int lackNum = user.listCard.Count + num - user.m_nCardSlotNumber;
        if (user.listCard.Count + num > MBUserInfo.Instance.m_nCardSlotNumber)
        {
            //최대 슬롯 이상
            MBBasicBtn1Popup popup = MBUIStateManager.Instance.PushPopupBasic1BtnOk(MBText.reward_lackdeckspace_title, MBText.carddeck_slot_max_text, 2, (int)MB_BTN_TEXT_TYPE.OK, false, false, false);
        }
        else if (num == 0 || lackNum > 0)
        {
            MBShopItem item = null;
            MBBasicBtn1Popup popup = null;
            if (num == 0)
            {
                item = MBGlobal.Instance().BuildingInvenItem(0);
                popup = MBUIStateManager.Instance.PushPopupBasic2BtnOkOrCancel(MBText.carddeck_slot_add_title, string.Format(MBText.carddeck_slot_add_text, item.GetPriceTypeString(), item.nPrice, item.nCount), false, false);
            }
            else
            {
                // Same banding as the character version: five missing slots per item index.
                int idx = (lackNum - 1) / 5;
                item = MBGlobal.Instance().BuildingInvenItem(idx);
                MBSoundManager.Instance().PlayOneShot("lack_source");
                popup = MBUIStateManager.Instance.PushPopupBasic2BtnOkOrCancel(MBText.carddeck_slot_add_title, string.Format(MBText.carddeck_slot_lack_add_text, item.GetPriceTypeString(), item.nPrice, item.nCount, lackNum), false, false);
            }

            popup.m_onBtn0 = () =>
            {
                // The purchase chain is the same as for characters: balance check, then the buy
                // coroutine, then onAdded after a successful response.
                CheckForBuy(item.eTypePrice, item.nPriceSale, () =>
                {
                    BuyItemResponse kResponse = new BuyItemResponse();
                    kResponse.onDone = (NetResponse result) =>
                    {
                        if (result.isSuccess())
                        {
                            MBPopupLayer tempPop = MBUIStateManager.Instance.PushPopupBasic1BtnOk(MBText.carddeck_slot_add_title, string.Format(MBText.carddeck_slot_expand_success, item.nCount), 2, (int)MB_BTN_TEXT_TYPE.OK, false, false, false);
                            if (onAdded != null)
                            {
                                onAdded();
                            }
                        }
                    };
                    MBNetworkHTTP.Instance().StartCoroutine(MBNetworkHTTP.Instance().RequestFuncBuyItem(item, kResponse));
                });
            };
        }
        else
        {
            if (onSuccess != null)
            {
                onSuccess();
            }
        }
    }

    /// <summary>
    /// Compares the balance for ePriceType with price. CASH always succeeds without a check. A type
    /// not listed leaves owned at 0, so it succeeds only for a price of 0 or less. On a shortage it
    /// plays a sound, calls onFail, then pushes a currency-specific popup. The DIAMOND and GOLD
    /// popups get a confirm action that opens the gem or gold shop. onAddPop receives the pushed
    /// popup, or null for a type without one.
    /// </summary>
    public static void CheckForBuy(MB_SHOP_TYPE_PRICE ePriceType, int price, Action onSuccess, Action onFail = null, Action<MBPopupLayer> onAddPop = null)
    {
        MBUserInfo user = MBUserInfo.Instance;
        int owned = 0;
        switch (ePriceType)
        {
            case MB_SHOP_TYPE_PRICE.DIAMOND:
                owned = user.nDiamond.Val;
                break;
            case MB_SHOP_TYPE_PRICE.FRIENDPOINT_GIFTBOX:
                owned = user.nGiftBox;
                break;
            case MB_SHOP_TYPE_PRICE.GOLD:
                owned = user.nGold.Val;
                break;
            case MB_SHOP_TYPE_PRICE.CASH:
                if (onSuccess != null)
                {
                    onSuccess();
                }
                return;
        }

        // lack is the balance left after paying, and equality counts as enough: 120 gold against a
        // price of 100 leaves 20 and succeeds, while 80 leaves -20 and fails.
        int lack = owned - price;
        if (lack >= 0)
        {
            if (onSuccess != null)
            {
                onSuccess();
            }
        }
        else
        {
            MBSoundManager.Instance().PlayOneShot("lack_source");
            if (onFail != null)
            {
                onFail();
            }
            string msg;
            MBPopupLayer pop = null;
            MBBasicBtn2Popup pop2 = null;
            switch (ePriceType)
            {
                case MB_SHOP_TYPE_PRICE.DIAMOND:
                    msg = MBText.popup_lack_dia_text;
                    pop2 = MBUIStateManager.Instance.PushPopupBasic2BtnOkOrCancel(MBText.popup_lack_dia_title, msg);
                    pop2.m_onBtn0 = () =>
                    {
                        Scene400Store1.GoGemShop(true, true, price);
                    };
                    pop = pop2;
                    break;
                case MB_SHOP_TYPE_PRICE.FRIENDPOINT_GIFTBOX:
                    // The friend-point shortage popup has a single OK button and no shop link.
                    pop = MBUIStateManager.Instance.PushPopupBasic1BtnOk(MBText.popup_lack_friendpoint_title, MBText.popup_lack_friendpoint_text, true);
                    break;
                case MB_SHOP_TYPE_PRICE.GOLD:
                    msg = MBText.popup_lack_gold_text;
                    pop2 = MBUIStateManager.Instance.PushPopupBasic2BtnOkOrCancel(MBText.popup_lack_gold_title, msg);
                    pop2.m_onBtn0 = () =>
                    {
                        Scene400Store1.GoGoldShop(true, true);
                    };
                    pop = pop2;
                    break;
            }
            if (onAddPop != null)
            {
                onAddPop(pop);
            }
        }
    }

    /// <summary>
    /// Returns the result instead of taking callbacks. It also handles GAME_MONEY and TROPHY. On a
    /// shortage it pushes a popup before returning false; CASH returns true at once.
    /// </summary>
    public static bool CheckForBuy(MB_SHOP_TYPE_PRICE ePriceType, double price)
    {
        MBUserInfo user = MBUserInfo.Instance;
        double owned = 0;
        switch (ePriceType)
        {
            case MB_SHOP_TYPE_PRICE.DIAMOND:
                owned = Convert.ToDouble(user.nDiamond.Val);
                break;
            case MB_SHOP_TYPE_PRICE.FRIENDPOINT_GIFTBOX:
                owned = System.Convert.ToDouble(user.nGiftBox);
                break;
            case MB_SHOP_TYPE_PRICE.GOLD:
                owned = Convert.ToDouble(user.nGold.Val);
                break;
            case MB_SHOP_TYPE_PRICE.GAME_MONEY:
                // Both game-money pools count toward the price: 500 in hand plus 300 in the safe
                // covers a price of 800.
                owned = user.dGame_Money + user.dGame_Safe_Money;
                break;
            case MB_SHOP_TYPE_PRICE.TROPHY:
                // TROPHY compares against the competition design's trophy value, not a per-user
                // balance.
                owned = System.Convert.ToDouble(MBDesignData.m_CompetitionDesign.trophy);
                break;
            case MB_SHOP_TYPE_PRICE.CASH:
                return true;
        }

        double lack = owned - price;
        if (lack >= 0)
        {
            return true;
        }
        else
        {
            MBSoundManager.Instance().PlayOneShot("lack_source");
            string msg;
            MBBasicBtn2Popup pop = null;
            switch (ePriceType)
            {
                case MB_SHOP_TYPE_PRICE.DIAMOND:
                    msg = MBText.popup_lack_dia_text;
                    pop = MBUIStateManager.Instance.PushPopupBasic2BtnOkOrCancel(MBText.popup_lack_dia_title, msg);
                    pop.m_onBtn0 = () =>
                    {
                        // Convert.ToInt32 rounds to the nearest integer with halves to even, so
                        // 2.5 becomes 2 and 3.5 becomes 4 before the gem shop opens.
                        Scene400Store1.GoGemShop(true, true, Convert.ToInt32(price));
                    };
                    break;
                case MB_SHOP_TYPE_PRICE.FRIENDPOINT_GIFTBOX:
                    MBPopupLayer pop1 = MBUIStateManager.Instance.PushPopupBasic1BtnOk(MBText.popup_lack_friendpoint_title, MBText.popup_lack_friendpoint_text, true);
                    break;
                case MB_SHOP_TYPE_PRICE.GOLD:
                    msg = MBText.popup_lack_gold_text;
                    pop = MBUIStateManager.Instance.PushPopupBasic2BtnOkOrCancel(MBText.popup_lack_gold_title, msg);
                    pop.m_onBtn0 = () =>
                    {
                        Scene400Store1.GoGoldShop(true, true);
                    };
                    break;
                case MB_SHOP_TYPE_PRICE.GAME_MONEY:
                    msg = MBText.main_info_money_system;
                    // The GAME_MONEY popup has an empty title and no confirm action, so both
                    // buttons only close it.
                    pop = MBUIStateManager.Instance.PushPopupBasic2BtnOkOrCancel(string.Empty, msg);
                    break;
            }
            return false;
        }
    }

    /// <summary>
    /// Uses the same affordability rule as the callback CheckForBuy, including immediate success
    /// for CASH. Its shortage popups only notify: each has one OK button, no shop link, and nothing
    /// is returned to the caller.
    /// </summary>
    public static void CheckForBuy_OnlyNtf(MB_SHOP_TYPE_PRICE ePriceType, int price, Action onSuccess, Action onFail = null)
    {
        MBUserInfo user = MBUserInfo.Instance;
        int owned = 0;
        switch (ePriceType)
        {
            case MB_SHOP_TYPE_PRICE.DIAMOND:
                owned = user.nDiamond.Val;
                break;
            case MB_SHOP_TYPE_PRICE.FRIENDPOINT_GIFTBOX:
                owned = user.nGiftBox;
                break;
            case MB_SHOP_TYPE_PRICE.GOLD:
                owned = user.nGold.Val;
                break;
            case MB_SHOP_TYPE_PRICE.CASH:
                if (onSuccess != null)
                {
                    onSuccess();
                }
                return;
        }

        int lack = owned - price;
        if (lack >= 0)
        {
            if (onSuccess != null)
            {
                onSuccess();
            }
        }
        else
        {
            MBSoundManager.Instance().PlayOneShot("lack_source");
            if (onFail != null)
            {
                onFail();
            }
            string msg;
            switch (ePriceType)
            {
                case MB_SHOP_TYPE_PRICE.DIAMOND:
                    msg = MBText.popup_lack_text_dia;
                    MBUIStateManager.Instance.PushPopupBasic1BtnOk(MBText.popup_lack_dia_title, msg, 2, (int)MB_BTN_TEXT_TYPE.OK, false, true, false);
                    break;
                case MB_SHOP_TYPE_PRICE.FRIENDPOINT_GIFTBOX:
                    MBUIStateManager.Instance.PushPopupBasic1BtnOk(MBText.popup_lack_friendpoint_title, MBText.popup_lack_friendpoint_text, true);
                    break;
                case MB_SHOP_TYPE_PRICE.GOLD:
                    msg = MBText.popup_lack_text_gold;
                    MBUIStateManager.Instance.PushPopupBasic1BtnOk(MBText.popup_lack_gold_title, msg, 2, (int)MB_BTN_TEXT_TYPE.OK, false, true, false);
                    break;
            }
        }
    }

    /// <summary>
    /// Splits a cash amount into counts of small (grey) and large (gold) coin bundles. The amount
    /// is divided by 10000 and banded: under 100 uses only small bundles, under 1000 fills large
    /// bundles first and gives the remainder to small ones, up to 5000 uses only large ones, and
    /// above that large is set to 50. Each band writes only the outputs it names, so the other ref
    /// keeps whatever the caller passed in.
    /// </summary>
    public static void CalcBundleCount(double _dCash, ref int _nMoney, ref int _nGold)
    {
        // The cast truncates: a cash amount of 1,999,999 becomes 199 and falls in the small-only
        // band.
        int temp_Cash = (int)(_dCash / 10000);
        if (temp_Cash < 100 )
        {
            // 소량이면 코인(회색)
            _nMoney = temp_Cash / MBConst.MONEYBUNDLE_UNIT_SMALL;
        }
        else if (temp_Cash < 1000)
        {
            // 코인(회색) + 코인(금색)
            _nGold = temp_Cash / MBConst.MONEYBUNDLE_UNIT_LARGE;       // 금색
            // Removes the value held by the large bundles, so only the remainder is split into
            // small bundles. A remainder smaller than the small unit yields 0 small bundles.
            temp_Cash -= (_nGold * MBConst.MONEYBUNDLE_UNIT_LARGE);
            _nMoney = temp_Cash / MBConst.MONEYBUNDLE_UNIT_SMALL;      // 회색
        }
        else if (temp_Cash < 2000)
        {
            _nGold = temp_Cash / MBConst.MONEYBUNDLE_UNIT_LARGE;
        }
        else if (temp_Cash <= 5000)
        {
            _nGold = temp_Cash / MBConst.MONEYBUNDLE_UNIT_LARGE;
        }
        else
        {
            _nGold = 50;
            Debug.LogWarning("devuser - You are so rich!!! --- " + _dCash + " :: " + Time.realtimeSinceStartup );
        }

        // The cap applies after every band, so the 50 set for very large amounts always ends as
        // 20.
        if (_nGold > 20)
        {
            _nGold = 20;
        }
    }

    /// <summary>
    /// Opens a name popup prefilled with the current nickname. On confirm, the name is checked for
    /// length, then allowed characters, then banned words, and the first failure shows an error
    /// popup. Closing the error popup reopens a fresh name popup with the same callbacks, so the
    /// loop continues until a name passes and onInputName receives it. Only the first popup is
    /// returned; the popups reopened after errors are not.
    /// </summary>
    public static MBInputNamePopup PushNickNamePopup(Action<string> onInputName, Action xBtnAction = null)
    {
        MBBasicBtn1Popup popupError = null;
        MBInputNamePopup popup = MBUIStateManager.Instance.PushInputNamePopup(
                    MBText.popup_input_name_title,
                    MBText.popup_input_warning_text,
                    MBUserInfo.Instance.strNickname);
        popup.m_onBtn0 = () =>
        {
            // The typed text is read by the inputName key, with an empty string as the default
            // when no entry exists.
            string name = popup.m_msgResponse.GetData((int)MBDIC.DIC_INPUT_NAME.inputName, string.Empty);
            if(MBUtil.CheckNameLength(name) == false)
            {
                popupError = MBUIStateManager.Instance.PushPopupBasic1BtnOk(MBText.popup_input_text_error_title, MBText.popup_input_text_error_message_novalue, 2, (int)MB_BTN_TEXT_TYPE.OK, false, false, false);
                popupError.onCloseStart = () =>
                    {
                        PushNickNamePopup(onInputName, xBtnAction);
                    };

                // Each error popup is stored on Scene002Title, so that scene holds the one
                // currently shown. A later error replaces the stored reference.
                Scene002Title.m_nickNameErrorPopup = popupError;
            }
            else if(MBUtil.CheckAvailablecharacters(name) == false)
            {
                popupError = MBUIStateManager.Instance.PushPopupBasic1BtnOk(MBText.popup_input_text_error_title, MBText.popup_input_text_error_message_banned, 2, (int)MB_BTN_TEXT_TYPE.OK, false, false, false);
                popupError.onCloseStart = () =>
                    {
                        PushNickNamePopup(onInputName, xBtnAction);
                    };

                Scene002Title.m_nickNameErrorPopup = popupError;
            }
            else if (MBUtil.CheckSlang(name)==false)
            {
                popupError = MBUIStateManager.Instance.PushPopupBasic1BtnOk(MBText.popup_input_text_error_title, MBText.popup_input_text_error_message_banned, 2, (int)MB_BTN_TEXT_TYPE.OK, false, false, false);
                popupError.onCloseStart = () =>
                {
                    PushNickNamePopup(onInputName, xBtnAction);
                };

                Scene002Title.m_nickNameErrorPopup = popupError;
            }            
            else
            {
                // onInputName is called only for a name that passed all three checks, and it is
                // not null-checked, so callers must supply it.
                onInputName(name);
            }
        };
        // xBtnAction goes to the close button here and is passed unchanged to every reopened
        // popup, so closing at any step runs the same action.
        popup.SetXBtn(xBtnAction);
        return popup;
    }
}
