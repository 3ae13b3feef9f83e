using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the currency store pages (character packs, building packs ...): a grid of shop items
/// from _ItemList with their titles, and the buy confirmation that sends the purchase.
/// </summary>
public class Scene40xStoreCurrency : MBSceneUIState
{
    // Items of this store page; set by the page (Awake).
    [NonSerialized] public List<MBShopItem> _ItemList = new List<MBShopItem> ();
    // Title formats ({0}: count) and bonus text; set by the page.
    [NonSerialized] public string strTitleFormat = "{0}";
    [NonSerialized] public string strTitleFormat_premium = "{0}";
    [NonSerialized] public string strBonusFormat = "{0}";

    // One cell per item, each with an MBShopInfomation.
    public MBGrid m_shopGrid;

    protected override void Start ()
    {
        base.Start ();
        if ( _ItemList == null )
            _ItemList = new List<MBShopItem> ();
    }

    /// <summary>
    /// Buy button of the cell at index (premium packs are the ones not sold for gold).
    /// </summary>
    public void OnClickedBuy ( int index )
    {
        if ( index < 0 || index >= _ItemList.Count )
            return;
        MBShopItem item = _ItemList[index];
        showBuyPopup ( item, item.eTypePrice != MB_SHOP_TYPE_PRICE.GOLD, true, null );
    }

    /// <summary>
    /// Asks the player to confirm (when bShowConfrimPopup) and buys the item; onDone gets the
    /// server's answer.
    /// </summary>
    protected virtual void showBuyPopup ( MBShopItem item, bool isPremium, bool bShowConfrimPopup, Action<NetResponse> onDone = null )
    {
        if ( item == null )
            return;

        if ( !bShowConfrimPopup )
        {
            MBShopPopup.BuyItem ( item, onDone );
            return;
        }

        string title = string.Format ( isPremium ? strTitleFormat_premium : strTitleFormat, item.nCount );
        MBBasicBtn2Popup popup = MBUIStateManager.Instance.PushPopupBasic2BtnOkOrCancel ( title, string.Format ( "{0} {1}", item.GetPriceTypeString (), item.nPrice ) );
        popup.m_onBtn0 = () => MBShopPopup.BuyItem ( item, onDone );
    }
}
