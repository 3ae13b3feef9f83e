using System.Collections.Generic;

/// <summary>
/// Building-card deck bookkeeping: taking a card out of a nation's deck marks the deck changed,
/// so it is saved to the server when the deck scene is left.
/// </summary>
public static class MBUIBuildingCardDeck
{
    /// <summary>
    /// The card (inventory id) left the deck of the given nation: the remaining cards of that
    /// nation close up their slot order and the deck is marked for saving.
    /// </summary>
    public static void RemoveCard ( int nationCode, long invenId )
    {
        List<MBInfoCard> cards = MBUtilBuilding.GetBuildingCardByNationCode ( (MB_NATION)nationCode );
        cards.Sort ( ( a, b ) => a.m_deckNationSlotIndex.CompareTo ( b.m_deckNationSlotIndex ) );
        int slot = 0;
        for ( int i = 0; i < cards.Count; i++ )
        {
            if ( cards[i].m_i64InvenId == invenId )
                continue;
            cards[i].m_deckNationSlotIndex = slot++;
        }
        MBUserInfo.Instance.m_needToSyncBuildingDeck = true;
    }
}
