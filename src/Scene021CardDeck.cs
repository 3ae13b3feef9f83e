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
