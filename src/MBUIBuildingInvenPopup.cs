using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The building inventory panel of the deck scene, opened on one nation's deck: the deck itself
/// (BuildingDeckBuff) above the cards the player owns, to move cards in and out.
/// </summary>
public class MBUIBuildingInvenPopup : MonoBehaviour
{
    // Loaded by the land tab (MBUIBuildingTabLand.OnClickedManager).
    public static string StateName = MBResConst.UI_POPUP_PATH + "Popup_BuildingInven_0801";

    // The nation deck shown in the panel.
    public MBUIBuildingDeck2 BuildingDeckBuff;
    public MBGridOptimized m_gridInven;
    public UILabel m_lbHaveCount;

    [System.NonSerialized] public MBUIBuildingDeck2 m_deckSource;
    // The owned cards shown in m_gridInven, in grid order.
    [System.NonSerialized] public List<MBInfoCard> m_listCard = new List<MBInfoCard> ();
    private FMEventGuide m_eventGuide;

    public void OpenPopup ( MBUIBuildingDeck2 deck, FMEventGuide eventGuide )
    {
        m_deckSource = deck;
        m_eventGuide = eventGuide;
        gameObject.SetActive ( true );
        if ( BuildingDeckBuff != null && deck != null )
        {
            BuildingDeckBuff.NationCode = deck.NationCode;
            BuildingDeckBuff.m_model = deck.m_model;
            BuildingDeckBuff.m_click = OnClickedDeckCard;
            BuildingDeckBuff.CreateSlots ( MBConst.CARD_DECK_INVEN_COUNT_OF_LAND );
            BuildingDeckBuff.UpdateCard ();
        }
        UpdateCardInfo ();
    }

    /// <summary>
    /// Redraws the owned cards, one grid element each.
    /// </summary>
    public void UpdateCardInfo ()
    {
        m_listCard = new List<MBInfoCard> ( MBUserInfo.Instance.listCard );
        m_listCard.Sort ( Scene021CardDeck.SortBuildingCard );
        if ( m_gridInven != null )
        {
            m_gridInven.OnElementUpdate = OnElementUpdate;
            while ( m_gridInven.Elements.Count > m_listCard.Count )
                m_gridInven.RemoveObject ( m_gridInven.Elements.Count - 1, false );
            while ( m_gridInven.Elements.Count < m_listCard.Count )
                m_gridInven.InsertObject ( -1, 0, false, 0f );
            m_gridInven.RefreshScrollElement ();
        }
        UpdateHaveCard ();
    }

    private void OnElementUpdate ( int index, int type, GameObject obj )
    {
        obj.GetComponent<MBCardFrame2> ().SetCard ( m_listCard[index] );
        UIEventListener.Get ( obj ).onClick = ( GameObject go ) => OnClickedInvenCard ( index );
    }

    /// <summary>
    /// The owned card at index, when in no deck, goes into the opened nation's deck if it may and
    /// there is room; the deck is saved.
    /// </summary>
    public void OnClickedInvenCard ( int index )
    {
        MBInfoCard card = index >= 0 && index < m_listCard.Count ? m_listCard[index] : null;
        if ( card == null || card.hasDeckNation || !MBUtilBuilding.AppendDeckSlot ( (MB_NATION)BuildingDeckBuff.NationCode, card ) )
            return;
        card.m_deck = 1;
        StartCoroutine ( SaveDeck () );
    }

    /// <summary>
    /// A card of the deck goes back to the inventory; the deck is saved.
    /// </summary>
    private void OnClickedDeckCard ( GameObject obj )
    {
        MBInfoCard card = obj.GetComponent<MBCardFrame2> ().m_infoCard;
        if ( card == null )
            return;
        MBUIBuildingCardDeck.RemoveCard ( card.m_deckNation, card.m_i64InvenId );
        card.m_deck = 0;
        card.m_deckNation = 0;
        card.m_deckNationSlotIndex = -1;
        StartCoroutine ( SaveDeck () );
    }

    private IEnumerator SaveDeck ()
    {
        yield return StartCoroutine ( MBUtilBuilding.PlaySaveBuildingDeck2 ( this, MBUserInfo.Instance.listCard.FindAll ( c => c.hasDeckNation ) ) );
        BuildingDeckBuff.UpdateCard ();
        UpdateCardInfo ();
        if ( m_deckSource != null )
            m_deckSource.UpdateCard ();
    }

    public void UpdateHaveCard ()
    {
        if ( m_lbHaveCount != null )
            m_lbHaveCount.text = string.Format ( "{0}/{1}", MBUserInfo.Instance.listCard.Count, MBUserInfo.Instance.m_nCardSlotNumber );
    }

    /// <summary>
    /// Hides the panel; with bUpdate the deck it was opened on is redrawn.
    /// </summary>
    public void Close ( bool bUpdate )
    {
        gameObject.SetActive ( false );
        if ( bUpdate && m_deckSource != null )
            m_deckSource.UpdateCard ();
    }

    public void OnCloseBtn ()
    {
        Close ( true );
    }
}
