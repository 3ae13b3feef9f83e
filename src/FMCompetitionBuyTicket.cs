using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Buying competition tickets: the ticket shop items with their prices; buying one sends the
/// purchase. When opened on the way to a game (IsIntentionToGamePlay) the dialog closes after a
/// successful purchase so the game can start.
/// </summary>
public class FMCompetitionBuyTicket : MBPopupLayer
{
    public static string StateName = MBResConst.UI_POPUP_PATH + "Popup_CompetitionBuyTicket";

    public List<UILabel> m_listPrice = new List<UILabel> ();

    [NonSerialized] public bool IsIntentionToGamePlay = false;

    protected override void Start ()
    {
        base.Start ();
        List<MBShopItem> items = MBGlobal.Instance ().mListShopChallengeTicket;
        for ( int i = 0; i < m_listPrice.Count && i < items.Count; i++ )
        {
            if ( m_listPrice[i] != null )
                m_listPrice[i].text = MBUtil.GetCommaNumber ( items[i].nPrice );
        }
    }

    public void OnClickedBuy ( int index )
    {
        List<MBShopItem> items = MBGlobal.Instance ().mListShopChallengeTicket;
        if ( index < 0 || index >= items.Count )
            return;
        MBShopPopup.BuyItem ( items[index], ( NetResponse ret ) =>
        {
            if ( ret != null && ret.isSuccess () && IsIntentionToGamePlay )
                CloseStart ();
        } );
    }

    public void OnClickClose ()
    {
        CloseStart ();
    }
}
