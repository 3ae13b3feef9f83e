using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The building-card inventory list used by the deck, parts, skill-up and sell screens: the
/// player's building cards (less the main selection and the excluded cards), one per grid
/// element, with the sell mode and material options the screen sets.
/// </summary>
public class MBUIBuildingCardInventory : MonoBehaviour
{
    public enum InventoryType
    {
        BuildingCardReserved = 0,
        BuildingParts = 1,
        SkillUp = 2,
        Sell = 3,
    }

    public InventoryType inventoryType = InventoryType.BuildingCardReserved;
    public MBGridOptimized inventoryGrid;
    public UILabel m_lbCount;

    // Options of the sell screen.
    [NonSerialized] public bool enableModeSell = false;
    [NonSerialized] public bool enableButtonSellCancel = true;
    [NonSerialized] public int preSelectionCountGradeLow = 0;
    [NonSerialized] public bool visibleMaterialCard = false;
    [NonSerialized] public bool enableGroup = false;

    // Cards shown, in grid order.
    [NonSerialized] public List<MBInfoCard> m_listCard = new List<MBInfoCard> ();
    // Cards picked (sell or material).
    [NonSerialized] public List<MBInfoCard> m_listSelected = new List<MBInfoCard> ();
    [NonSerialized] public Action<MBInfoCard> onClickCard;

    private MBInfoCard m_mainSelection;
    private List<MBInfoCard> m_listException;

    void Awake ()
    {
        if ( inventoryGrid != null )
            inventoryGrid.OnElementUpdate = OnElementUpdate;
    }

    /// <summary>
    /// Fills the list again from the player's cards: the main selection and the excluded cards are
    /// left out; skill-up shows only cards of the main card's kind.
    /// </summary>
    public void RefreshScrollElement ( MBInfoCard mainSelection, List<MBInfoCard> listException = null )
    {
        m_mainSelection = mainSelection;
        m_listException = listException;
        ResetInventory ();
    }

    /// <summary>
    /// Rebuilds the list with the current options and clears the picks.
    /// </summary>
    public void ResetInventory ()
    {
        m_listCard.Clear ();
        m_listSelected.Clear ();

        List<MBInfoCard> all = MBUserInfo.Instance.listCard;
        for ( int i = 0; i < all.Count; i++ )
        {
            MBInfoCard card = all[i];
            if ( card == m_mainSelection )
                continue;
            if ( m_listException != null && m_listException.Contains ( card ) )
                continue;
            if ( inventoryType == InventoryType.BuildingParts && !card.isPartsCard )
                continue;
            if ( inventoryType == InventoryType.SkillUp && m_mainSelection != null && card.m_nId != m_mainSelection.m_nId )
                continue;
            m_listCard.Add ( card );
        }
        m_listCard.Sort ( Scene021CardDeck.SortBuildingCard );

        if ( preSelectionCountGradeLow > 0 )
        {
            for ( int i = m_listCard.Count - 1; i >= 0 && m_listSelected.Count < preSelectionCountGradeLow; i-- )
            {
                if ( !m_listCard[i].m_bUsing && m_listCard[i].m_deckNation == 0 )
                    m_listSelected.Add ( m_listCard[i] );
            }
        }

        if ( m_lbCount != null )
            m_lbCount.text = string.Format ( "{0}/{1}", all.Count, MBUserInfo.Instance.m_nCardSlotNumber );

        if ( inventoryGrid == null )
            return;
        inventoryGrid.OnElementUpdate = OnElementUpdate;
        while ( inventoryGrid.Elements.Count > m_listCard.Count )
            inventoryGrid.RemoveObject ( inventoryGrid.Elements.Count - 1, false );
        while ( inventoryGrid.Elements.Count < m_listCard.Count )
            inventoryGrid.InsertObject ( -1, 0, false, 0f );
        inventoryGrid.RefreshScrollElement ();
    }

    private void OnElementUpdate ( int index, int type, GameObject obj )
    {
        if ( obj == null || index < 0 || index >= m_listCard.Count )
            return;
        MBCardFrame2 frame = obj.GetComponent<MBCardFrame2> ();
        if ( frame != null )
            frame.SetCard ( m_listCard[index] );
        UIEventListener.Get ( obj ).onClick = ( GameObject go ) => OnClickedCard ( index );
    }

    public void OnClickedCard ( int index )
    {
        if ( index < 0 || index >= m_listCard.Count )
            return;
        MBInfoCard card = m_listCard[index];
        if ( enableModeSell || visibleMaterialCard )
        {
            if ( m_listSelected.Contains ( card ) )
                m_listSelected.Remove ( card );
            else
                m_listSelected.Add ( card );
        }
        if ( onClickCard != null )
            onClickCard ( card );
        else if ( !enableModeSell )
            MBUIStateManager.Instance.PushCardInfoPopupAdded ( card, this );
    }
}
