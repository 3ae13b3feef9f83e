/*
 * Shows the skill obtained by a merge: its icon, and a name looked up by skill id.
 */
using UnityEngine;

/// <summary>
/// Result of merging nation skills: the skill received.
/// </summary>
public class FMNationSkillMergePopup : MBPopupLayer
{
    public static string StateName = MBResConst.UI_POPUP_PATH + "Popup_NationSkillMerge";

    public FMShopSkillListItem m_skillIcon;
    public UILabel m_lbName;

    /// <summary>
    /// Null data leaves the popup unchanged. A missing design entry gives an empty name.
    /// </summary>
    public void SetData ( FMNationSkillServerData data )
    {
        if ( data == null )
            return;
        if ( m_skillIcon != null )
            m_skillIcon.SetData ( FMShopSkillListItem.eViewType.ViewType_Normal, data );
        FMNationSkillDesignData design = MBDesignData.GetNationSkillData ( data.id );
        if ( m_lbName != null )
            m_lbName.text = design != null ? design.name : string.Empty;
    }

    public void OnClickClose ()
    {
        CloseStart ();
    }
}
