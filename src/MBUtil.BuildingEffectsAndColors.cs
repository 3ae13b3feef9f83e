/*
 * Coroutines and lookups for the building-card UI. PlayBuildingLevelUp drives an experience bar
 * across one or more level boundaries. At each gained level it calls PlayBuildingLevelUpEffect,
 * and it calls StartCardBuildingLevelUp_PassPrice to scroll a column of price labels from the old
 * price to the new one. Every nested coroutine is started on MBGlobal's main frame, so each yield
 * return waits for the inner one to finish. StartBalloonRentPrice, StartBoardSamePrice and
 * StartBoardPrice are standalone variants: each fills a price grid, scrolls it with a position
 * tween, pulses the final label with a scale tween, then runs a callback. The remaining functions
 * map a user, seat or team index to a sprite name or color. Shared state is limited to the UI
 * objects passed in and the tuning values read from MBGlobal's building config.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;
using LitJson;


public static partial class MBUtil
{
    #region Building

    #region Balloon
    //Common Upgrade 전용(MBIndexIngameUI node 영역) 
    // 814 836 숫자 값에 따라 바뀌는 영역이 다함
    public static IEnumerator PlayBuildingLevelUp(MBInfoCard srcInfo, MBUIBinder binder, int expFrom, int expTo, float durationLevelUp = 0.6f, System.Action onLevelUp = null, System.Action onLevelUpComplete = null, System.Action onEnd = null, bool bIngame = false, bool bFastLevelup = false, bool enablePriceScrolling = true, bool isSimpleMode = false, float delay = 0f, bool enableLevelUpEffect = true, int initPrice = -1)
    {
        // Animates a card's level-up from expFrom to expTo. It reads level and progress from the
        // card's experience table and fills bar 10 one level at a time. It fires onLevelUp for
        // each level gained and onLevelUpComplete on reaching the target, then scrolls the price
        // column before onEnd. The displayed level is the internal level plus one.
        MBCard card = srcInfo.GetCard();
        int expType = card.m_nExpType;

        // The experience table depends on both the card's exp type and its grade, and every level
        // and progress value below comes from it.
        MBDataExp expData = MBCard.GetExpData(expType, srcInfo.grade);

        int priceUnitMin = 1000; // 애니메이션의 가격 스크롤 단위
        int expCurrent = expFrom;
        // Levels are derived from total experience. A gain that crosses several thresholds gives
        // levelTo above levelFrom, and the loop below runs once per level crossed.
        int levelFrom = expData.GetLevel(expFrom);
        int levelTo = expData.GetLevel(expTo);
        int levelCurrent = levelFrom;

        // Simple mode starts at the target, so the loop below makes a single pass with no
        // partial-level filling.
        if (isSimpleMode)
        {
            expCurrent = expTo;
            levelCurrent = levelTo;
        }

        binder.SetActive(10, true);
        // Element 17 is shown only outside simple mode. Element 23 starts hidden and is only
        // re-enabled on the pass that reaches max level.
        binder.SetActive(17, !isSimpleMode);

        binder.SetActive(23, false);
        //-----------------------(814, 836 숫자 값에 따라 바뀌는 영역들) ----------------

        int displayExpFrom = expCurrent - expData.GetExp(levelCurrent);
        // Both display values are experience inside the current level. Example: a level that
        // starts at 100 exp and needs 50 more, with expFrom 120 and expTo 200, gives 20 and 100.
        // So from is 0.4 and to is 2.0 before the clamp to 1, because the gain spills into the
        // next level.
        int displayExpTo = expTo - expData.GetExp(levelCurrent);
        int displayExpMax = expData.GetExpToNext(levelCurrent);
        float from = (float)displayExpFrom / (float)displayExpMax;
        float to = (float)displayExpTo / (float)displayExpMax;
        from = Mathf.Min(from, 1f);
        to = Mathf.Min(to, 1f);

        float value = from;// ghost bar들은 한번에 올라가야하므로 from부터 value 적용된다. (to도 바뀔수 있다. 맥스경험치가 넘을 수 있으므로. ex. Mathf.Min(to, 1f)) 

        //--------------Price---------------
        double price = 0;

        // In game, the starting price is the base price minus the grade/level increment; outside
        // the game it is looked up for levelFrom. A non-negative initPrice replaces either value.
        if (bIngame)
            price = srcInfo.m_basePrice - MBCard.GetLevelGardeValue(srcInfo.grade, srcInfo.m_nLevel);
        else
            price = srcInfo.GetPriceValue(srcInfo.GetCard(), levelFrom);

        if (initPrice > -1)
        {
            price = initPrice;
        }

        binder.SetActive(13, false);

        //Lv up을 받을 프리팹 초기화
        Transform transScrollViewPrice = binder.gameObject.transform.Find("InfoFrame_Large_Price");
        // The price column is reused when a child with that name already exists. Otherwise it is
        // loaded and renamed so the next call finds it.
        GameObject objScrollViewPrice = (transScrollViewPrice != null) ? transScrollViewPrice.gameObject : null;
        if (objScrollViewPrice == null)
        {
            objScrollViewPrice = LoadPrefabInitTransform(MBResConst.IN_GAME_PREFAB_PATH + "InfoFrame_Large_Price", binder.gameObject, true, true, true, 1);
            objScrollViewPrice.name = "InfoFrame_Large_Price";

            if (bIngame)
                SetLayerIncludeChild(objScrollViewPrice, 11);
            else
                SetLayerIncludeChild(objScrollViewPrice, 10);
        }
        else
            objScrollViewPrice.SetActive(true);

        // Stops any scroll or scale tween left running from an earlier call before the labels are
        // reset.
        foreach (MBTweenPosition tweenPosition in objScrollViewPrice.GetComponentsInChildren<MBTweenPosition>())
            tweenPosition.enabled = false;

        if (objScrollViewPrice.GetComponent<TweenScale>() != null)
            objScrollViewPrice.GetComponent<TweenScale>().enabled = false;

        MBUIBinder binderPrice = objScrollViewPrice.GetComponent<MBUIBinder>();
        // The column's first label shows the starting price.
        MBUIBinder.SetLabelText(binderPrice, 0, MBUtil.GetMoneyStringTwoLayer(price));

        // Resetting the grid's y to 0 brings the first label, which holds the starting price, back
        // into view.
        TweenPosition tweenPositionGridPrice = objScrollViewPrice.GetComponentInChildren<TweenPosition>();
        if (tweenPositionGridPrice != null)
        {
            tweenPositionGridPrice.enabled = false;

            Vector3 vPos = tweenPositionGridPrice.gameObject.transform.localPosition;
            vPos.y = 0;
            tweenPositionGridPrice.gameObject.transform.localPosition = vPos;
        }
        //--------------Price---------------
        
        // 지금 레벨 같이 처리해줌
        MBUIBinder.SetLabelText(binder, 4, (levelCurrent + 1).ToString());

        // Everything above runs synchronously; the delay only postpones the sound and the bar
        // animation.
        yield return new WaitForSeconds(delay);

        if (bIngame)
            MBSoundManager.Instance().PlayOneShot("levelup_card_XP", 1f);

        UIProgressBar uiProgressBar10 = binder.GetUI<UIProgressBar>(10);
        UIProgressBar uiProgressBar17 = binder.GetUI<UIProgressBar>(17);

        // 레벨업을 반복할 수 있으므로 while 사용
        while (levelCurrent <= levelTo)
        {
            bool activedTweenSlider = true;

            // Intermediate levels get half the duration and the final level gets the full value,
            // both floored at 0.02 s. Example: durationLevelUp 0.6 gives 0.3 s for each crossed
            // level and 0.6 s for the last one.
            float expSliderDuration = levelCurrent < levelTo ? durationLevelUp / 2f : durationLevelUp;
            expSliderDuration = Mathf.Max((1f / 50f), (float)expSliderDuration);

            // The tween returned by Begin has its range, value, curve and factor overwritten, so
            // each pass restarts from the segment computed for this level.
            MBTweenProgressBar tweenProgressBar = MBTweenProgressBar.Begin(uiProgressBar10.gameObject, expSliderDuration, value);
            {
                tweenProgressBar.from = from;
                tweenProgressBar.to = to;
                tweenProgressBar.value = value;

                // 애니메이션 커브
                tweenProgressBar.animationCurve = MBGlobal.Instance().config.configBuilding.animationCurveLevelUp;

                tweenProgressBar.tweenFactor = 0;
                tweenProgressBar.duration = expSliderDuration;
                // The wait loop below polls this flag every frame. Only this finish callback, or
                // the max-level branch, clears it.
                tweenProgressBar.SetOnFinished(delegate
                {
                    activedTweenSlider = false;
                });
                tweenProgressBar.PlayForward();

                // Bar 17 jumps straight to the target while bar 10 tweens toward it. When from
                // equals to, nothing is activated here.
                if (tweenProgressBar.from != tweenProgressBar.to)
                {
                    uiProgressBar10.gameObject.SetActive(true);
                    uiProgressBar17.gameObject.SetActive(true);
                    uiProgressBar17.value = to;
                }
            }

            // At max level the tween is forced to its end and the wait is skipped, so a maxed card
            // shows a full bar at once.
            if (uiProgressBar10.gameObject.activeSelf)
            {
                //만렙은 바 full, 애니 스킵
                if (levelCurrent == srcInfo.maxLevel)
                {
                    tweenProgressBar.value = 1;
                    tweenProgressBar.tweenFactor = 1;
                    activedTweenSlider = false;
                }

                // 실제 animation 대기
                while (activedTweenSlider)
                    yield return null;
            }

            // 최고 레벨 도달했는지 체크
            if (levelCurrent == levelTo)
            {
                // With fast level-up, the price scrolls once over the whole levelFrom-to-levelTo
                // range here, instead of the single-step scroll after the loop.
                if (bFastLevelup && enablePriceScrolling)
                {
                    yield return MBGlobal.Instance().m_MainFrame.StartCoroutine(StartCardBuildingLevelUp_PassPrice(srcInfo, binder, objScrollViewPrice, levelFrom, levelTo, priceUnitMin, bIngame, isSimpleMode));
                }

                break;
            }


            //
            // 레벨 업 연출 처리
            //

            levelCurrent++;
            // Each crossed level after the first fills from empty to full.
            from = 0f;
            to = 1f;
            value = 0f;

            // 마지막 단계 레벨에 대한 처리 
            if (levelCurrent == levelTo)
            {
                // The last level fills only to the leftover experience fraction, recomputed
                // against this level's table entry. At max level it is drawn full.
                displayExpTo = expTo - expData.GetExp(levelCurrent);
                displayExpMax = expData.GetExpToNext(levelCurrent);
                from = 0;
                to = (float)displayExpTo / (float)displayExpMax;
                value = 0f;

                //만렙은 바 full, 애니 스킵
                if (levelCurrent == srcInfo.maxLevel)
                {
                    to = 1;
                    value = 1;
                }
            }

            // onLevelUp fires once per level gained, and onLevelUpComplete only on the pass that
            // reaches levelTo. Neither fires when expFrom and expTo fall in the same level.
            if (onLevelUp != null)
                onLevelUp();

            if (levelCurrent == levelTo && onLevelUpComplete != null)
                onLevelUpComplete();

            // 지금 레벨 끝 처리
            binder.SetLabelText(4, (levelCurrent + 1).ToString());

            // Bar 10 is emptied for the next segment except at max level, where it stays full. Bar
            // 17 is reset in every case.
            if (levelCurrent < srcInfo.maxLevel)
                // 자연스러운 연속 표시를 위해 기존에 채워진 것을 흰색(채워지기 전 색)으로 채운다.
                uiProgressBar10.value = 0;

            uiProgressBar17.value = 0;

            // 레벨업 연출 코루틴 처리
            if (enableLevelUpEffect)
                yield return MBGlobal.Instance().m_MainFrame.StartCoroutine(PlayBuildingLevelUpEffect(binder, levelCurrent, levelTo, bIngame));

            // Element 23 is shown only if the card reports max level and is not a material.
            if (levelCurrent == srcInfo.maxLevel)	// 만렙이 아니면 출력하지 않음
                binder.SetActive(23, srcInfo.IsLevelMax() && !srcInfo.isMaterial);
        }

        if (bIngame)
            MBSoundManager.Instance().PlayOneShot("levelup_card_ingame", 1f);

        {
            // Simple mode plays one final effect and one scroll over the full level range.
            // Otherwise, unless fast level-up already scrolled inside the loop, the price scrolls
            // over just the last level step.
            if (isSimpleMode)
            {
                // 단일 레벨에 대한 이펙트
                yield return MBGlobal.Instance().m_MainFrame.StartCoroutine(PlayBuildingLevelUpEffect(binder, levelCurrent, levelTo, bIngame, isSimpleMode));
                yield return MBGlobal.Instance().m_MainFrame.StartCoroutine(StartCardBuildingLevelUp_PassPrice(srcInfo, binder, objScrollViewPrice, levelFrom, levelTo, priceUnitMin, bIngame, isSimpleMode));
            }
            else
                if (bFastLevelup == false && enablePriceScrolling)
                yield return MBGlobal.Instance().m_MainFrame.StartCoroutine(StartCardBuildingLevelUp_PassPrice(srcInfo, binder, objScrollViewPrice, levelCurrent - 1, levelCurrent, priceUnitMin, bIngame, isSimpleMode));
        }

        // Only the bar 17 object is hidden at the end; bar 10 keeps its final fill.
        uiProgressBar17.gameObject.SetActive(false);

        if (onEnd != null)
            onEnd();
    }
    #endregion


    /// <summary>
    /// Spawns a level-up effect prefab and waits for its hold time. Intermediate levels use the
    /// small prefab for 0.15 s; when levelCurrent equals levelTo, the complete or simple-complete
    /// prefab is used for 1 s. In game, the effect is parented under the game UI object instead of
    /// the binder.
    /// </summary>
    public static IEnumerator PlayBuildingLevelUpEffect(MBUIBinder binder, int levelCurrent, int levelTo, bool bIngame = false, bool isSimpleMode = false)
    {
        float levelupEffectDuration = 0.15f;
        string levelupEffectPrefabName = MBResConst.UI_COMMON_PATH + "LVUPCompleteSmall";

        // 마지막 레벨 업 이펙트
        if (levelCurrent == levelTo)
        {
            levelupEffectDuration = 1f;
            levelupEffectPrefabName = MBResConst.UI_COMMON_PATH + "LVUPComplete";

            if (isSimpleMode)
            {
                levelupEffectDuration = 1f;
                levelupEffectPrefabName = MBResConst.UI_COMMON_PATH + "LVUPCompleteSimple";
            }
        }

        MBSoundManager.Instance().PlayOneShot("levelup_card", 1f);

        GameObject effectLVUp;
        if (bIngame)
        {
            effectLVUp = LoadPrefabInitTransform(levelupEffectPrefabName, MBGamePlayManager.Instance().m_SceneGame.m_objGameUI);
        }
        else
        {
            effectLVUp = LoadPrefabInitTransform(levelupEffectPrefabName, binder.gameObject);
            // Outside the game, the effect and all its children are moved to layer 10, the same
            // layer given to the price column outside the game.
            SetLayerIncludeChild(effectLVUp, 10);
        }

        yield return new WaitForSeconds(levelupEffectDuration);
    }

    /// <summary>
    /// Matches the final branch of PlayBuildingLevelUpEffect without the level check: it always
    /// uses the full complete prefab and a 1 s hold.
    /// </summary>
    public static IEnumerator PlayBuildingLevelUpCompleteEffect(MBUIBinder binder, bool bIngame = false)
    {
        // 마지막 레벨 업 이펙트
        float levelupEffectDuration = 1f;
        string levelupEffectPrefabName = MBResConst.UI_COMMON_PATH + "LVUPComplete";

        MBSoundManager.Instance().PlayOneShot("levelup_card", 1f);

        GameObject effectLVUp;
        if (bIngame)
        {
            effectLVUp = LoadPrefabInitTransform(levelupEffectPrefabName, MBGamePlayManager.Instance().m_SceneGame.m_objGameUI);
        }
        else
        {
            effectLVUp = LoadPrefabInitTransform(levelupEffectPrefabName, binder.gameObject);
            SetLayerIncludeChild(effectLVUp, 10);
        }

        yield return new WaitForSeconds(levelupEffectDuration);
    }

    //--------------Price---------------
    static IEnumerator StartCardBuildingLevelUp_PassPrice(MBInfoCard srcInfo, MBUIBinder binder, GameObject objScrollViewPrice, int levelFrom, int levelTo, int priceUnitMin = 1000, bool bIngame = false, bool isSimpleMode = false)
    {
        // Fills the price column from the old price to the new one in steps of about priceUnitMin
        // and plays the position tween chosen by the step count. It then shows an up arrow, sets
        // label 13 to the final price and pulses the column with a scale tween. Finally it waits
        // and removes the arrow.
        MBUIBinder binderPrice = objScrollViewPrice.GetComponent<MBUIBinder>();

        double priceFrom = 0;
        double priceTo = 0;

        // In game, the range runs from the base price minus its level increment up to the full
        // base price; levelFrom and levelTo are not used.
        if (bIngame)
        {
            priceFrom = srcInfo.m_basePrice - MBCard.GetLevelGardeValue(srcInfo.grade, srcInfo.m_nLevel);
            priceTo = srcInfo.m_basePrice;
        }
        else
        {
            priceFrom = srcInfo.GetPriceValue(srcInfo.GetCard(), levelFrom);
            priceTo = srcInfo.GetPriceValue(srcInfo.GetCard(), levelTo);
        }

        // Simple mode makes one step covering the whole difference, which gives two labels: old
        // and new.
        if (isSimpleMode)
            priceUnitMin = (int)(priceTo - priceFrom);

        // Example: 2000 to 5500 with unit 1000 gives 3 divisions, 4 labels and a step of about
        // 1166.67. The labels read 2000, 3166.67, 4333.33 and 5500, with the last forced to
        // exactly priceTo.
        int divisionCount = (int)((priceTo - priceFrom) / priceUnitMin);
        int labelCount = (int)(divisionCount + 1);
        double priceUnit = (priceTo - priceFrom) / divisionCount;

        // Both counts are capped by the number of bound labels while the step size stays the same.
        // A long range therefore shows only the first labels plus the final price.
        if (divisionCount > binderPrice.m_UIElements.Length - 1)
            divisionCount = binderPrice.m_UIElements.Length - 1;

        if (labelCount > binderPrice.m_UIElements.Length)
            labelCount = binderPrice.m_UIElements.Length;

        for (int i = 0; i < labelCount; i++)
        {
            double price = priceFrom + (priceUnit * i);
            if (i == labelCount - 1)
                price = priceTo;

            binderPrice.SetLabelText(i, MBUtil.GetMoneyStringTwoLayer(price));
        }

        // The tween at index divisionCount - 1 is taken, so the scroll follows the step count.
        // When no tween has that index, the coroutine ends before the arrow and scale stages.
        MBTweenPosition[] tweenPositionGridPriceList = objScrollViewPrice.GetComponentsInChildren<MBTweenPosition>();
        MBTweenPosition tweenPositionGridPrice = null;
        for (int i = 0; i < tweenPositionGridPriceList.Length; i++)
        {
            if (i == divisionCount - 1)
            {
                tweenPositionGridPrice = tweenPositionGridPriceList[i];
                break;
            }
        }

        if (tweenPositionGridPrice == null)
            yield break;

        tweenPositionGridPrice.ResetToBeginning();
        tweenPositionGridPrice.enabled = true;
        tweenPositionGridPrice.tweenFactor = 0;
        tweenPositionGridPrice.PlayForward();

        GameObject objLevepUpArrow = LoadPrefabInitTransform(MBResConst.IN_GAME_PREFAB_PATH + "InfoFrame_Large_Arrow_up", binder.gameObject, true, true, true, 1);

        binder.GetUI<UILabel>(13).text = MBUtil.GetMoneyStringTwoLayer(priceTo);

        // The scale tween on the column starts, through its delay, once the scroll tween's
        // duration has passed.
        TweenScale tweenScale = TweenScale.Begin(objScrollViewPrice, 0f, binder.GetUI(13).gameObject.transform.localScale);

        tweenScale.tweenFactor = 0;
        tweenScale.delay = tweenPositionGridPrice.duration;
        tweenScale.duration = MBGlobal.Instance().config.configBuilding.levelUpEffect_durationTweenScalePrice;
        tweenScale.from = binder.GetUI(13).gameObject.transform.localScale;
        tweenScale.to = binder.GetUI(13).gameObject.transform.localScale * MBGlobal.Instance().config.configBuilding.levelUpEffect_toScaleTweenScalePrice;
        tweenScale.animationCurve = MBGlobal.Instance().config.configBuilding.animationCurveScalePriceLevelUpComplete;
        tweenScale.PlayForward();

        //--------------Price---------------
        yield return new WaitForSeconds(tweenScale.delay + tweenScale.duration);
        // The total wait is scroll time plus scale time, then the config's finishing delay, then
        // half a second before the arrow is destroyed.
        yield return new WaitForSeconds(MBGlobal.Instance().config.configBuilding.levelUpEffect_delayFinished);

        yield return new WaitForSeconds(0.5f); // 화살표 살짝 유지

        DestroyObject(objLevepUpArrow);
    }

    /// <summary>
    /// Integer-price version of the scroll above. The unit shrinks to the whole difference when the
    /// range is smaller than it, and an equal from and to ends the coroutine at once.
    /// </summary>
    static IEnumerator PlayCardBuildingLevelUp_PassPrice(MBInfoCard srcInfo, MBUIBinder binder, GameObject objScrollViewPrice, int priceFrom, int priceTo, int priceUnitMin = 1000)
    {
        MBUIBinder binderPrice = objScrollViewPrice.GetComponent<MBUIBinder>();

        if (priceUnitMin > priceTo - priceFrom)
            priceUnitMin = priceTo - priceFrom;

        if (priceUnitMin == 0)
            yield break;

        // The division here is integer, so the step truncates. Example: 0 to 3500 with unit 1000
        // gives 3 divisions and a step of 1166, so the labels read 0, 1166, 2332 and 3500.
        int divisionCount = (priceTo - priceFrom) / priceUnitMin;
        int labelCount = divisionCount + 1;
        double priceUnit = (priceTo - priceFrom) / divisionCount;

        if (divisionCount > binderPrice.m_UIElements.Length - 1)
            divisionCount = binderPrice.m_UIElements.Length - 1;

        if (labelCount > binderPrice.m_UIElements.Length)
            labelCount = binderPrice.m_UIElements.Length;

        for (int i = 0; i < labelCount; i++)
        {
            double price = priceFrom + (priceUnit * i);
            if (i == labelCount - 1)
                price = priceTo;

            binderPrice.SetLabelText(i, MBUtil.GetMoneyStringTwoLayer(price));
        }

        MBTweenPosition[] tweenPositionGridPriceList = objScrollViewPrice.GetComponentsInChildren<MBTweenPosition>();
        MBTweenPosition tweenPositionGridPrice = null;
        for (int i = 0; i < tweenPositionGridPriceList.Length; i++)
        {
            if (i == divisionCount - 1)
            {
                tweenPositionGridPrice = tweenPositionGridPriceList[i];
                break;
            }
        }

        if (tweenPositionGridPrice == null)
            yield break;

        tweenPositionGridPrice.ResetToBeginning();
        tweenPositionGridPrice.enabled = true;
        tweenPositionGridPrice.tweenFactor = 0;
        tweenPositionGridPrice.PlayForward();

        GameObject objLevepUpArrow = LoadPrefabInitTransform(MBResConst.IN_GAME_PREFAB_PATH + "InfoFrame_Large_Arrow_up", binder.gameObject, true, true, true, 1);

        binder.GetUI<UILabel>(13).text = MBUtil.GetMoneyStringTwoLayer(priceTo);

        // 중복체크X
        TweenScale tweenScale = TweenScale.Begin(objScrollViewPrice, 0f, binder.GetUI(13).gameObject.transform.localScale);

        tweenScale.tweenFactor = 0;
        tweenScale.delay = tweenPositionGridPrice.duration;
        tweenScale.duration = MBGlobal.Instance().config.configBuilding.levelUpEffect_durationTweenScalePrice;
        tweenScale.from = binder.GetUI(13).gameObject.transform.localScale;
        tweenScale.to = binder.GetUI(13).gameObject.transform.localScale * MBGlobal.Instance().config.configBuilding.levelUpEffect_toScaleTweenScalePrice;
        tweenScale.animationCurve = MBGlobal.Instance().config.configBuilding.animationCurveScalePriceLevelUpComplete;
        tweenScale.PlayForward();
        yield return new WaitForSeconds(tweenScale.delay + tweenScale.duration);

        yield return new WaitForSeconds(MBGlobal.Instance().config.configBuilding.levelUpEffect_delayFinished);

        yield return new WaitForSeconds(0.5f); // 화살표 살짝 유지
        DestroyObject(objLevepUpArrow);
    }

    /// <summary>
    /// Shows a rent price change. Every label except the first gets priceFrom, the first gets
    /// priceTo, and the grid scrolls from the last cell back to the first so it ends on the new
    /// price. After the scroll plus fScaleDelay, priceText is updated and pulsed, and endFunc runs
    /// lastDelayTime after the pulse starts.
    /// </summary>
    public static IEnumerator StartBalloonRentPrice(UILabel priceText, GameObject objScrollViewPrice, double priceFrom, double priceTo, float fScrollSpeed, float fScaleDelay, float fScaleTime, float lastDelayTime, System.Action endFunc)
    {
        MBUIBinder binderPrice = objScrollViewPrice.GetComponent<MBUIBinder>();
        TweenPosition tweenPositionGridPrice = objScrollViewPrice.GetComponentInChildren<TweenPosition>();

        for (int i = 0; i < binderPrice.m_UIElements.Length; i++)
        {
            int idxReverse = binderPrice.m_UIElements.Length - 1;// 오른쪽 ui부터

            double price = priceFrom;
            if (i == idxReverse)
                price = priceTo;

            // With 4 labels, indices 3, 2 and 1 receive priceFrom, and index 0 receives priceTo on
            // the last iteration.
            UILabel uiLabelPrice = binderPrice.m_UIElements[idxReverse - i].obj.GetComponent<UILabel>();
            uiLabelPrice.text = MBUtil.GetMoneyStringTwoLayer(price);
        }
        tweenPositionGridPrice.enabled = true;
        tweenPositionGridPrice.duration = fScrollSpeed;

        Vector3 pos = tweenPositionGridPrice.to;
        // The start offset is one cell height per label after the first; the tween's existing end
        // position is kept.
        pos.y = objScrollViewPrice.GetComponentInChildren<UIGrid>().cellHeight * (binderPrice.m_UIElements.Length - 1);
        tweenPositionGridPrice.from = pos;

        tweenPositionGridPrice.tweenFactor = 0;
        tweenPositionGridPrice.PlayForward();

        yield return new WaitForSeconds(tweenPositionGridPrice.duration + fScaleDelay);
        priceText.text = MBUtil.GetMoneyStringTwoLayer(priceTo);

        // An existing TweenScale on the column is reused, and Begin only runs when there is none.
        TweenScale tweenScale = objScrollViewPrice.GetComponent<TweenScale>();
        if (tweenScale == null)
            tweenScale = TweenScale.Begin(objScrollViewPrice, 0f, priceText.transform.localScale);

        tweenScale.tweenFactor = 0;
        tweenScale.duration = fScaleTime;
        tweenScale.from = priceText.gameObject.transform.localScale;
        tweenScale.to = priceText.gameObject.transform.localScale * MBGlobal.Instance().config.configBuilding.levelUpEffect_toScaleTweenScalePrice;
        tweenScale.animationCurve = MBGlobal.Instance().config.configBuilding.animationCurveScalePriceLevelUpComplete;
        tweenScale.PlayForward();

        // lastDelayTime counts from the start of the scale tween, not from its end.
        yield return new WaitForSeconds(lastDelayTime);
        endFunc();
    }


    /// <summary>
    /// 보드판 가격 연출
    /// </summary>
    public static IEnumerator StartBoardSamePrice(UILabel priceText, GameObject objScrollViewPrice, double dCurPrice, MBLand curLand, System.Action endFunc)
    {
        // Animates a price that does not change. Six labels count down from the current price in
        // 1% steps, and the first child moves up five steps. The grid tween then scrolls back to
        // the first label before the price text is set, pulsed, and endFunc is called.
        MBUIBinder binderPrice = objScrollViewPrice.GetComponent<MBUIBinder>();
        TweenPosition tweenPositionGridPrice = objScrollViewPrice.GetComponentInChildren<TweenPosition>();

        int nScrollCnt = 6;
        // Example: 10000 gives labels 10000, 9900, 9800, 9700, 9600 and 9500. At least six bound
        // labels are needed.
        double priceDivide = dCurPrice / 100;

        for (int i = 0; i < nScrollCnt; i++)
        {
            double price = dCurPrice - priceDivide * i;

            UILabel uiLabelPrice = binderPrice.m_UIElements[i].obj.GetComponent<UILabel>();
            uiLabelPrice.text = MBUtil.GetMoneyStringTwoLayer(price, true);
            uiLabelPrice.color = new Color(1f, 1f, 1f, 1f);
        }

        float fDelayTime = 0.7f;
        // 70 per step times five steps puts the child at local y 350 over 0.7 s. The wait adds 0.1
        // s so the move completes first.
        iTween.MoveTo(objScrollViewPrice.transform.GetChild(0).gameObject, iTween.Hash("position", new Vector3(0, 70 * (nScrollCnt - 1), 0), "time", fDelayTime, "islocal", true));

        yield return new WaitForSeconds(fDelayTime + 0.1f);

        tweenPositionGridPrice.enabled = true; 
        tweenPositionGridPrice.duration = 0.7f;

        Vector3 pos = tweenPositionGridPrice.to;
        // Only y is replaced, so x and z come from the tween's previous end position; the end
        // itself is then reset to the origin.
        pos.y = objScrollViewPrice.GetComponentInChildren<UIGrid>().cellHeight * (nScrollCnt - 1);
        tweenPositionGridPrice.to = new Vector3(0, 0, 0);
        tweenPositionGridPrice.from = pos;
        
        tweenPositionGridPrice.tweenFactor = 0;
        tweenPositionGridPrice.PlayForward();

        yield return new WaitForSeconds(tweenPositionGridPrice.duration);

        priceText.text = MBUtil.GetMoneyStringTwoLayer(dCurPrice, true);

        yield return new WaitForSeconds(MBGlobal.Instance().config.configBuilding.levelUpEffect_delayTweenScalePrice);

        TweenScale tweenScale = objScrollViewPrice.GetComponent<TweenScale>();
        if (tweenScale == null)
            tweenScale = TweenScale.Begin(objScrollViewPrice, 0f, priceText.transform.localScale);

        tweenScale.tweenFactor = 0;
        tweenScale.duration = MBGlobal.Instance().config.configBuilding.levelUpEffect_durationTweenScalePrice;
        tweenScale.from = priceText.gameObject.transform.localScale;
        tweenScale.to = priceText.gameObject.transform.localScale * MBGlobal.Instance().config.configBuilding.levelUpEffect_toScaleTweenScalePrice;
        tweenScale.animationCurve = MBGlobal.Instance().config.configBuilding.animationCurveScalePriceLevelUpComplete;
        tweenScale.PlayForward();

        yield return new WaitForSeconds(MBGlobal.Instance().config.configBuilding.levelUpEffect_durationTweenScalePrice);
        yield return new WaitForSeconds(MBGlobal.Instance().config.configBuilding.levelUpEffect_delayFinished);

        endFunc();
    }

    /// <summary>
    /// Fills every bound label with evenly spaced prices and scrolls the grid so the label holding
    /// priceTo ends in view. It then sets and pulses priceText before calling endFunc.
    /// </summary>
    public static IEnumerator StartBoardPrice(UILabel priceText, GameObject objScrollViewPrice, double priceFrom, double priceTo, bool Up, MBLand curLand, System.Action endFunc)
    {
        MBUIBinder binderPrice = objScrollViewPrice.GetComponent<MBUIBinder>();
        TweenPosition tweenPositionGridPrice = objScrollViewPrice.GetComponentInChildren<TweenPosition>();

        // The step spans length - 1 gaps. Example: 1000 to 2000 with five labels gives a step of
        // 250.
        double priceDivide = (priceTo - priceFrom) / (binderPrice.m_UIElements.Length - 1);

        // The Up branch puts priceFrom at index 0 and priceTo last, and the grid scrolls from the
        // origin to the last cell. The other branch puts priceTo at index 0 and priceFrom last,
        // and scrolls back from the last cell to the origin.
        if (Up)
        {
            for (int i = 0; i < binderPrice.m_UIElements.Length; i++)
            {
                int idxReverse = 0;

                double price = priceFrom + priceDivide * (i);
                if (i == binderPrice.m_UIElements.Length - 1)
                    price = priceTo;

                UILabel uiLabelPrice = binderPrice.m_UIElements[idxReverse + i].obj.GetComponent<UILabel>();
                uiLabelPrice.text = MBUtil.GetMoneyStringTwoLayer(price, true);
                uiLabelPrice.color = new Color(1f, 1f, 1f, 1f);
            }
        }
        else
        {
            for (int i = 0; i < binderPrice.m_UIElements.Length; i++)
            {
                // Example: 2000 down to 1000 gives a step of -250, so the labels read 1000, 1250,
                // 1500, 1750 and 2000 from index 0.
                double price = priceTo - priceDivide * (i);
                if (i == binderPrice.m_UIElements.Length - 1)
                    price = priceFrom;

                UILabel uiLabelPrice = binderPrice.m_UIElements[i].obj.GetComponent<UILabel>();
                uiLabelPrice.text = MBUtil.GetMoneyStringTwoLayer(price, true);
                // Labels are recolored here only when the land asks for dark scrolling; otherwise
                // they keep whatever color they already had.
                if (curLand.GetScrollDark())
                {
                    uiLabelPrice.color = new Color(0.3137255f, 0.3137255f, 0.3137255f, 1f);
                }
            }
        }

        tweenPositionGridPrice.enabled = true;
        tweenPositionGridPrice.duration = MBGlobal.Instance().config.configBuilding.levelUpEffect_durationLevelupScroll;

        // cell 갯수 기준 최대 1레벨 정도만 scroll 하게끔 from, to 결정
        Vector3 pos = new Vector3(0f, 700, 0f);
        // This replaces the 700 set above with one cell height per label after the first.
        pos.y = objScrollViewPrice.GetComponentInChildren<UIGrid>().cellHeight * (binderPrice.m_UIElements.Length - 1);
        if (Up)
        {
            tweenPositionGridPrice.to = pos;
            tweenPositionGridPrice.from = Vector3.zero;
        }
        else
        {
            tweenPositionGridPrice.to = Vector3.zero;
            tweenPositionGridPrice.from = pos;
        }

        tweenPositionGridPrice.tweenFactor = 0;
        tweenPositionGridPrice.PlayForward();

        yield return new WaitForSeconds(MBGlobal.Instance().config.configBuilding.levelUpEffect_durationLevelupScroll);

        priceText.text = MBUtil.GetMoneyStringTwoLayer(priceTo, true);

        yield return new WaitForSeconds(MBGlobal.Instance().config.configBuilding.levelUpEffect_delayTweenScalePrice);

        TweenScale tweenScale = objScrollViewPrice.GetComponent<TweenScale>();
        if (tweenScale == null)
            tweenScale = TweenScale.Begin(objScrollViewPrice, 0f, priceText.transform.localScale);

        tweenScale.tweenFactor = 0;
        tweenScale.duration = MBGlobal.Instance().config.configBuilding.levelUpEffect_durationTweenScalePrice;
        tweenScale.from = priceText.gameObject.transform.localScale;
        tweenScale.to = priceText.gameObject.transform.localScale * MBGlobal.Instance().config.configBuilding.levelUpEffect_toScaleTweenScalePrice;
        tweenScale.animationCurve = MBGlobal.Instance().config.configBuilding.animationCurveScalePriceLevelUpComplete;
        tweenScale.PlayForward();

        yield return new WaitForSeconds(MBGlobal.Instance().config.configBuilding.levelUpEffect_durationTweenScalePrice);
        yield return new WaitForSeconds(MBGlobal.Instance().config.configBuilding.levelUpEffect_delayFinished);

        endFunc();
    }
    


    /// <summary>
    /// Maps indices 0 to 5 to result background sprite names; any other index falls back to the
    /// index-0 sprite.
    /// </summary>
    public static string GetResultWin4Bg_1SpriteName(int userInfoIndex)
    {
        switch (userInfoIndex)
        {
            case 0: return "back_result_4";// Pink, emissive yellow
            case 1: return "back_result_6";// cyan, emissive blue
            case 2: return "back_result_1";// yellow, 0.968 0.993 0.603
            case 3: return "back_result_5";// purple, 0.98 0.91 0.878
            case 4: return "back_result_3";// red, 0.635	0.321	0.776
            case 5: return "back_result_2";// black (가운데), 0.321	0.776	0.701
        }

        return "back_result_4";
    }

    //선 색상
    public static Color GetConLineColor(int userInfoIndex)
    {
        // Picks the line color by the index GetWaitPosition returns for the user. A negative
        // index, or one above 3, falls through to the default red.
        int idx = MBUtil.GetWaitPosition(userInfoIndex);
        if (idx >= 0)
        {
            switch (idx)
            {
                case 0: return new Color(0.98039216f, 0.5176471f, 0.45882353f);// 우상단 1P 붉은 색 250 132 117
                case 1: return new Color(0.44705883f, 0.654902f, 0.96862745f); // 우하단 2P 푸른색 - 114 167 247
                case 2: return new Color(0.9882353f, 0.9019608f, 0.08235294f);// 좌하단 3P 노란색 - 252 230 21
                case 3: return new Color(0.8235294f, 0.47843137f, 0.9137255f);// 좌상단 4P 보라색 - 210 122 233
            }
        }
        return new Color(0.98039216f, 0.28235295f, 0.27450982f); // 레드 기본 (1A 2B)
    }
    //선 색상(팀)
    public static Color GetConLineTeamColor(MB_TEAM eTeam)
    {
        // Both A slots and any other team share the first color, and both B slots share the
        // second.
        switch (eTeam)
        {
            case MB_TEAM.TEAM_A_1: 
            case MB_TEAM.TEAM_A_2: return new Color(0.98039216f, 0.5176471f, 0.45882353f);// 우상단 1P 붉은 색 250 132 117
            case MB_TEAM.TEAM_B_1: 
            case MB_TEAM.TEAM_B_2: return new Color(0.44705883f, 0.654902f, 0.96862745f);// 우하단 2P 푸른색 - 114 167 247
            default: return new Color(0.98039216f, 0.5176471f, 0.45882353f);// 우상단 1P 붉은 색 250 132 117
        }
    }

    // 커플 채팅 원 이미지
    public static Color GetCoupleFontColor(int userInfoIndex)
    {
        // Same lookup as GetConLineColor with a different palette and the same default red.
        int idx = MBUtil.GetWaitPosition(userInfoIndex);
        if (idx >= 0)
        {
            switch (idx)
            {
                case 0: return new Color(0.90588236f, 0.49411765f, 0.49411765f);// 우상단
                case 1: return new Color(0.49803922f, 0.65882355f, 0.9019608f);// 우하단
                case 2: return new Color(0.80784315f, 0.6156863f, 0.42745098f);// 좌하단
                case 3: return new Color(1f, 0.6509804f, 0.047058824f);// 좌상단
            }
        }
        return new Color(0.98039216f, 0.28235295f, 0.27450982f); // 레드 기본 (1A 2B)
    }
    /// <summary>
    /// Returns a frame sprite name for indices 0 to 3, with 1 and 3 sharing the blue frame. Any
    /// other index yields an empty string.
    /// </summary>
    public static string GetCoupleCircleColorName(int userInfoIndex)
    {
        int idx = MBUtil.GetWaitPosition(userInfoIndex);
        string str = string.Empty;
        if (idx >= 0)
        {
            switch (idx)
            {
                case 0: str = "user_frame_red"; break;
                case 1: str = "user_frame_blue"; break;
                case 2: str = "user_frame_yellow"; break;
                case 3: str = "user_frame_blue"; break;
            }
        }
        return str;
    }

    /// <summary>
    /// Background counterpart of GetCoupleFontColor. Index 3 returns the same color in both
    /// functions, and unmatched indices get the same default red.
    /// </summary>
    public static Color GetCoupleBgColor(int userInfoIndex)
    {
        int idx = MBUtil.GetWaitPosition(userInfoIndex);
        if (idx >= 0)
        {
            switch (idx)
            {
                case 0: return new Color(0.62352943f, 0.15686275f, 0.09411765f);// 우상단
                case 1: return new Color(0.1764706f, 0.31764707f, 0.5372549f);// 우하단
                case 2: return new Color(0.5372549f, 0.3019608f, 0.14509805f);// 좌하단
                case 3: return new Color(1f, 0.6509804f, 0.047058824f);// 좌상단
            }
        }
        return new Color(0.98039216f, 0.28235295f, 0.27450982f); // 레드 기본 (1A 2B)
    }
    #endregion
}
