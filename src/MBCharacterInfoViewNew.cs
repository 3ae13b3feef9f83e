/*
 * Fills a character info panel: name, icon, nation flag, level and experience readouts, and a
 * column of stat bars built from a template. Awake runs SetStat, which replaces the stat block
 * under m_parentStat and fits its scroll view and scrollbar to the screen (the is19 test on
 * MBCameraScale.Gap, or the safe-area aspect ratio). SetView must run before the gauge methods,
 * because it stores the character and its sorted stat list that SetGauge, AddGaugeMax,
 * SetGuideBlue and OffGuideBlue read again. Each stat whose current or max value is above zero
 * fills the next bar in m_listStatusBar in list order, so every method walks the list the same way
 * to keep bar indexes aligned. AnimatelevelUp is a coroutine that steps experience frame by frame
 * and redraws the level, the bar, and the green and blue gauges on each frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using System;

public class MBCharacterInfoViewNew : MonoBehaviour
{
    /// <summary>
    /// Panel variants; OTHER gets its own layout throughout (shorter scrollbar sprites, a fixed
    /// stat block position, panel depth 500, other apply-button x values) and no anchor offset in
    /// Start.
    /// </summary>
    public enum FM_CHARVIEWTYPE
    {
        NORMAL,
        SELECT,
        UPGRADE,
        OTHER
    }
    /// <summary>
    /// Read inside Awake through SetStat, so it must already hold its final value when the
    /// component wakes for the stat layout to match it.
    /// </summary>
    public FM_CHARVIEWTYPE eViewTYpe = FM_CHARVIEWTYPE.NORMAL;
    [SerializeField] protected UILabel m_nameText;
    [SerializeField] protected CharacterIcon m_icon;
    [SerializeField] private UILabel m_labelLevel;
    [SerializeField] private UILabel m_labelExp;
    [SerializeField] private UISlider m_progressExp;
    [SerializeField] protected List<MBDiceStatusBar> m_listStatusBar = new List<MBDiceStatusBar>();
    /// <summary>
    /// Overwritten in Start with MBDesignData.m_maxCharStat; SetGauge(bool...), AddGaugeMax and
    /// SetGuideBlue pass it as the bar maximum, while SetView and SetGauge(int) read the design
    /// value directly.
    /// </summary>
    public float SLIDERMAX = 100f;

    /// <summary>
    /// Set by SetView; the gauge methods and InvenID dereference it, so they throw if called before
    /// SetView.
    /// </summary>
    protected MBInfoCharacterData m_characterData;
    [SerializeField] private UISprite m_flag;
    [SerializeField] protected GameObject m_statFrame;
    public GameObject m_BTLayer;
    public UIAnchor m_downAnchor;
    public GameObject m_statObj;
    public UIAnchor m_btObjAnchor;

    public long InvenID { get { return m_characterData.m_i64InvenId; } }

    public UIScrollView m_scrollView;
    public GameObject m_parentStat;
    public UIAnchor m_anchor;
    /// <summary>
    /// Grid under "ScrollView" that parents the instantiated stat bars; assigned only by SetStat
    /// when m_parentStat is set.
    /// </summary>
    private GameObject objGrid;
    public GameObject m_objModelStat;
    private UIScrollBar m_objscrollbar;

    void Awake()
    {
        SetStat();
    }

    /// <summary>
    /// Rebuilds the bar column: destroys the grid's children, clears the list, then instantiates
    /// nStatCnt copies of m_objModelStat stacked 46 units apart from y = -23 (bar 0 at -23, bar 1
    /// at -69, bar 2 at -115).
    /// </summary>
    void SetStatObj(int nStatCnt)
    {
        Debug.Log("SetStatObj");
        // is19 is recomputed from MBCameraScale.Gap in each method rather than kept in a field;
        // here it scales every new bar to 0.8 instead of 1.
        bool is19 = MBCameraScale.Gap > 0.15f;
        //clear stat
        for (int i = 0; i < objGrid.transform.childCount; i++)
        {
            // Unity's Destroy takes effect at the end of the frame, so the old bars still sit
            // under the grid while the new ones are added.
            Destroy(objGrid.transform.GetChild(i).gameObject);
        }

        // Cleared so index i in the list always refers to the i-th new bar; if m_objModelStat is
        // null the list stays empty.
        m_listStatusBar?.Clear();

        for (int i = 0; i < nStatCnt; i++)
        {
            if (m_objModelStat != null)
            {
                GameObject obj = Instantiate(m_objModelStat);
                if (obj != null)
                {
                    obj.transform.parent = objGrid.transform;
                    obj.transform.localScale = Vector3.one;
                    obj.transform.localPosition = new Vector3(0, -23 - (i * 46), 0);
                    obj.SetActive(true);

                    MBDiceStatusBar statBar = obj.transform.GetComponent<MBDiceStatusBar>();
                    m_listStatusBar.Add(statBar);
                }
            }
        }

        for (int i = 0; i < m_listStatusBar.Count; i++)
        {
            m_listStatusBar[i].SetScale(is19 ? 0.8f : 1f);
        }
    }
    /// <summary>
    /// Swaps in a fresh stat block under m_parentStat, caches its grid, scroll view and scrollbar,
    /// then adjusts their geometry by view type and screen shape; does nothing when m_parentStat is
    /// null.
    /// </summary>
    void SetStat()
    {
        if (m_parentStat != null)
        {
            bool is19 = MBCameraScale.Gap > 0.15f;
            // Any existing child named "Stat" is destroyed before the new block is loaded beside
            // it.
            m_statObj = m_parentStat.transform.Find("Stat")?.gameObject;
            if (m_statObj != null)
            {
                Destroy(m_statObj);
            }

            m_statObj = MBUtil.LoadPrefabOrigTransform(string.Format("{0}CharStat_181231", MBResConst.UI_PREFAB_PATH), m_parentStat, true, 1);
            // The loaded block must contain "ScrollView/Grid", "ScrollView" and "Scroll Bar"; a
            // missing path makes Find return null and the member access on it throws.
            objGrid = m_statObj.transform.Find("ScrollView/Grid").gameObject;
            m_scrollView = m_statObj.transform.Find("ScrollView").GetComponent<UIScrollView>();
            m_objscrollbar = m_statObj.transform.Find("Scroll Bar").GetComponent<UIScrollBar>();

            if (is19)
            {
                // With is19 the scrollbar gets a fixed position and its background and foreground
                // are both set to 250 high.
                m_objscrollbar.transform.localPosition = new Vector3(674.85f, -33f, 0);
                m_objscrollbar.backgroundWidget.height = 250;
                m_objscrollbar.foregroundWidget.height = 250;
            }
            
            // For OTHER every child sprite of the scrollbar is made 20 units shorter.
            if(eViewTYpe == FM_CHARVIEWTYPE.OTHER && m_objscrollbar != null)
            {
                for (int i = 0; i < m_objscrollbar.transform.childCount; i++)
                {
                    Transform tr = m_objscrollbar.transform.GetChild(i);
                    if (tr != null)
                    {
                        UISprite spr = tr.GetComponent<UISprite>();
                        if (spr != null)
                        {
                            spr.height -= 20;
                        }
                    }
                }
            }

            if (eViewTYpe == FM_CHARVIEWTYPE.OTHER)
            {
                if (m_statObj != null)
                {
                    if (is19)
                    { 
                        m_statObj.transform.localPosition = new Vector3(-380f, 211f, 0);
                    }
                    else
                    { 
                        m_statObj.transform.localPosition = new Vector3(-408f, 209f, 0);
                    }
                }
                if(m_scrollView != null)
                {
                    m_scrollView.GetComponent<UIPanel>().depth = 500;
                }
            }
            else
            {
				// Non-OTHER layouts: is19 uses a fixed scroll view offset and clip rect; otherwise
				// the clip is stretched by the safe-area aspect ratio.
				if (is19)
				{
                    if(m_scrollView != null)
                    {
                        m_scrollView.gameObject.transform.localPosition = new Vector3(22.8f, 0f, 0f);
                        UIPanel panel = m_scrollView.GetComponent<UIPanel>();

                        panel.clipOffset = new Vector2(404f, -35f);
                        panel.SetRect(0, 0, 836f, 302f);

                    }
				}
				else
				{
					// Safe-area aspect divided by 16:9, rounded to two decimals by formatting and
					// parsing. Example 2048x1536: 1.333/1.778 = 0.75.
					var ratio = (Screen.safeArea.width / Screen.safeArea.height) / (16f / 9f);
					string test = string.Format("{0:f2}", ratio);
					ratio = float.Parse(test);
					if (ratio < 1f)
					{
						// For ratio 0.75: deltaY = y * |1 - 0.375| = 0.625y, addRatio = 1 + (1 -
						// 0.6375) = 1.3625, so the clip region height grows by about 36% and moves
						// down to deltaY.
						var deltaY = m_statObj.transform.localPosition.y * Mathf.Abs((1 - (ratio * 0.5f)));
						var addRatio = 1 + ((1 - (ratio * 0.85f)));
						m_scrollView.GetComponent<UIPanel>().SetRect(0, deltaY, m_scrollView.GetComponent<UIPanel>().baseClipRegion.z, m_scrollView.GetComponent<UIPanel>().baseClipRegion.w * addRatio);
						m_scrollView.transform.localPosition = Vector3.zero;

						// The scrollbar y is multiplied by 1 + ratio*0.85 (1.6375 for ratio 0.75)
						// and its sprite heights by addRatio, rounded to whole pixels.
						m_objscrollbar.transform.localPosition = new Vector3(m_objscrollbar.transform.localPosition.x, m_objscrollbar.transform.localPosition.y * Mathf.Abs((1 + (ratio* 0.85f))));
                        m_objscrollbar.backgroundWidget.height = Mathf.RoundToInt(m_objscrollbar.backgroundWidget.height * addRatio);
                        m_objscrollbar.foregroundWidget.height = Mathf.RoundToInt(m_objscrollbar.foregroundWidget.height * addRatio);
                    }
					else if(ratio > 1f)
                    {
                        // Wider than 16:9 only moves the scrollbar, pushing its y out by 12%.
                        m_objscrollbar.transform.localPosition = new Vector3(m_objscrollbar.transform.localPosition.x, m_objscrollbar.transform.localPosition.y * 1.12f);
                    }
				}
            }   
        }  
    }
    /// <summary>
    /// Copies the design maximum into SLIDERMAX, then places the stat block, button layer and
    /// anchors; every step after that is skipped when m_statFrame is unassigned.
    /// </summary>
    public virtual void Start()
    {
        Debug.Log("Start");
        SLIDERMAX = MBDesignData.m_maxCharStat;
        bool is19 = MBCameraScale.Gap > 0.15f;
        if (null == m_statFrame)
        {
            return;
        }

        // The frame object is shown only when is19 is true.
        m_statFrame.SetActive(is19);

		if (m_BTLayer != null)
        {
            Vector3 pos = m_BTLayer.transform.localPosition;
            pos.y = is19 ? -105 : -143;
			pos.x = is19 ? 172 : 227;
            m_BTLayer.transform.localPosition = pos;

            if(is19)
            {
                // Subtracted from the offset already set on the anchor, so the result depends on
                // the value it had before Start.
                m_downAnchor.relativeOffset.y -= 0.12f;
            }
        }

        // m_statObj must be set by here, either by SetStat or in the inspector; only its x is
        // replaced, y and z are kept.
        Vector3 parentsPos = m_statObj.transform.localPosition;
        parentsPos.x = is19 ? (-345f) : (-380f);
		m_statObj.transform.localPosition = parentsPos;

        m_btObjAnchor.pixelOffset.y = is19 ? 90 : 40;

        if (m_anchor != null)
        {
            // The anchor follows the stat block; OTHER matches no case, so its offset stays
            // Vector2.zero.
            m_anchor.container = m_statObj;
            Vector2 pixelOffset = Vector2.zero;

            if (is19)
            {
                switch (eViewTYpe)
                {
                    case FM_CHARVIEWTYPE.NORMAL:
                    case FM_CHARVIEWTYPE.UPGRADE:
                        {
                            pixelOffset = new Vector2(-335f, 59f);
                        }
                        break;
                    case FM_CHARVIEWTYPE.SELECT:
                        {
                            pixelOffset = new Vector2(-266f, 59f);
                        }
                        break;
                }
                m_anchor.pixelOffset = pixelOffset;
            }
            else
            {
                switch (eViewTYpe)
                {
                    case FM_CHARVIEWTYPE.NORMAL:
                    case FM_CHARVIEWTYPE.UPGRADE:
                        {
                            pixelOffset = new Vector2(-228.12f, 30f);
                        }
                        break;
                    case FM_CHARVIEWTYPE.SELECT:
                        {
                            pixelOffset = new Vector2(-169.6f, 30f);
                        }
                        break;
                }
                m_anchor.pixelOffset = pixelOffset;
            }
        }

        // Set last, after the container and offset are assigned, so the anchor works from those
        // values.
        if (m_anchor != null)
            m_anchor.runOnlyOnce = true;
    }

    /// <summary>
    /// Counts the stats in MBCharacterData.s_listUseSkillIdx with a current or max value above zero
    /// and returns at least 5; SetView uses the count as the number of bars to build. Example: 3
    /// such stats give 5 bars, 7 give 7.
    /// </summary>
    private int GetStatCnt(MBInfoCharacterData characterData)
    {
        int cnt = 0;

        for(int i = 0; i < MBCharacterData.s_listUseSkillIdx.Count; i++)
        {
            MB_STAT e = MBCharacterData.s_listUseSkillIdx[i];

            int nCurStat = characterData.GetStat(e);
            int nMaxStat = characterData.GetMaxStat(e);
            if (nCurStat > 0 || nMaxStat > 0)
            {
                cnt++;
            }
        }

        if (cnt < 5)
        {
            cnt = 5;
        }

        // Side effect: with is19 and a view other than OTHER, the scroll background is 442 high
        // when more than 5 bars are built, else 420.
        if(m_sprScrollBg != null)
        {
            bool is19 = MBCameraScale.Gap > 0.15f;

            if(is19 && eViewTYpe != FM_CHARVIEWTYPE.OTHER)
            {
                if (cnt > 5)
                {
                    m_sprScrollBg.height = 442;
                }
                else
                {
                    m_sprScrollBg.height = 420;
                }
            }
        }

        return cnt;
    }

    /// <summary>
    /// Ally state objects; SetView hides all three, then shows at most one depending on the
    /// character's ally type and stats.
    /// </summary>
    public GameObject m_objOffAllyGrade;
    public GameObject m_objOffAllyChar;
    public GameObject m_objOnAlly;

    /// <summary>
    /// One sprite per ally nation; SetView reads m_listAlly at the same index j for each entry.
    /// </summary>
    public List<UISprite> listSprAllyNation;

    /// <summary>
    /// Stat order for the current character, filled by SetView from GetListStat and walked again by
    /// each gauge method.
    /// </summary>
    List<MB_STAT> m_listStatdata;
    public GameObject m_objApplyBtn;
    public GameObject m_objOffApplyBtn;

    /// <summary>
    /// Only resized by GetStatCnt, never shown or hidden here.
    /// </summary>
    public UISprite m_sprScrollBg;

    /// <summary>
    /// The grade enum's integer value plus one and the character type select the sorted stat list
    /// from MBCharacterData.GetSortList.
    /// </summary>
    public List<MB_STAT> GetListStat(MBInfoCharacterData characterData)
    {
        int grade = (int)characterData.GetCharacterData().m_eGrade + 1;
        int type = characterData.GetCharacterData().m_nType;

        List<MB_STAT> data = MBCharacterData.GetSortList(type, grade);

        return data;
    }

    /// <summary>
    /// Main entry: rebuilds the bars, sets ally widgets, name, flag, level and exp readouts, fills
    /// each bar with its stat and event buff, then turns scrolling on or off. isInfo picks the icon
    /// call and isEvent allows the buff display.
    /// </summary>
    public void SetView(MBInfoCharacterData characterData, float scale = 1f, bool isInfo = false, bool isEvent = false)
    {
        bool is19 = MBCameraScale.Gap > 0.15f;

        // Bars are rebuilt first so that m_listStatusBar matches this character before anything
        // writes to it.
        SetStatObj(GetStatCnt(characterData));

        if (m_objOffAllyGrade != null)
            m_objOffAllyGrade.SetActive(false);

        if (m_objOffAllyChar != null)
            m_objOffAllyChar.SetActive(false);

        if (m_objOnAlly != null)
            m_objOnAlly.SetActive(false);

		// With is19 all three ally objects move to y = -145, keeping x and z; m_objOnAlly stays
		// put for OTHER.
		if (is19)
		{
			if (m_objOffAllyGrade != null)
			{
				Vector3 objOffAllyGradePos = m_objOffAllyGrade.transform.localPosition;
				m_objOffAllyGrade.transform.localPosition = new Vector3(objOffAllyGradePos.x, -145f, objOffAllyGradePos.z);
			}
			if (m_objOffAllyChar != null)
			{
				Vector3 objOffAllyCharPos = m_objOffAllyChar.transform.localPosition;
				m_objOffAllyChar.transform.localPosition = new Vector3(objOffAllyCharPos.x, -145f, objOffAllyCharPos.z);
			}
			if (m_objOnAlly != null && eViewTYpe != FM_CHARVIEWTYPE.OTHER)
			{
				Vector3 objOffAllyGradePos = m_objOnAlly.transform.localPosition;
				m_objOnAlly.transform.localPosition = new Vector3(objOffAllyGradePos.x, -145f, objOffAllyGradePos.z);
			}
		}

        m_characterData = characterData;

        MBCharacterData data = characterData.GetCharacterData();

        // distanceCur is experience gained past the current level's threshold. Example: 50 past
        // the threshold with 200 to the next level gives a bar of 0.25 and the percent label
        // computed from 50 and 200.
        int distanceCurToNext = characterData.GetExpCurToNextLv();
        int distanceCur = characterData.m_nExp - characterData.GetExpCurentLv();

        Debug.Log("isInfo"+isInfo);
        if (isInfo)
        {
            m_icon.SetCharacterInScroll(characterData, scale,false,true,isEvent);
        }
        else
        {
            m_icon.SetCharacter(characterData, 1f, true, true, true);
        }

		if ( null != m_nameText)
        {
            m_nameText.text = data.m_strName;
        }

        if (m_flag != null)
        {
            m_flag.spriteName = string.Format("{0}", MBNationData.GetNationSpriteName(characterData.m_eNation));
        }

        // m_nLevel is shown plus one, so level 0 reads "Lv.1/max".
        m_labelLevel.text = string.Format("Lv.{0}/{1}", characterData.m_nLevel + 1, data.m_nMaxLV);
        m_labelExp.text = m_characterData.IsLevelMax ?
            "100%" : MBUtil.GetPerCentByString((distanceCur), (distanceCurToNext));

        // A zero distance to the next level fills the bar instead of dividing by zero.
        if (distanceCurToNext > 0)
        {
            m_progressExp.value = (float)(distanceCur) / (float)(distanceCurToNext);
        }
        else
        {
            m_progressExp.value = 1f;
        }

        int totalCnt = 0;

        // The buff applies only when this card is the in-use character and an event entry exists
        // for its id and the in-use dice.
        bool is_Mine = characterData.m_i64InvenId == MBUserInfo.Instance.usingCharacter.m_i64InvenId;
        FMCharDiceEvent buff = FMCharDiceEvent.GetEventInfo(characterData.m_nId, MBUserInfo.Instance.usingDice.m_dataId);

        m_listStatdata = GetListStat(characterData);

        int grade = (int)characterData.GetCharacterData().m_eGrade + 1;

        bool isGrouping = false;

        // Any SKILL_18 in the stat list puts the character on the combined ally path, as does
        // m_allyType 3.
        for (int i = 0; i < m_listStatdata.Count; i++)
        {
            if (m_listStatdata[i] == MB_STAT.SKILL_18)
            {
                isGrouping = true;
                break;
            }
        }

        UnityEngine.Debug.Log("data.m_allyType : "+data.m_allyType);
        if (isGrouping || data.m_allyType == 3) // 조합 캐릭터(원본LV5 캐릭터 및 합성 캐릭터)
        {
            if (eViewTYpe == FM_CHARVIEWTYPE.OTHER)
            {
                if (m_objApplyBtn != null)
                {
                    Vector3 pos = m_objApplyBtn.transform.localPosition;
                    m_objApplyBtn.transform.localPosition = new Vector3(175, pos.y, pos.z);
                }

                if (m_objOffApplyBtn != null)
                {
                    Vector3 pos = m_objOffApplyBtn.transform.localPosition;
                    m_objOffApplyBtn.transform.localPosition = new Vector3(175, pos.y, pos.z);
                }
            }

            // Each nation sprite is taken from m_listAlly at the same index and cast to MB_NATION;
            // a null m_listAlly logs an error for each sprite instead.
            if (m_objOnAlly != null)
            {             
                if (listSprAllyNation != null)
                {
                    for (int j = 0; j < listSprAllyNation.Count; j++)
                    {
                        if (characterData.m_listAlly != null)
                        {
                            this.listSprAllyNation[j].spriteName = string.Format("{0}", MBNationData.GetNationSpriteName((MB_NATION)characterData.m_listAlly[j]));
                        }
                        else
                        {
                            Debug.LogError("Null");
                        }
                    }
                }

                m_objOnAlly.SetActive(true);
            }
        }
        else // 일반 캐릭터
        {
            if (eViewTYpe == FM_CHARVIEWTYPE.OTHER)
            {
                if (m_objApplyBtn != null)
                {
                    Vector3 pos = m_objApplyBtn.transform.localPosition;
                    m_objApplyBtn.transform.localPosition = new Vector3(-46, pos.y, pos.z);
                }

                if (m_objOffApplyBtn != null)
                {
                    Vector3 pos = m_objOffApplyBtn.transform.localPosition;
                    m_objOffApplyBtn.transform.localPosition = new Vector3(-46, pos.y, pos.z);
                }
            }
           
            // Plain characters show at most one ally notice: type 1 shows the character one, type
            // 2 the grade one.
            if (data.m_allyType == 1 && m_objOffAllyChar != null)
            {
                m_objOffAllyChar.SetActive(true);
            }

            if (data.m_allyType == 2 && m_objOffAllyGrade != null)
            {
                m_objOffAllyGrade.SetActive(true);
            }
        }

        // totalCnt is the next free bar; stats with neither a current nor a max value get no bar,
        // and the loop ends once bars run out.
        for (int i = 0; i < m_listStatdata.Count && totalCnt < m_listStatusBar.Count; i++)
        {
            MB_STAT stat = m_listStatdata[i];

            int nCurStat = characterData.GetStat(stat);
            int nMaxStat = characterData.GetMaxStat(stat);
            if (nCurStat > 0 || nMaxStat > 0)
            {
                int maxvalue = MBDesignData.m_maxCharStat;
                if (m_listStatusBar[totalCnt] != null)
                    m_listStatusBar[totalCnt].gameObject.SetActive(true);
                int eStatlv0 = characterData.GetStatByLevel(stat, 0);
                // A stat that is zero at level 0 and zero now is hidden: grey slider at 0 with the
                // text set from the max value, not the green slider at the current value.
                bool ishide = eStatlv0 == 0 && nCurStat == 0;
                m_listStatusBar[totalCnt].InitValueMax(stat, nCurStat, nMaxStat, maxvalue, MB_STAT_TYPE.FRIENDS, true, ishide);
                if (ishide == false)
                    m_listStatusBar[totalCnt].SetSliderWithColor(MBDiceStatusBar.eColor.kGreen, nCurStat, false, MBDiceStatusBar.eColor.kGreen);
                else
                    m_listStatusBar[totalCnt].SetSliderWithColor(MBDiceStatusBar.eColor.kGrey, 0, false, MBDiceStatusBar.eColor.kGrey);
                if (ishide == false)
                    m_listStatusBar[totalCnt].SetText(nCurStat, nMaxStat, ishide);
                else
                    m_listStatusBar[totalCnt].SetText(nMaxStat, nMaxStat, ishide);

                m_listStatusBar[totalCnt].SetHideSkill(ishide);
                // Any earlier event display is cleared before the buff check, so a card shown
                // without a buff never keeps one from a previous SetView.
                m_listStatusBar[totalCnt].OffEvent();

                if (is_Mine && buff != null && isEvent)
                {
                    foreach (KeyValuePair<int, int> pair in buff.CharBuff)
                    {
                        // Buff keys are the stat's enum value plus one. Example: stat value 2,
                        // pair (3, 10), current 40: the bar gets event 10 and total 50, and the
                        // text reads 50 over the max.
                        if (pair.Key == (int)stat + 1)
                        {
                            m_listStatusBar[totalCnt].SetEvent(pair.Value, nCurStat + pair.Value);
                            m_listStatusBar[totalCnt].SetText(nCurStat + pair.Value, nMaxStat, ishide);
                        }
                    }
                }

                ++totalCnt;
            }
        }

        if (m_scrollView != null)
        {
            m_scrollView.ResetPosition();
        }

        // Bars visible without scrolling: 5, or 6 when is19 or the safe area is narrower than
        // 16:9, unless the view is OTHER.
        int scrollCnt = 5;
        float nativeratio = (Screen.safeArea.width / Screen.safeArea.height) / (16f / 9f);
        string test = string.Format("{0:f2}", nativeratio);
        nativeratio = float.Parse(test);
        if (is19 || nativeratio < 1f)
        {
            if (eViewTYpe != FM_CHARVIEWTYPE.OTHER)
            {
                scrollCnt = 6;
            }
        }
        // Scroll view and scrollbar are enabled only when filled bars exceed that count; example:
        // 6 filled on a narrow screen stays fixed, 7 scrolls.
        if (totalCnt > scrollCnt)
        {
            if (m_scrollView != null)
            {
                m_scrollView.enabled = true;
            }

            if (m_objscrollbar != null)
            {
                m_objscrollbar.gameObject.SetActive(true);
            }
        }
        else
        {
            if (m_scrollView != null)
            {
                m_scrollView.enabled = false;
            }

            if (m_objscrollbar != null)
            {
                m_objscrollbar.gameObject.SetActive(false);
            }
        }
        // Unused bars are hidden when more than 4 are filled, otherwise put in their disabled
        // state; since at least 5 bars are built, a short stat list still shows 5 slots.
        for (int i = totalCnt; i < m_listStatusBar.Count; ++i)
        {
            if (totalCnt > 4)
            {
                if (m_listStatusBar[i] != null)
                    m_listStatusBar[i].gameObject.SetActive(false);
            }
            else
            {
                m_listStatusBar[i].Disable();
            }
        }
    }

    /// <summary>
    /// Redraws the filled bars from the stored character's current stats, either as a red fill to
    /// the max (isMax) or green at the current value with a second color chosen by isClickMax.
    /// </summary>
    public void SetGauge(bool isClickMax, bool isMax = false, bool isAni = true)
    {
        int totalCnt = 0;


        for (int i = 0; i < m_listStatdata.Count && totalCnt < m_listStatusBar.Count; i++)
        {
            MB_STAT stat = m_listStatdata[i];

            int nCurStat = m_characterData.GetStat(stat);
            int nMaxStat = m_characterData.GetMaxStat(stat);
            if (nCurStat > 0 || nMaxStat > 0)
            {
                int eStatlv0 = m_characterData.GetStatByLevel(stat, 0);
                bool ishide = eStatlv0 == 0 && nCurStat == 0;
                // Hidden stats keep their slot but are skipped, so their grey state from SetView
                // stays and later bars keep the same index.
                if (ishide == true)
                {
                    ++totalCnt;
                    continue;
                }
                m_listStatusBar[totalCnt].InitValueMax(stat, nCurStat, nMaxStat, SLIDERMAX, MB_STAT_TYPE.FRIENDS, true, ishide);

                if (isMax)
                {
                    m_listStatusBar[totalCnt].SetSliderWithColor(MBDiceStatusBar.eColor.kRed, nMaxStat, isAni, MBDiceStatusBar.eColor.kGreen);
                    m_listStatusBar[totalCnt].SetText(nMaxStat, nMaxStat, ishide);
                }
                else
                {
                    m_listStatusBar[totalCnt].SetSliderWithColor(MBDiceStatusBar.eColor.kGreen, nCurStat, isAni, isClickMax ?
                        MBDiceStatusBar.eColor.kMax : MBDiceStatusBar.eColor.kRed);
                    m_listStatusBar[totalCnt].SetText(nCurStat, nMaxStat, ishide);
                }
                ++totalCnt;
            }
   
        }

        // Bars from totalCnt up to index 4 are disabled; bars past index 4 are not touched here.
        for (int i = totalCnt; i < 5; ++i)
        {
            m_listStatusBar[i].Disable();
        }
    }

    /// <summary>
    /// The first call only clears the red overlay on every counted bar and returns; every later
    /// call draws the red fill including each bar's EventBuffValue.
    /// </summary>
    public void AddGaugeMax(bool isMax)
    {
        int totalCnt = 0;

        // m_isFirst is private and only cleared here, so the clearing branch runs once per
        // component.
        if (m_isFirst)
        {
            m_isFirst = false;
            for (int i = 0; i < m_listStatdata.Count && totalCnt < m_listStatusBar.Count; i++)
            {
                MB_STAT stat = m_listStatdata[i];
                int nCurStat = m_characterData.GetStat(stat);
                int nMaxStat = m_characterData.GetMaxStat(stat);
                if (nCurStat > 0 || nMaxStat > 0)
                {
                    m_listStatusBar[totalCnt].OffSliderWithColor(MBDiceStatusBar.eColor.kRed);
                    ++totalCnt;
                }
            }
            return;
        }
        else
        {
            for (int i = 0; i < m_listStatdata.Count && totalCnt < m_listStatusBar.Count; i++)
            {
                MB_STAT stat = m_listStatdata[i];
                int nCurStat = m_characterData.GetStat(stat);
                int nMaxStat = m_characterData.GetMaxStat(stat);
                if (nCurStat > 0 || nMaxStat > 0)
                {
                    int eStatlv0 = m_characterData.GetStatByLevel(stat, 0);
                    bool ishide = eStatlv0 == 0 && nCurStat == 0;
                    if (ishide == true)
                    {
                        ++totalCnt;
                        continue;
                    }
                    if (totalCnt >= m_listStatusBar.Count)
                        continue;
                    m_listStatusBar[totalCnt].InitValueMax(stat, nCurStat, nMaxStat, SLIDERMAX, MB_STAT_TYPE.FRIENDS, true, ishide);
                    if (isMax)
                    {
                        // Red fill from the current value to max plus buff; the text then shows
                        // max plus buff over max.
                        m_listStatusBar[totalCnt].SetSliderRed(nCurStat, nMaxStat + m_listStatusBar[totalCnt].EventBuffValue
                            , true, false);
                        m_listStatusBar[totalCnt].SetText(nMaxStat + m_listStatusBar[totalCnt].EventBuffValue, nMaxStat, ishide);
                    }
                    else
                    {
                        // Arguments are swapped compared with the isMax branch: max first, then
                        // current; the text shows current plus buff.
                        m_listStatusBar[totalCnt].SetSliderRed(nMaxStat, nCurStat, true, true);
                        m_listStatusBar[totalCnt].SetText(nCurStat + m_listStatusBar[totalCnt].EventBuffValue, nMaxStat, ishide);
                    }
                    ++totalCnt;
                }
            }
        }

        for (int i = totalCnt; i < 5; ++i)
        {
            m_listStatusBar[i].Disable();
        }
    }
    /// <summary>
    /// Previews the stats a level would give: each bar is green at GetStatByLevel for that level
    /// with its text matched, and the max still comes from GetMaxStat.
    /// </summary>
    public void SetGauge(int level)
    {
        Debug.Log("SetGauge");
        int totalCnt = 0;

        for (int i = 0; i < m_listStatdata.Count && totalCnt < m_listStatusBar.Count; i++)
        {
            MB_STAT stat = m_listStatdata[i];

            // Hide test and slot skipping match SetView, but use this level's value as the current
            // one.
            int nCurStat = m_characterData.GetStatByLevel(stat, level);
            int nMaxStat = m_characterData.GetMaxStat(stat);
            int maxvalue = MBDesignData.m_maxCharStat;
            if (nCurStat > 0 || nMaxStat > 0)
            {
                int eStatlv0 = m_characterData.GetStatByLevel(stat, 0);
                bool ishide = eStatlv0 == 0 && nCurStat == 0;
                if (ishide == true)
                {
                    ++totalCnt;
                    continue;
                }
                m_listStatusBar[totalCnt].InitValueMax(stat, nCurStat, nMaxStat, maxvalue, MB_STAT_TYPE.FRIENDS, true, ishide);
                m_listStatusBar[totalCnt].SetSliderWithColor(MBDiceStatusBar.eColor.kGreen, nCurStat, false, MBDiceStatusBar.eColor.kGreen);
                m_listStatusBar[totalCnt].SetText(nCurStat, nMaxStat, ishide);
                ++totalCnt;
            }          
        }

        for (int i = totalCnt; i < 5; ++i)
        {
            m_listStatusBar[i].Disable();
        }
    }
    /// <summary>
    /// Lays a blue overlay at each stat's value for the given level; AnimatelevelUp uses it to mark
    /// the target level over the green current-level gauge.
    /// </summary>
    public void SetGuideBlue(int level,bool isUpdateText = true)
    {
        int totalCnt = 0;

        for (int i = 0; i < m_listStatdata.Count && totalCnt < m_listStatusBar.Count; i++)
        {
            MB_STAT stat = m_listStatdata[i];

            int nCurStat = m_characterData.GetStatByLevel(stat, level);
            int nMaxStat = m_characterData.GetMaxStat(stat);
            if (nCurStat > 0 || nMaxStat > 0)
            {
                int eStatlv0 = m_characterData.GetStatByLevel(stat, 0);
                bool ishide = eStatlv0 == 0 && nCurStat == 0;
                if (ishide == true)
                {
                    ++totalCnt;
                    continue;
                }
                m_listStatusBar[totalCnt].InitValueMax(stat, nCurStat, nMaxStat, SLIDERMAX, MB_STAT_TYPE.FRIENDS, isUpdateText, false);
                m_listStatusBar[totalCnt].AddSliderWithColor(MBDiceStatusBar.eColor.kBlue, nCurStat, true, MBDiceStatusBar.eColor.kBlue);
                // isUpdateText also goes to InitValueMax as its text flag; text color is green
                // when true, red when false.
                m_listStatusBar[totalCnt].SetTextColor(isUpdateText ? MBDiceStatusBar.eColor.kGreen : MBDiceStatusBar.eColor.kRed);
                ++totalCnt;
            }
        }

        for (int i = totalCnt; i < 5; ++i)
        {
            m_listStatusBar[i].Disable();
        }
    }

    /// <summary>
    /// Clears the blue overlay by plain index over the first bars, up to the shorter of the stat
    /// list and the bar list, without the stat filter the other methods use.
    /// </summary>
    public void OffGuideBlue()
    {
        Debug.Log("OffGuideBlue");
        for (int i = 0; i < m_listStatdata.Count && i < m_listStatusBar.Count; ++i)
        {
            m_listStatusBar[i].OffSliderWithColor(MBDiceStatusBar.eColor.kBlue);
        }
    }

    /// <summary>
    /// Experience-per-second multiplier for AnimatelevelUp; 1.5 for small gains, 9 for multi-level
    /// ones.
    /// </summary>
    private float m_exp_up_speed = 1.5f;
    private bool m_isFirst = true;

    /// <summary>
    /// Coroutine that counts experience up from expFrom to expTo, redrawing the level label, exp
    /// bar and gauges each frame and calling onLvup when the level changes; onEnd runs after the
    /// final frame.
    /// </summary>
    public IEnumerator AnimatelevelUp(MBInfoCharacterData srcInfoChar,
        int expFrom, int expTo, Action<int> onLvup, Action onEnd = null)
    {
        int lvFrom = srcInfoChar.GetCharacterData().GetLVData().GetLevel(expFrom);
        int lvTo = srcInfoChar.GetCharacterData().GetLVData().GetLevel(expTo);
        int lvUpCount = lvTo - lvFrom;

        // Gains of 0 or 1 level run at 1.5, two or more at 9; the speed drops back to 1.5 once the
        // target level is reached.
        if (lvUpCount < 2)
            m_exp_up_speed = 1.5f;
        else
            m_exp_up_speed = 9f;

        m_icon.CloseBT(false);

        // Waits one frame after the icon button is closed before the count starts.
        yield return null;

        float curExp = expFrom;
        int exLv = lvFrom;

        // When expTo is below expFrom the loop never runs and only the end steps are done.
        while (curExp <= expTo)
        {
            int curLv = srcInfoChar.GetCharacterData().GetLVData().GetLevel((int)curExp);
            float displayExp = curExp - srcInfoChar.GetCharacterData().GetLVData().GetExp(curLv);
            int displayExpMax = srcInfoChar.GetCharacterData().GetLVData().GetExpToNext(curLv);
            // lowLVAcc is above zero only when a level needs under 4 exp (2 gives 0.5), so a level
            // with a zero requirement still advances by 1 per unit of time and speed.
            float lowLVAcc = 1f - (displayExpMax) * 0.25f;
            if (lowLVAcc < 0f)
                lowLVAcc = 0f;
            if (lvTo == curLv)
                m_exp_up_speed = 1.5f;

            if (null != m_labelExp)
                m_labelExp.text = MBUtil.GetPerCentByString((int)displayExp, displayExpMax);

            if (displayExpMax > 0)
            {
                if (null != m_progressExp)
                    m_progressExp.value = (float)(displayExp) / (float)(displayExpMax);
            }
            else
            {
                if (null != m_progressExp)
                    m_progressExp.value = 1f;
            }

            // A frame that skips several levels reports only the level it lands on, so onLvup may
            // not see every level in between.
            if (exLv != curLv)
            {
                exLv = curLv;
                if (null != onLvup)
                    onLvup(curLv);
            }

            m_labelLevel.text = string.Format("Lv.{0}/{1}", curLv + 1, srcInfoChar.GetCharacterData().m_nMaxLV);

          
            // Green shows the current level's stats and blue the target level's, with text colored
            // red because isUpdateText is false.
            SetGauge(curLv);
            SetGuideBlue(lvTo, false);


            // The frame where curExp has reached expTo is drawn before the loop exits.
            if (curExp >= expTo)
            {
                break;
            }

            // Each level takes about the same time whatever its size: at speed 1.5 with 100 exp to
            // next and a 0.016 s frame, curExp grows by 2.4, so about 0.67 s per level.
            curExp += Time.deltaTime * (displayExpMax + lowLVAcc) * m_exp_up_speed;
            if (curExp > expTo)
                curExp = expTo;


            
            yield return null;
        }

       
        // Checks the source data, not expTo; a max-level character ends with "MAX" and a full bar.
        if (srcInfoChar.IsLevelMax)
        {

            if (null != m_labelExp)
                m_labelExp.text = "MAX";
            if (null != m_progressExp)
                m_progressExp.value = 1f;
        }

        // Reopens the icon button closed at the start before onEnd is called.
        m_icon.CloseBT(true);

        if (null != onEnd)
            onEnd();
    }

    /// <summary>
    /// Fixed table from card grade to an index; any grade not listed returns 5, the same as LV_1.
    /// </summary>
    public static int GetIdxByGarde(MB_CARD_GRADE grade)
    {
        switch(grade)
        {
            case MB_CARD_GRADE.LV_1: return 5;
            case MB_CARD_GRADE.LV_2: return 1;
            case MB_CARD_GRADE.LV_3: return 0;
            case MB_CARD_GRADE.LV_4: return 0;
            case MB_CARD_GRADE.LV_5: return 3;
            case MB_CARD_GRADE.LV_6: return 3;
            case MB_CARD_GRADE.LV_7: return 2;
            case MB_CARD_GRADE.LV_8: return 2;
            case MB_CARD_GRADE.LV_9: return 2;
            case MB_CARD_GRADE.LV_10: return 2;
            default: return 5;
        }
    }
}
