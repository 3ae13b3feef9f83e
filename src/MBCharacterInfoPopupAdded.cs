using System.Collections;
using UnityEngine;

/// <summary>
/// A character's info after it changed (level-up, new character): name, grade, level and stats,
/// with the level-up effect played from the old state to the new one.
/// </summary>
public class MBCharacterInfoPopupAdded : MBPopupLayer
{
    public static string StateName = MBResConst.UI_POPUP_PATH + "Popup_CharacterInfoAdded";

    public GameObject objLevelUpEffect;
    public CharacterIcon m_icon;
    public UILabel m_lbName;
    public UILabel m_lbLevel;

    [System.NonSerialized] public MBInfoCharacterData m_info;

    public void UpdateInfo ( MBInfoCharacterData info )
    {
        m_info = info;
        if ( info == null )
            return;
        MBCharacterData data = info.GetCharacterData ();
        if ( m_icon != null )
            m_icon.SetCharacterInScroll ( info );
        if ( m_lbName != null )
            m_lbName.text = data != null ? data.m_strName : string.Empty;
        if ( m_lbLevel != null )
            m_lbLevel.text = info.m_nLevel.ToString ();
    }

    /// <summary>
    /// Shows the old state, then the new one with the level-up effect.
    /// </summary>
    public void PlayLevelUp ( MBInfoCharacterData info, MBInfoCharacterData infoBefore )
    {
        UpdateInfo ( infoBefore != null ? infoBefore : info );
        StartCoroutine ( co_LevelUp ( info ) );
    }

    private IEnumerator co_LevelUp ( MBInfoCharacterData info )
    {
        yield return new WaitForSeconds ( 0.5f );
        if ( objLevelUpEffect != null )
            objLevelUpEffect.SetActive ( true );
        UpdateInfo ( info );
    }

    public void OnClickClose ()
    {
        CloseStart ();
    }
}
