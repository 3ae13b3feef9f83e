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
            if ( BuildingDeckBuff.CardFrameCnt < deck.CardFrameCnt )
                BuildingDeckBuff.CreateSlots ( deck.CardFrameCnt );
            BuildingDeckBuff.UpdateCard ();
        }
        UpdateCardInfo ();
    }

    /// <summary>
    /// Redraws the owned cards.
    /// </summary>
    public void UpdateCardInfo ()
    {
        if ( m_gridInven != null )
            m_gridInven.RefreshScrollElement ();
        UpdateHaveCard ();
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
