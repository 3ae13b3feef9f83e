using UnityEngine;

/// <summary>
/// The nation decks of the deck screen: opens one nation's building card deck and redraws the
/// land cards after a deck change.
/// </summary>
public class MBUINationDeck : MonoBehaviour
{
    // One deck per nation, in nation order.
    public MBUIBuildingDeck[] m_decks;
    // The building card deck opened for one nation.
    public MBUIBuildingDeck2 m_cardDeck;

    public void OpenBuildingCardDeck ( int nationCode )
    {
        if ( m_cardDeck == null )
            return;
        m_cardDeck.NationCode = nationCode;
        m_cardDeck.gameObject.SetActive ( true );
        m_cardDeck.UpdateCard ();
    }

    public void UpdateLandCard ()
    {
        if ( m_cardDeck != null && m_cardDeck.gameObject.activeInHierarchy )
            m_cardDeck.UpdateCard ();
        if ( m_decks == null )
            return;
        for ( int i = 0; i < m_decks.Length; i++ )
        {
            if ( m_decks[i] != null )
                m_decks[i].UpdateSlots ();
        }
    }
}
