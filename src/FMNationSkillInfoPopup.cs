/*
 * Shows one nation skill. The server record supplies the id and level, and the design-data entry
 * found by that id supplies the name and text.
 */
using UnityEngine;

/// <summary>
/// A nation skill's info: name, grade, level and description from the design data; opened from
/// the skill lists (eDefault) or from other screens.
/// </summary>
public class FMNationSkillInfoPopup : MBPopupLayer
{
    public enum eOpenArea
    {
        eDefault,
        eShop,
        eInGame,
    }

    public static string StateName = MBResConst.UI_POPUP_PATH + "Popup_NationSkillInfo";

    public FMShopSkillListItem m_skillIcon;
    public UILabel m_lbName;
    public UILabel m_lbDesc;
    public UILabel m_lbLevel;

    [System.NonSerialized] public FMNationSkillServerData m_data;
    [System.NonSerialized] public eOpenArea m_eOpenArea = eOpenArea.eDefault;

    /// <summary>
    /// The data and open area are stored before the null check, so a null call still records them
    /// but leaves the labels unchanged.
    /// </summary>
    public void SetData ( FMNationSkillServerData data, eOpenArea openArea )
    {
        m_data = data;
        m_eOpenArea = openArea;
        if ( data == null )
            return;
        // If no design entry is found, the name and description become empty while the icon and
        // level still show.
        FMNationSkillDesignData design = MBDesignData.GetNationSkillData ( data.id );
        if ( m_skillIcon != null )
            m_skillIcon.SetData ( FMShopSkillListItem.eViewType.ViewType_Normal, data );
        if ( m_lbName != null )
            m_lbName.text = design != null ? design.name : string.Empty;
        // The description is taken from description_2.
        if ( m_lbDesc != null )
            m_lbDesc.text = design != null ? design.description_2 : string.Empty;
        if ( m_lbLevel != null )
            m_lbLevel.text = data.level.ToString ();
    }

    public void OnClickClose ()
    {
        CloseStart ();
    }
}
