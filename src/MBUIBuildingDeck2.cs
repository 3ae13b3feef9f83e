using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One nation's deck in the deck scene: a row of card slots (copies of the card model m_model)
/// showing the building cards placed on that nation, the mini inventory button and the nation's
/// skill info. A tap on a slot goes to m_click with the slot's object.
/// </summary>
public class MBUIBuildingDeck2 : MonoBehaviour
{
    // Card model the slots are copied from (set by the land tab).
    public GameObject m_model;
    // Parent of the slots (this object when unset).
    public GameObject m_slotRoot;
    // Mini inventory button (tutorial target).
    public GameObject m_invenBT_mini;
    // Nation skill info panel.
    public GameObject m_objSkillInfo;
    public float m_fSlotGap = 130f;

    [NonSerialized] public int NationCode;
    [NonSerialized] public List<MBCardFrame2> buildingSlots = new List<MBCardFrame2> ();
    [NonSerialized] public Action<GameObject> m_click;

    public int CardFrameCnt
    {
        get { return buildingSlots.Count; }
    }

    /// <summary>
    /// Adds slots until there are count of them.
    /// </summary>
    public void CreateSlots ( int count )
    {
        if ( m_model == null )
            return;

        GameObject root = m_slotRoot != null ? m_slotRoot : gameObject;
        while ( buildingSlots.Count < count )
        {
            GameObject slot = (GameObject)Instantiate ( m_model );
            slot.transform.parent = root.transform;
            slot.transform.localScale = Vector3.one;
            slot.transform.localPosition = new Vector3 ( buildingSlots.Count * m_fSlotGap, 0f, 0f );
            slot.SetActive ( true );

            MBCardFrame2 frame = slot.GetComponent<MBCardFrame2> ();
            if ( frame == null )
                frame = slot.AddComponent<MBCardFrame2> ();
            buildingSlots.Add ( frame );

            UIEventListener.Get ( slot ).onClick = OnClickedSlot;
        }
    }

    private void OnClickedSlot ( GameObject slot )
    {
        if ( m_click != null )
            m_click ( slot );
    }

    /// <summary>
    /// Shows the nation's deck cards in the first CARD_DECK_INVEN_COUNT_OF_LAND slots (empty deck
    /// slots show no card), then the player's other cards of that nation in the slots after them.
    /// </summary>
    public void UpdateCard ( bool bAnimation = false )
    {
        List<MBInfoCard> cards = MBUtilBuilding.GetBuildingCardByNationCode ( (MB_NATION)NationCode );
        cards.Sort ( ( a, b ) => a.m_deckNationSlotIndex.CompareTo ( b.m_deckNationSlotIndex ) );
        while ( cards.Count < MBConst.CARD_DECK_INVEN_COUNT_OF_LAND )
            cards.Add ( null );
        cards.AddRange ( MBUserInfo.Instance.listCard.FindAll ( c => !c.hasDeckNation && (int)c.nationCode == NationCode ) );

        for ( int i = 0; i < buildingSlots.Count; i++ )
        {
            MBCardFrame2 frame = buildingSlots[i];
            if ( frame == null )
                continue;
            if ( i < cards.Count && cards[i] != null )
            {
                frame.gameObject.SetActive ( true );
                frame.SetCard ( cards[i] );
            }
            else
            {
                frame.m_infoCard = null;
            }
        }
    }

    /// <summary>
    /// The mini inventory button: opens the inventory panel on this deck.
    /// </summary>
    public void OnClickedInven ()
    {
        Scene021CardDeck scene = MBSceneManager.Instance ().GetCurrentSceneState () as Scene021CardDeck;
        if ( scene != null && scene.m_landTab != null )
            scene.m_landTab.OnClickedManager ( this );
    }

    /// <summary>
    /// Closes the nation skill info panel.
    /// </summary>
    public void OnClickedSkillInfo_X ()
    {
        if ( m_objSkillInfo != null )
            m_objSkillInfo.SetActive ( false );
    }
}
