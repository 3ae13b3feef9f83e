using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The character level-up panel of the character scene: the main character with its level, exp
/// and stats, the materials, the price (with the event discount), the grade filter of the auto
/// pick, and the exp animation after a level-up. A panel of the scene, not a dialog.
/// </summary>
public class MBLevelUpPopupNew : MonoBehaviour
{
    public enum eTextMode
    {
        kNormal,
        kPrewview,
    }

    public CharacterIcon m_iconMain;
    public List<CharacterIcon> m_listIconSub = new List<CharacterIcon> ();
    public UILabel m_lbLevel;
    public UILabel m_lbExp;
    public UILabel m_lbPrice;
    public UILabel m_lbText;
    public List<UILabel> m_listStat = new List<UILabel> ();
    public UISlider m_sliderExp;
    public GameObject m_objLevelUpEffect;
    public GameObject m_objEventTag;
    public SelectGradeInLevelUpPop m_selectGradePop;

    // Discount of the level-up price in percent while a level-up event runs.
    [NonSerialized] public double DiscountPriceByEvent = 0d;
    [NonSerialized] public MBInfoCharacterData m_mainCharacter;
    [NonSerialized] public List<MBInfoCharacterData> m_listSub = new List<MBInfoCharacterData> ();

    public void SetCharacter ( MBInfoCharacterData info, bool isUpStat )
    {
        m_mainCharacter = info;
        if ( m_iconMain != null )
        {
            m_iconMain.gameObject.SetActive ( info != null );
            if ( info != null )
                m_iconMain.SetCharacterInScroll ( info );
        }
        UpdateStatusGroup ( info, 0 );
        UpdateBtnUpPrice ();
    }

    public void UpdateList ( MBInfoCharacterData main, List<MBInfoCharacterData> subs, bool isUpdateMain )
    {
        m_mainCharacter = main;
        m_listSub.Clear ();
        if ( subs != null )
            m_listSub.AddRange ( subs );
        for ( int i = 0; i < m_listIconSub.Count; i++ )
        {
            if ( m_listIconSub[i] == null )
                continue;
            bool has = i < m_listSub.Count;
            m_listIconSub[i].gameObject.SetActive ( has );
            if ( has )
                m_listIconSub[i].SetCharacterInScroll ( m_listSub[i] );
        }
    }

    /// <summary>
    /// Level, exp and stats the main character would have with the given extra exp.
    /// </summary>
    public void UpdateStatusGroup ( MBInfoCharacterData info, int addExp )
    {
        if ( info == null )
            return;
        MBInfoCharacterData shown = addExp > 0 ? info.CreateExpectCharacter ( addExp ) : info;
        if ( m_lbLevel != null )
            m_lbLevel.text = shown.m_nLevel.ToString ();
        int expInLevel = shown.m_nExp - shown.GetExpCurentLv ();
        if ( m_lbExp != null )
            m_lbExp.text = string.Format ( "{0}/{1}", expInLevel, shown.GetExpCurToNextLv () );
        if ( m_sliderExp != null && shown.GetExpCurToNextLv () > 0 )
            m_sliderExp.value = (float)expInLevel / shown.GetExpCurToNextLv ();
        for ( int i = 0; i < m_listStat.Count; i++ )
        {
            if ( m_listStat[i] != null )
                m_listStat[i].text = shown.GetStat ( (MB_STAT)i ).ToString ();
        }
    }

    public void UpdateLevelUpInfo ( MBInfoCharacterData main, List<MBInfoCharacterData> subs, bool isUpdateMain )
    {
        UpdateList ( main, subs, isUpdateMain );
        UpdateStatusGroup ( main, MBInfoCharacterData.GetExpectAddExp ( m_listSub ) );
        UpdateBtnUpPrice ();
    }

    public void UpdateBtnUpPrice ()
    {
        int price = m_mainCharacter != null ? m_mainCharacter.GetGrowthUPPrice ( m_listSub, DiscountPriceByEvent ) : 0;
        if ( m_lbPrice != null )
            m_lbPrice.text = MBUtil.GetCommaNumber ( price );
    }

    /// <summary>
    /// Level-up event: the event tag is shown while a discount is running.
    /// </summary>
    public void CheckLvEvent ()
    {
        if ( m_objEventTag != null )
            m_objEventTag.SetActive ( DiscountPriceByEvent > 0d );
    }

    public void CheckEventPrice ()
    {
        if ( DiscountPriceByEvent < 0d )
            DiscountPriceByEvent = 0d;
    }

    public void ResetBT ()
    {
        m_listSub.Clear ();
        UpdateList ( m_mainCharacter, null, false );
        UpdateBtnUpPrice ();
    }

    public void SetLevelupText ( eTextMode mode )
    {
        if ( m_lbText != null )
            m_lbText.gameObject.SetActive ( mode == eTextMode.kPrewview );
    }

    /// <summary>
    /// Grades the auto pick may take materials from.
    /// </summary>
    public List<MB_CARD_GRADE> GetSelectGrade ()
    {
        return m_selectGradePop != null ? m_selectGradePop.SELECT_GRADE : new List<MB_CARD_GRADE> ();
    }

    public void CloseSelectGradePop ()
    {
        if ( m_selectGradePop != null && m_selectGradePop.IsOpen () )
            m_selectGradePop.OnClickClose ();
    }

    public bool IsOpenPopup ()
    {
        return m_selectGradePop != null && m_selectGradePop.IsOpen ();
    }

    /// <summary>
    /// Closes the panel's own sub popups (the grade filter).
    /// </summary>
    public void CloseAllPopup ()
    {
        CloseSelectGradePop ();
    }

    public IEnumerator LevelUPEffect ( int addExp )
    {
        if ( m_objLevelUpEffect != null )
            m_objLevelUpEffect.SetActive ( true );
        yield return new WaitForSeconds ( 1f );
        if ( m_objLevelUpEffect != null )
            m_objLevelUpEffect.SetActive ( false );
    }

    /// <summary>
    /// Runs the exp bar from the old exp to curExp; onLevel gets each level reached, onFinish runs
    /// at the end.
    /// </summary>
    public void StartExpAni ( MBInfoCharacterData info, int addExp, int curExp, Action<int> onLevel, Action onFinish )
    {
        StartCoroutine ( co_ExpAni ( info, onLevel, onFinish ) );
    }

    private IEnumerator co_ExpAni ( MBInfoCharacterData info, Action<int> onLevel, Action onFinish )
    {
        yield return null;
        if ( info != null )
        {
            UpdateStatusGroup ( info, 0 );
            if ( onLevel != null )
                onLevel ( info.m_nLevel );
        }
        if ( onFinish != null )
            onFinish ();
    }
}
