/*
 * Runs a building card power-up screen. One card fills the main slot, and material cards fill the
 * sub slots. An inventory click fills the main slot when it is empty and otherwise toggles a
 * material. Changing the main card or the tab clears the materials and picks them again
 * automatically, but only on the level tab. The power-up button sends either a skill reset or a
 * level-up with the chosen materials, and a successful answer reselects the main card to refresh
 * everything.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Building card power-up: the main card (picked from the inventory or given), material cards
/// picked automatically from the same nation, and the level-up (tab LEVEL_AND_GRADEUP) or skill
/// reset (tab SKILL) sent to the server. onClose runs when the dialog closes.
/// </summary>
public class MBBuildingCardPowerUpPopup : MBPopupLayer
{
    public enum BUILDINGTAB_TYPE
    {
        LEVEL_AND_GRADEUP = 0,
        SKILL = 1,
    }

    public static string StateName = MBResConst.UI_POPUP_PATH + "Popup_BuildingCardPowerUp";

    public GameObject m_objBG;
    public MBUiTab m_tabRoot;
    public MBCardFrame2 m_mainSlot;
    public List<MBCardFrame2> m_listSubSlot = new List<MBCardFrame2> ();
    public MBUIBuildingCardInventory m_inventory;
    public GameObject m_objMainSlotLock;
    public GameObject m_objMoneyBar;
    public UILabel m_lbPrice;

    [NonSerialized] public BUILDINGTAB_TYPE m_eTab = BUILDINGTAB_TYPE.LEVEL_AND_GRADEUP;
    [NonSerialized] public MBInfoCard m_mainCard;
    [NonSerialized] public List<MBInfoCard> m_listSub = new List<MBInfoCard> ();

    private bool m_bLockMainSlot = false;

    public bool visibleMoneyBar
    {
        set
        {
            if ( m_objMoneyBar != null )
                m_objMoneyBar.SetActive ( value );
        }
    }

    /// <summary>
    /// Inventory clicks are connected only after the base Start has run.
    /// </summary>
    protected override void Start ()
    {
        base.Start ();
        if ( m_inventory != null )
            m_inventory.onClickCard = OnClickedInventoryCard;
    }

    public void SetTargetDeckNation ( MB_NATION nation )
    {
    }

    /// <summary>
    /// The inventory switches to its skill or reserved mode to match the tab. The materials are
    /// then picked again, so any materials chosen by hand are lost.
    /// </summary>
    public void ChangeCardDectType ( BUILDINGTAB_TYPE type )
    {
        m_eTab = type;
        if ( m_inventory != null )
        {
            m_inventory.inventoryType = type == BUILDINGTAB_TYPE.SKILL ? MBUIBuildingCardInventory.InventoryType.SkillUp : MBUIBuildingCardInventory.InventoryType.BuildingCardReserved;
            m_inventory.RefreshScrollElement ( m_mainCard );
        }
        UpdateSubCards ();
    }

    /// <summary>
    /// Tab button: LEVEL_AND_GRADEUP (0) or SKILL (1).
    /// </summary>
    public void OnSelectTab ()
    {
        // SelectIndex is cast straight to the tab type, so tab 0 is the level tab and tab 1 is the
        // skill tab.
        if ( m_tabRoot != null )
            ChangeCardDectType ( (BUILDINGTAB_TYPE)m_tabRoot.SelectIndex );
    }

    /// <summary>
    /// While locked, inventory clicks cannot fill an empty main slot.
    /// </summary>
    public void LockMainSlot ( bool bLock )
    {
        m_bLockMainSlot = bLock;
        if ( m_objMainSlotLock != null )
            m_objMainSlotLock.SetActive ( bLock );
    }

    /// <summary>
    /// A null card hides the main slot and leaves the materials empty.
    /// </summary>
    public void SetMainCardSelection ( MBInfoCard infoCard )
    {
        m_mainCard = infoCard;
        if ( m_mainSlot != null )
        {
            m_mainSlot.gameObject.SetActive ( infoCard != null );
            if ( infoCard != null )
                m_mainSlot.SetCard ( infoCard );
        }
        if ( m_inventory != null )
            m_inventory.RefreshScrollElement ( infoCard );
        UpdateSubCards ();
    }

    private void OnClickedInventoryCard ( MBInfoCard card )
    {
        // The first click fills an empty main slot, unless the slot is locked.
        if ( m_mainCard == null && !m_bLockMainSlot )
        {
            SetMainCardSelection ( card );
            return;
        }
        // Clicking a chosen material removes it. Clicking any other card adds it only if
        // MBUtilBuilding.CanPickLevelUpSlot allows it.
        if ( m_listSub.Contains ( card ) )
            m_listSub.Remove ( card );
        else if ( MBUtilBuilding.CanPickLevelUpSlot ( m_mainCard, m_listSub, card ) )
            m_listSub.Add ( card );
        ShowSubCards ();
    }

    private void UpdateSubCards ()
    {
        m_listSub.Clear ();
        if ( m_mainCard != null && m_eTab == BUILDINGTAB_TYPE.LEVEL_AND_GRADEUP )
        {
            // Auto-pick starts from an empty list of already chosen cards.
            List<MBInfoCard> pick = MBUtilBuilding.GetAutoPickList ( m_mainCard, new List<MBInfoCard> () );
            if ( pick != null )
                m_listSub.AddRange ( pick );
        }
        ShowSubCards ();
    }

    private void ShowSubCards ()
    {
        for ( int i = 0; i < m_listSubSlot.Count; i++ )
        {
            if ( m_listSubSlot[i] == null )
                continue;
            // Slot i shows material i. Materials beyond the slot count are hidden but still
            // counted in the price.
            bool has = i < m_listSub.Count;
            m_listSubSlot[i].gameObject.SetActive ( has );
            if ( has )
                m_listSubSlot[i].SetCard ( m_listSub[i] );
        }
        if ( m_lbPrice != null )
            m_lbPrice.text = MBUtil.GetCommaNumber ( GetPrice () );
    }

    private int GetPrice ()
    {
        // Costs 100 gold per material, so 3 materials cost 300.
        return m_listSub.Count * 100;
    }

    /// <summary>
    /// Level-up (with the materials) or skill reset of the main card.
    /// </summary>
    public void OnClickedPowerUp ()
    {
        if ( m_mainCard == null )
            return;

        // The main card and materials are copied first, so later clicks cannot change what the
        // pending request sends.
        MBInfoCard main = m_mainCard;
        if ( m_eTab == BUILDINGTAB_TYPE.SKILL )
        {
            // A skill reset needs no materials and is sent with a gold price of 0.
            MBNetworkHTTP.Instance ().StartCoroutine ( MBNetworkHTTP.Instance ().RequestFuncCardSkillReset ( main, MB_SHOP_TYPE_PRICE.GOLD, 0, MB_CARD_SKILL_RESET_TYPE.NORMAL, new NetResponse ( OnPowerUpDone ) ) );
            return;
        }

        // A level-up with no materials is not sent.
        if ( m_listSub.Count == 0 )
            return;
        List<MBInfoCard> subs = new List<MBInfoCard> ( m_listSub );
        int price = GetPrice ();
        // The level-up request is sent only from inside the callback passed to MBUtil.CheckForBuy,
        // with the price worked out above.
        MBUtil.CheckForBuy ( MB_SHOP_TYPE_PRICE.GOLD, price, () =>
        {
            MBNetworkHTTP.Instance ().StartCoroutine ( MBNetworkHTTP.Instance ().RequestFuncCardLevelUp ( main, subs, MB_SHOP_TYPE_PRICE.GOLD, price, null, new NetResponse ( ( NetResponse ret ) =>
            {
                // The server took the materials: they leave the owned cards too.
                if ( ret.isSuccess () )
                    MBUserInfo.Instance.listCard.RemoveAll ( c => subs.Contains ( c ) );
                OnPowerUpDone ( ret );
            } ) ) );
        } );
    }

    /// <summary>
    /// A failed response leaves the screen as it is. Success reselects the main card, which
    /// refreshes the inventory and picks materials again.
    /// </summary>
    private void OnPowerUpDone ( NetResponse ret )
    {
        if ( !ret.isSuccess () )
            return;
        SetMainCardSelection ( m_mainCard );
    }

    public void OnClickClose ()
    {
        CloseStart ();
    }
}
