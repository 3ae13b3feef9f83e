using UnityEngine;

/// <summary>
/// The character shown next to a nation deck (the player's character when it belongs to that
/// nation): its name and thumbnail.
/// </summary>
public class MBUILandCharacter : MonoBehaviour
{
    public UILabel m_lbName;
    public GameObject m_objProfileBg;

    [System.NonSerialized] public MBCharacterData m_charData;

    public void SetCharacterData ( MBCharacterData charData )
    {
        m_charData = charData;
        if ( m_lbName != null )
            m_lbName.text = charData != null ? charData.m_strName : string.Empty;
        if ( m_objProfileBg != null && charData != null )
            MBGlobal.SetCharacter ( m_objProfileBg, (int)charData.m_eGrade, charData.m_strThumbFile );
    }
}
