/*
 * Drives a character card detail panel: it shows the card's level and experience bars, animates
 * experience gains frame by frame, previews an expected gain, lists the character's stat
 * descriptions, and fills the stat bars and the nation passage line. ApplyMainInfoData sets the
 * static state of the card and bars. StartExpAni later runs the ExpAni coroutine to move the same
 * bars from an old experience total to a new one, reporting each level reached on the way. Many
 * view references are null-checked before use, so a prefab can leave out widgets it does not show.
 * Levels are handled zero-based and displayed plus one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CharecterCardInfo : MonoBehaviour
{
    public UILabel m_Exp;
    public UISlider m_ExpSlider;
    public UISlider m_ExpExpectSlider;
    public MBProgressBar m_ExpProgressBar;
    public MBProgressBar m_ExpExpectProgressBar;
    public UILabel m_labelLevelInfo;
    /// <summary>
    /// One bar per displayed stat, filled in order by ApplyStatus from the shared stat index list.
    /// </summary>
    public List<MBDiceStatusBar> m_StatSlider;
    public MBCharacterCard3D m_EquippedCard;
    public MBCardFrame m_CardFrame;
    public GameObject m_Effect;
    
    public UILabel m_infoText; // 디테일 정보
    public UILabel m_infoTextLarge;
    public UIScrollView m_infoScroll;
    public UIScrollView m_infoScrollLarge;
    public GameObject objDescriptionRoot;
    public GameObject objLargeDescriptionRoot;
    

    public GameObject m_objRootLevelUpEffect;
    public GameObject m_objLevelMax;

    /// <summary>
    /// Multiplier on the fill rate in ExpAni. Each frame adds about one level's worth of points per
    /// second times this value, so 1.5 fills any level in about two thirds of a second.
    /// </summary>
    public float m_fExpUpSpeed = 1.5f;
    
    // pvp map
    public GameObject objMapPlayer2;
    public GameObject objMapPlayer3;
    public GameObject objMapPlayer4;
    public UIGrid gridMapPlayer;

    public GameObject objEquipButton;

    public UISprite m_sprNation;
    public UILabel m_lbName;
    public UILabel m_lbPassage;
    /// <summary>
    /// Original text of m_lbPassage, kept as a format template that ApplyStatus fills with the
    /// nation name and the passage value.
    /// </summary>
    private string passageLabel = null;
    public UILabel m_lbGrade;
    public UISprite m_sprGrade;

    const int GAUGE_MAX = 50;

    void Awake()
    {
        // Captured before anything overwrites the label, so Awake must run before ApplyStatus
        // writes m_lbPassage; string.Format throws on a null template.
        passageLabel = m_lbPassage.text;
    }
    
    /// <summary>
    /// Hides the expected-gain bars so no stale preview stays visible during the animation. onLvup
    /// receives each new zero-based level reached, and onEnd runs once after the bars reach expTo.
    /// </summary>
    public void StartExpAni(MBInfoCharacterData srcInfoChar, int expFrom, int expTo, System.Action<int> onLvup = null, System.Action onEnd = null)
    {
        if(m_ExpExpectSlider != null)
        {
            m_ExpExpectSlider.gameObject.SetActive(false);
        }
        if (m_ExpExpectProgressBar != null)
        {
            m_ExpExpectProgressBar.gameObject.SetActive(false); 
        }

        StartCoroutine(ExpAni(srcInfoChar, expFrom, expTo, onLvup, onEnd));
    }

    IEnumerator ExpAni(MBInfoCharacterData srcInfoChar,int expFrom, int expTo, System.Action<int> onLvup, System.Action onEnd = null)
    {
        // Starting level, used so the first frame does not count as a level-up.
        int lvFrom = srcInfoChar.GetCharacterData().GetLVData().GetLevel(expFrom);

        // Waits one frame before the first bar update.
        yield return null;

        float curExp = expFrom;
        int exLv = lvFrom;
        // Ends after the frame that draws exactly expTo; if expFrom is already above expTo, the
        // loop is skipped and only onEnd runs.
        while (curExp <= expTo)
        {
            int curLv = srcInfoChar.GetCharacterData().GetLVData().GetLevel((int)curExp);
            
            // Progress inside the current level: the total minus the experience needed to reach
            // this level.
            float displayExp = curExp - srcInfoChar.GetCharacterData().GetLVData().GetExp(curLv);
            int displayExpMax = srcInfoChar.GetCharacterData().GetLVData().GetExpToNext(curLv);

            // Extra speed for tiny levels, positive only when a level needs fewer than four
            // points; e.g. a 2-point level adds 0.5, while a 100-point level gives 1 - 25 = -24,
            // clamped to 0.
            float lowLVAcc = 1f - (displayExpMax * 0.25f);
            if( lowLVAcc < 0f )
            {
                lowLVAcc = 0f;
            }
            if (m_Exp != null)
            {
                UpdateExpText((int)displayExp, displayExpMax);
            }
            // A level with zero points to next shows a full bar instead of dividing by zero.
            if (displayExpMax > 0)
            {
                if (m_ExpSlider != null)
                    m_ExpSlider.value = displayExp / (float)displayExpMax;
                if (m_ExpProgressBar != null)
                    m_ExpProgressBar.value = displayExp / (float)displayExpMax;
            }
            else
            {
                if (m_ExpSlider != null)
                    m_ExpSlider.value = 1;
                if (m_ExpProgressBar != null)
                    m_ExpProgressBar.value = 1;
            }
            // The level changed since the last frame, so refresh the card's level badge and label,
            // then report the new level.
            if( exLv != curLv )
            {
                exLv = curLv;
                if (m_CardFrame && m_CardFrame.obj_bdCardFrame && m_CardFrame.obj_bdCardFrame.GetComponent<MBCharacterCard3D>())
                {
                    m_CardFrame.obj_bdCardFrame.GetComponent<MBCharacterCard3D>().ChangeLv(curLv);
                }
                if (m_labelLevelInfo != null)
                {
                    if (srcInfoChar != null)
                        m_labelLevelInfo.text = string.Format(MBText.character_level_info_before, curLv + 1, srcInfoChar.GetCharacterData().m_nMaxLV.ToString());
                    else
                        m_labelLevelInfo.text = string.Empty;
                }
                if (onLvup != null)
                    onLvup(curLv);
            }
            // 종료 처리
            if (curExp >= expTo)
            {
                // Stops here so the final value stays drawn instead of advancing past it.
                break;
            }
            // The rate scales with the size of the current level, so each level takes a similar
            // time; e.g. 100 points, deltaTime 0.02 and speed 1.5 add 3 points this frame.
            curExp += Time.deltaTime * (displayExpMax + lowLVAcc) * m_fExpUpSpeed;
            if (curExp > expTo)
            {
                // Clamped so the last step lands exactly on expTo, and the next pass draws it once
                // before breaking.
                curExp = expTo;
            }

            yield return null;
        }
        if (onEnd != null)
        {
            onEnd();
        }
    }
    
    /// <summary>
    /// Sets the card's static state for srcInfoChar; a null character clears the level label and
    /// hides every bar. A positive iExpectAddExp shows the expected-gain bars filled to where this
    /// level's progress would be after the gain, capped at full.
    /// </summary>
    public void ApplyMainInfoData(MBInfoCharacterData srcInfoChar, int iExpectAddExp = 0)
    {
        // Without a card frame, nothing else is updated, not even the bars.
        if (m_CardFrame == null)
            return;

        // Called before the null check, so a null character also reaches the frame.
        m_CardFrame.SetCardCharacter3D(srcInfoChar);

        if (srcInfoChar != null)
        {
            // 카드 프레임에 표시된 캐릭 카드를 찾아서 업데이트
            if (m_CardFrame.obj_bdCardFrame != null && m_objLevelMax != null && m_CardFrame.obj_bdCardFrame.GetComponent<MBCharacterCard3D>() != null)
            {
                m_CardFrame.obj_bdCardFrame.GetComponent<MBCharacterCard3D>().ChangeLv(srcInfoChar.m_nLevel);
            }
            // 만렙표시 이미지 처리
            if (m_objLevelMax != null)
                m_objLevelMax.SetActive(srcInfoChar.IsLevelMax);
        }

        // 캐릭 카드 정보
        if (m_labelLevelInfo != null)
        {
            if (srcInfoChar != null)
                m_labelLevelInfo.text = string.Format(MBText.character_level_info_before, srcInfoChar.m_nLevel + 1, srcInfoChar.GetCharacterData().m_nMaxLV.ToString());
            else
                m_labelLevelInfo.text = string.Empty;
        }

        if (srcInfoChar == null)
        {
            if (m_ExpSlider)
                m_ExpSlider.gameObject.SetActive(false);
            if (m_ExpProgressBar)
                m_ExpProgressBar.gameObject.SetActive(false);
            if (m_ExpExpectSlider)
                m_ExpExpectSlider.gameObject.SetActive(false);
            if (m_ExpExpectProgressBar)
                m_ExpExpectProgressBar.gameObject.SetActive(false);
            if (m_objLevelMax)
                m_objLevelMax.gameObject.SetActive(false);
            return;
        }

        // Shown again here because an earlier call with a null character may have hidden them.
        if(m_ExpSlider)
            m_ExpSlider.gameObject.SetActive(true);
        if (m_ExpProgressBar)
            m_ExpProgressBar.gameObject.SetActive(true);
        if (m_ExpExpectSlider)
            m_ExpExpectSlider.gameObject.SetActive(true);
        if (m_ExpExpectProgressBar)
            m_ExpExpectProgressBar.gameObject.SetActive(true);
        // 경험치 치 수치
        int ExpToNextLv = srcInfoChar.GetExpToNextLv();
        int DisplayExp = srcInfoChar.m_nExp - srcInfoChar.GetExpCurentLv();
        if (m_Exp != null)
        {
            UpdateExpText(DisplayExp, ExpToNextLv);
            // The numeric text is hidden for a character at its level cap.
            m_Exp.gameObject.SetActive(!srcInfoChar.IsLevelMax);
        }

        if (ExpToNextLv > 0)
        {
            if (m_ExpSlider != null)
                m_ExpSlider.value = (float)DisplayExp / (float)ExpToNextLv;
            if (m_ExpProgressBar != null)
                m_ExpProgressBar.value = (float)DisplayExp / (float)ExpToNextLv;
        }
        else
        {
            if (m_ExpSlider != null)
                m_ExpSlider.value = 1;
            if (m_ExpProgressBar != null)
                m_ExpProgressBar.value = 1;
        }

        if(m_ExpExpectSlider != null)
        {
            if( iExpectAddExp > 0 )
            { 
                    // Expected progress inside the current level; e.g. level start 100, exp 130,
                    // 60 to next and 50 expected give (180 - 100) / 60 = 1.33, capped to 1.
                    int ExpectDisplayExp = srcInfoChar.m_nExp + iExpectAddExp- srcInfoChar.GetExpCurentLv();
                    float fpercent = (float)ExpectDisplayExp / (float)ExpToNextLv;
                    if(fpercent > 1.0f)
                    {
                        fpercent = 1f;
                    }
                    m_ExpExpectSlider.gameObject.SetActive(true);
                    m_ExpExpectSlider.value = fpercent;
            }
            else
            {
                // With no expected gain, the bar is hidden but set to the current fill, so it
                // matches the main bar if it is shown again.
                m_ExpExpectSlider.gameObject.SetActive(false);
                m_ExpExpectSlider.value = (float)DisplayExp / (float)ExpToNextLv;
            }
        }

        if (m_ExpExpectProgressBar != null)
        {
            if (iExpectAddExp > 0)
            {
                int ExpectDisplayExp = srcInfoChar.m_nExp + iExpectAddExp - srcInfoChar.GetExpCurentLv();
                float fpercent = (float)ExpectDisplayExp / (float)ExpToNextLv;
                if (fpercent > 1.0f)
                {
                    fpercent = 1f;
                }
                m_ExpExpectProgressBar.gameObject.SetActive(true);
                m_ExpExpectProgressBar.value = fpercent;
            }
            else
            {
                m_ExpExpectProgressBar.gameObject.SetActive(false);
                m_ExpExpectProgressBar.value = (float)DisplayExp / (float)ExpToNextLv;
            }
        }
        // Sets the level badge on the card frame's 3D card once more, if that card exists.
        if (m_CardFrame && m_CardFrame.obj_bdCardFrame && m_CardFrame.obj_bdCardFrame.GetComponent<MBCharacterCard3D>())
        {
            m_CardFrame.obj_bdCardFrame.GetComponent<MBCharacterCard3D>().ChangeLv(srcInfoChar.m_nLevel);
        }
    }


    /// <summary>
    /// Writes one paragraph per stat with a positive value into both the normal and the large
    /// description labels. m_infoText and m_infoScroll are required; a null TargetData empties the
    /// labels.
    /// </summary>
    public void SetInfoText( MBInfoCharacterData TargetData)
    {
        if (m_infoText == null || m_infoScroll == null)
        {
            return;
        }
        if( TargetData == null )
        {
            m_infoText.text = string.Empty;

            if(m_infoTextLarge)
            {
                m_infoTextLarge.text = string.Empty;
            }
            m_infoScroll.ResetPosition();

            if(m_infoScrollLarge)
            {
                m_infoScrollLarge.ResetPosition();
            }
            return;
        }
        
        string TargetText = string.Empty;

        for ( int iStat = (int)MB_STAT.NULL; iStat < 21; iStat++)
        {
            int charStat = TargetData.GetStat((MB_STAT)iStat);
            if( charStat > 0 )
            {
                // Each stat's info string is used as a format that takes the value, and entries
                // are separated by a blank line.
                TargetText += string.Format( MBStatData.GetStatData((MB_STAT)iStat).info, charStat ) + "\n\n";
            }
        }

        m_infoText.text = TargetText;
        if(m_infoTextLarge)
        {
            m_infoTextLarge.text = TargetText;
        }
        // Scroll views are reset after the text changes so they return to their start position.
        m_infoScroll.ResetPosition();
        if(m_infoScrollLarge)
        {
            m_infoScrollLarge.ResetPosition();
        }
    }

    /// <summary>
    /// Fills name, nation, grade and stat bars from BaseData, comparing each stat to TargetData
    /// when one is given. Without TargetData, both sides use the base value, so no change shows.
    /// The passage line uses TargetData's nation and value when a target exists.
    /// </summary>
    public void ApplyStatus(MBInfoCharacterData BaseData, MBInfoCharacterData TargetData, bool labelAni = true)
    {
        
        if (BaseData != null)
        {
            if (m_lbName != null)
                m_lbName.text = BaseData.GetCharacterData().m_strName;

            if (m_sprNation != null)
                m_sprNation.spriteName = MBNationData.GetNationSpriteName(BaseData.m_eNation);

            if (m_lbGrade != null)
            {
                m_lbGrade.text = BaseData.GetCharacterData().gradeString;
                m_lbGrade.effectColor = MBUtil.GetOutGameUIFriendsGradeTextColor(BaseData.GetCharacterData().gradeInt);
            }
            if( m_sprGrade != null )
            {
                m_sprGrade.color = MBUtil.GetOutGameUIFriendsGradeBgColor( BaseData.GetCharacterData().gradeInt );
            }

            int nSkillIdxCount = 0;     // 2019.11.12 FriendsOutGame에서 계속 실수하는 부분으로 인덱스 증가 확인위해 만들어둠
            // i walks the bars while nSkillIdxCount walks the shared stat list. The nation passage
            // entry is skipped because it has its own label, so the list needs one extra entry
            // whenever passage falls inside the range used.
            for (int i = 0; i < m_StatSlider.Count; i++)
            {
                MB_STAT SetStat = MBCharacterData.s_listUseSkillIdx[nSkillIdxCount++];
                if (SetStat == MB_STAT.INC_NATION_PASSAGE)
                {
                    SetStat = MBCharacterData.s_listUseSkillIdx[nSkillIdxCount++];
                }
                MBDiceStatusBar statbar = m_StatSlider[i];
                int ResultStat = BaseData.GetStat(SetStat);
                int ResultTargetStat = 0;

                if (TargetData != null)
                {
                    ResultTargetStat = TargetData.GetStat(SetStat);
                }
                else
                {
                    ResultTargetStat = ResultStat;
                }

                statbar.gameObject.SetActive(true);

                // Every bar uses the same design-wide maximum as its scale.
                int maxCharStat = MBDesignData.m_maxCharStat;
                if (TargetData == null)
                {
                    statbar.Init(SetStat, ResultStat, ResultStat, maxCharStat, MB_STAT_TYPE.FRIENDS, false);
                    statbar.SetSlider(ResultStat, ResultStat, false);
                }
                else
                {
                    statbar.Init(SetStat, ResultStat, ResultTargetStat, maxCharStat, MB_STAT_TYPE.FRIENDS, false);
                    statbar.SetSlider(ResultStat, ResultTargetStat, false);
                }

            }
            int iPassage = 0;
            if (TargetData == null)
            {
                iPassage = BaseData.GetStat(MB_STAT.INC_NATION_PASSAGE);
                if (m_lbPassage != null)
                {
                    m_lbPassage.text = string.Format(passageLabel, MBNationData.GetNationName(BaseData.m_eNation), iPassage);
                }
            }

            else
            {
                iPassage = TargetData.GetStat(MB_STAT.INC_NATION_PASSAGE);
                if (m_lbPassage != null)
                {
                    m_lbPassage.text = string.Format(passageLabel, MBNationData.GetNationName(TargetData.m_eNation), iPassage);
                }
            }
        }
        else
        {
            // Nothing on the panel changes when BaseData is null.
            Debug.LogError("### Base Data  = NULL");
        }
    }

    /// <summary>
    /// Same as ApplyStatus with no target; LastRandomType is not read.
    /// </summary>
    public void ApplyStatusV2(MBInfoCharacterData BaseData, MB_STAT LastRandomType = MB_STAT.NULL)
    {
        ApplyStatus(BaseData, null, true);
    }
    public void NationStats(MBInfoCharacterData BaseData)
    {
    }

    public void ApplyStatus(MBInfoCharacterData BaseData)
    {
        ApplyStatus(BaseData, null);
    }

    /// <summary>
    /// True shows the equip button and the small description and hides the large description; false
    /// does the reverse, so one description root is visible at a time.
    /// </summary>
    public void SetActiveEquipButton(bool value )
    {
        if(objEquipButton != null )
        {
            objEquipButton.SetActive(value);
        }
        if( objDescriptionRoot != null )
        {
            objDescriptionRoot.SetActive(value);
        }
        if (objLargeDescriptionRoot != null)
        {
            objLargeDescriptionRoot.SetActive(!value);
        }

    }
    /// <summary>
    /// Only updates the card badge; labels and bars are left as they are.
    /// </summary>
    public void SetLevel(int level)
    {
        if(m_CardFrame != null && m_CardFrame.obj_bdCardFrame != null && m_CardFrame.obj_bdCardFrame.GetComponent<MBCharacterCard3D>())
        {
            m_CardFrame.obj_bdCardFrame.GetComponent<MBCharacterCard3D>().ChangeLv(level);
        }
    }

    /// <summary>
    /// The text comes from MBUtil.GetPerCentByString, given the in-level value and its maximum.
    /// </summary>
    public void UpdateExpText(int value, int max)
    {
        if (m_Exp != null)
        {
            m_Exp.text = MBUtil.GetPerCentByString(value, max);
        }
    }
}
