using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The character grade-up panel of the character scene: the main character and up to three
/// materials of the same grade, the auto pick, and the effect after a grade-up.
/// </summary>
public class MBGradeUpPopupNew : MonoBehaviour
{
    public CharacterIcon m_iconMain;
    public List<CharacterIcon> m_listIconSub = new List<CharacterIcon> ();
    public UILabel m_lbPrice;
    public GameObject m_objGradeUpEffect;
    public GameObject m_objResult;

    [System.NonSerialized] public MBInfoCharacterData m_mainCharacter;
    [System.NonSerialized] public List<MBInfoCharacterData> m_listSub = new List<MBInfoCharacterData> ();

    /// <summary>
    /// Sets the character to grade up (null clears it); false when it cannot be graded up (no
    /// higher grade).
    /// </summary>
    public bool SetMainCharacter ( MBInfoCharacterData info )
    {
        m_mainCharacter = info;
        m_listSub.Clear ();
        UpdateList ( m_listSub );
        if ( m_iconMain != null )
        {
            m_iconMain.gameObject.SetActive ( info != null );
            if ( info != null )
                m_iconMain.SetCharacterInScroll ( info );
        }
        if ( info == null )
            return true;
        MBCharacterData data = info.GetCharacterData ();
        if ( data == null )
            return false;
        if ( m_lbPrice != null )
            m_lbPrice.text = MBUtil.GetCommaNumber ( MBInfoCharacterData.GetGradeUPPrice ( data.m_eGrade ) );
        return data.m_eGrade < MB_CARD_GRADE.LV_10;
    }

    public void UpdateList ( List<MBInfoCharacterData> subs )
    {
        m_listSub = subs != null ? new List<MBInfoCharacterData> ( subs ) : new List<MBInfoCharacterData> ();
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
    /// The characters of the list that can be spent on the main character's grade-up.
    /// </summary>
    public List<MBInfoCharacterData> GetMaterial ( List<MBInfoCharacterData> list )
    {
        List<MBInfoCharacterData> result = new List<MBInfoCharacterData> ();
        if ( m_mainCharacter == null || list == null )
            return result;
        MBCharacterData data = m_mainCharacter.GetCharacterData ();
        if ( data == null )
            return result;
        for ( int i = 0; i < list.Count; i++ )
        {
            if ( list[i] != m_mainCharacter && list[i] != MBUserInfo.Instance.usingCharacter && list[i].CanGradeUpMaterial ( data.m_eGrade ) )
                result.Add ( list[i] );
        }
        return result;
    }

    /// <summary>
    /// Up to count materials not picked yet, lowest level first.
    /// </summary>
    public List<MBInfoCharacterData> GetAutoPickList ( int count, List<MBInfoCharacterData> list )
    {
        List<MBInfoCharacterData> candidates = GetMaterial ( list );
        candidates.RemoveAll ( c => m_listSub.Contains ( c ) );
        candidates.Sort ( ( a, b ) => a.m_nLevel.CompareTo ( b.m_nLevel ) );
        if ( candidates.Count > count )
            candidates.RemoveRange ( count, candidates.Count - count );
        return candidates;
    }

    public IEnumerator GradeUPEffect ()
    {
        if ( m_objGradeUpEffect != null )
            m_objGradeUpEffect.SetActive ( true );
        yield return new WaitForSeconds ( 1f );
        if ( m_objGradeUpEffect != null )
            m_objGradeUpEffect.SetActive ( false );
    }

    /// <summary>
    /// Shows the graded-up character.
    /// </summary>
    public void SuccessGradeUp ( MBInfoCharacterData info )
    {
        SetMainCharacter ( info );
        if ( m_objResult != null )
            m_objResult.SetActive ( true );
    }

    public void ClosePop ()
    {
        if ( m_objResult != null )
            m_objResult.SetActive ( false );
    }
}
