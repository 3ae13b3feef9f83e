using UnityEngine;

/// <summary>
/// A small building-card slot of a nation deck: the card's name and level, and a selection mark.
/// </summary>
public class MBUIBuildingDeckCard : MonoBehaviour
{
    public UILabel m_lbName;
    public UILabel m_lbLevel;
    public GameObject m_objEmpty;
    public GameObject m_objSelect;

    [System.NonSerialized] public MBInfoCard m_infoCard;

    public void UpdateInfo ( MBInfoCard infoCard )
    {
        m_infoCard = infoCard;
        if ( m_objEmpty != null )
            m_objEmpty.SetActive ( infoCard == null );
        if ( m_lbName != null )
            m_lbName.text = infoCard != null && infoCard.GetCard () != null ? infoCard.GetCard ().StrName : string.Empty;
        if ( m_lbLevel != null )
            m_lbLevel.text = infoCard != null ? MBUtilBuilding.LevelToString ( infoCard.m_nLevel ) : string.Empty;
    }

    public void Select ( bool bSelect )
    {
        if ( m_objSelect != null )
            m_objSelect.SetActive ( bSelect );
    }
}
