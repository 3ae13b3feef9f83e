/*
 * SetData shows the success mark when bSuccess is true and the failure mark otherwise, then fills
 * the skill icon in its normal view and the level label from the data; OnClickClose starts the
 * popup's close.
 */
using UnityEngine;

/// <summary>
/// Result of a nation skill level-up: success or failure and the skill with its new level.
/// </summary>
public class FMNationSkillLevelUpPopup : MBPopupLayer
{
    public static string StateName = MBResConst.UI_POPUP_PATH + "Popup_NationSkillLevelUp";

    public FMShopSkillListItem m_skillIcon;
    public GameObject m_objSuccess;
    public GameObject m_objFail;
    public UILabel m_lbLevel;

    public void SetData ( FMNationSkillServerData data, bool bSuccess )
    {
        if ( m_objSuccess != null )
            m_objSuccess.SetActive ( bSuccess );
        if ( m_objFail != null )
            m_objFail.SetActive ( !bSuccess );
        // The success and failure marks are set before this check, so a null data still shows the
        // result but leaves the icon and level unchanged.
        if ( data == null )
            return;
        if ( m_skillIcon != null )
            m_skillIcon.SetData ( FMShopSkillListItem.eViewType.ViewType_Normal, data );
        if ( m_lbLevel != null )
            m_lbLevel.text = data.level.ToString ();
    }

    public void OnClickClose ()
    {
        CloseStart ();
    }
}
