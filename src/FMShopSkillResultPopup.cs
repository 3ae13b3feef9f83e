/*
 * Shows the nation skills from a pack, one icon slot per skill, and tracks a simple state. SetData
 * moves the state from Downloading to Show. Close is ignored while the state is Downloading and
 * otherwise sets Done. The base popup's first button is routed to the same close.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Nation skills received from a skill pack (shop or mail): one icon per skill, shown after the
/// pack's effect has loaded (Downloading) and played (Show). Close ends it; CloseCallback runs.
/// </summary>
public class FMShopSkillResultPopup : MBBasicBtn1Popup
{
    public enum PopupState
    {
        None,
        Downloading,
        Show,
        Done,
    }

    /// <summary>
    /// new hides the base class's StateName, so this popup loads its own prefab path.
    /// </summary>
    public new static string StateName = MBResConst.UI_POPUP_PATH + "Popup_ShopSkillResult";

    public List<FMShopSkillListItem> m_listSkillIcon = new List<FMShopSkillListItem> ();
    public UISprite m_sprEffect;

    [NonSerialized] public List<FMNationSkillServerData> m_listSkill = new List<FMNationSkillServerData> ();
    [NonSerialized] public MBShopItem m_shopItem;
    [NonSerialized] public bool m_bFreePack = false;
    private PopupState m_eState = PopupState.None;

    public PopupState GetState ()
    {
        return m_eState;
    }

    /// <summary>
    /// A null skill list becomes an empty one, which hides every icon slot.
    /// </summary>
    public void SetData ( List<FMNationSkillServerData> skills, string strEffectName, MBShopItem shopItem, bool isFreePack )
    {
        m_eState = PopupState.Downloading;
        m_listSkill = skills != null ? skills : new List<FMNationSkillServerData> ();
        m_shopItem = shopItem;
        m_bFreePack = isFreePack;
        // The effect sprite is replaced only when a non-empty name is given; otherwise the
        // prefab's sprite stays.
        if ( m_sprEffect != null && !string.IsNullOrEmpty ( strEffectName ) )
            m_sprEffect.spriteName = strEffectName;

        for ( int i = 0; i < m_listSkillIcon.Count; i++ )
        {
            if ( m_listSkillIcon[i] == null )
                continue;
            // Slots beyond the skill count are hidden. Skills beyond the slot count are not shown.
            bool has = i < m_listSkill.Count;
            m_listSkillIcon[i].gameObject.SetActive ( has );
            if ( has )
                m_listSkillIcon[i].SetData ( FMShopSkillListItem.eViewType.ViewType_Normal, m_listSkill[i] );
        }
        m_eState = PopupState.Show;
    }

    public void OnClickedClose ()
    {
        if ( m_eState == PopupState.Downloading )
            return;
        m_eState = PopupState.Done;
        CloseStart ();
    }

    /// <summary>
    /// The base popup's first button closes through the same state check.
    /// </summary>
    public override void OnBtn0 ()
    {
        OnClickedClose ();
    }
}
