using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Building card level-up: the main card (given, or the first deck card of a nation) with material
/// cards picked automatically; the button sends the level-up (Send) to the server. onClose runs when the
/// dialog closes.
/// </summary>
public class MBBuildingCardLevelUpPopup : MBPopupLayer
{
    public static string StateName = MBResConst.UI_POPUP_PATH + "Popup_BuildingCardLevelUp";

    public MBCardFrame2 m_mainSlot;
    public List<MBCardFrame2> m_listSubSlot = new List<MBCardFrame2> ();
    public UILabel m_lbPrice;

    [NonSerialized] public MBInfoCard m_mainCard;
    [NonSerialized] public List<MBInfoCard> m_listSub = new List<MBInfoCard> ();

    /// <summary>
    /// The main card is the first card in the nation's deck.
    /// </summary>
    public void SetMainCardSelection ( MB_NATION nationCode )
    {
        List<MBInfoCard> cards = MBUtilBuilding.GetBuildingCardByNationCode ( nationCode );
        SetMainCardSelection ( cards.Count > 0 ? cards[0] : null );
    }

    public void SetMainCardSelection ( MBInfoCard infoCard )
    {
        m_mainCard = infoCard;
        m_listSub.Clear ();
        if ( infoCard != null )
        {
            List<MBInfoCard> pick = MBUtilBuilding.GetAutoPickList ( infoCard, new List<MBInfoCard> () );
            if ( pick != null )
                m_listSub.AddRange ( pick );
        }
        if ( m_mainSlot != null )
        {
            m_mainSlot.gameObject.SetActive ( infoCard != null );
            if ( infoCard != null )
                m_mainSlot.SetCard ( infoCard );
        }
        for ( int i = 0; i < m_listSubSlot.Count; i++ )
        {
            if ( m_listSubSlot[i] == null )
                continue;
            m_listSubSlot[i].gameObject.SetActive ( i < m_listSub.Count );
            if ( i < m_listSub.Count )
                m_listSubSlot[i].SetCard ( m_listSub[i] );
        }
        if ( m_lbPrice != null )
            m_lbPrice.text = MBUtil.GetCommaNumber ( GetPrice () );
    }

    private int GetPrice ()
    {
        return m_listSub.Count * 100;
    }

    public void OnClickedOK ()
    {
        if ( m_mainCard == null )
            return;
        MBInfoCard main = m_mainCard;
        List<MBInfoCard> subs = new List<MBInfoCard> ( m_listSub );
        int price = GetPrice ();
        MBUtil.CheckForBuy ( MB_SHOP_TYPE_PRICE.GOLD, price, () =>
        {
            MBNetworkHTTP.Instance ().StartCoroutine ( Send ( main, subs, price ) );
        } );
    }

    /// <summary>The request the button sends: here the level-up.</summary>
    protected virtual IEnumerator Send ( MBInfoCard main, List<MBInfoCard> subs, int price )
    {
        return MBNetworkHTTP.Instance ().RequestFuncCardLevelUp ( main, subs, MB_SHOP_TYPE_PRICE.GOLD, price, null, new NetResponse ( OnDone ) );
    }

    protected void OnDone ( NetResponse ret )
    {
        if ( ret.isSuccess () )
            SetMainCardSelection ( m_mainCard );
    }

    public void OnClickClose ()
    {
        CloseStart ();
    }
}
