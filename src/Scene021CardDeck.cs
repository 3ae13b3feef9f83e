using System.Collections;
using UnityEngine;

/// <summary>
/// Building-card deck scene: the nation lines with their equipped building cards (m_landTab), the
/// card inventory and the shop link. Leaving the scene saves the deck (SyncBuldingDeck).
/// </summary>
public class Scene021CardDeck : MBSceneUIState
{
    // The board lines/lands tab of the deck; it holds the inventory popup and the deck slots.
    public MBUIBuildingTabLand m_landTab;

    /// <summary>
    /// Order of building cards in the deck screens: higher grade first, then higher level, then
    /// higher price, then card id.
    /// </summary>
    public static int SortBuildingCard ( MBInfoCard a, MBInfoCard b )
    {
        if ( a == b )
            return 0;
        if ( a == null )
            return 1;
        if ( b == null )
            return -1;

        int result = ( (int)b.grade ).CompareTo ( (int)a.grade );
        if ( result != 0 )
            return result;
        result = b.m_nLevel.CompareTo ( a.m_nLevel );
        if ( result != 0 )
            return result;
        result = b.m_totalPrice.CompareTo ( a.m_totalPrice );
        if ( result != 0 )
            return result;
        return a.m_nId.CompareTo ( b.m_nId );
    }

    protected override void Start ()
    {
        base.Start ();
        if ( m_landTab == null )
            m_landTab = GetComponentInChildren<MBUIBuildingTabLand> ( true );
    }

    /// <summary>
    /// The deck row of a nation in the land tab's list (null when it is not listed).
    /// </summary>
    public MBUIBuildingDeck2 GetDeckRow ( MB_NATION nation )
    {
        foreach ( GameObject row in m_landTab.m_grid.Elements )
        {
            MBUIBuildingDeck2 deck = row.GetComponent<MBUIBuildingDeck2> ();
            if ( deck != null && deck.NationCode == (int)nation )
                return deck;
        }
        return null;
    }

    /// <summary>
    /// A tap on the inventory button of a nation's row.
    /// </summary>
    public void OnClickedInven ( MB_NATION nation )
    {
        MBUIBuildingDeck2 deck = GetDeckRow ( nation );
        if ( deck != null )
            deck.OnClickedInven ();
    }

    /// <summary>
    /// A tap on the card in the given slot of a nation's row (the deck slots, then the spare cards).
    /// </summary>
    public void OnClickedCard ( MB_NATION nation, int slot )
    {
        MBUIBuildingDeck2 deck = GetDeckRow ( nation );
        if ( deck != null && slot >= 0 && slot < deck.CardFrameCnt && deck.m_click != null )
            deck.m_click ( deck.buildingSlots[slot].gameObject );
    }

    /// <summary>
    /// A tap on the sell button: the building-card inventory in sell mode.
    /// </summary>
    public void OnClickedSell ()
    {
        MBUIStateManager.Instance.PushBuildingCardSellPopup ( MBUIBuildingCardInventory.InventoryType.Sell, true );
    }

    /// <summary>
    /// Saves the building deck to the server (when it changed) and runs the building mission sync.
    /// </summary>
    public IEnumerator SyncBuldingDeck ()
    {
        yield return StartCoroutine ( MBUtilBuilding.PlaySyncBuildingDeck ( this ) );
    }

    /// <summary>
    /// Redraws every deck after the server refused a deck change (the deck data were reloaded).
    /// </summary>
    public void UpdateAllDeck ()
    {
        if ( m_landTab != null )
        {
            m_landTab.ResetBuildingDeckData ();
            m_landTab.UpdateInvenCard ();
        }
    }
}
