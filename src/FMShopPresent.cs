using UnityEngine;

/// <summary>
/// Sending a shop item as a present: the item and the friend picked; the present is bought
/// through store billing (which answers unpaid here) or with diamonds.
/// </summary>
public class FMShopPresent : MBPopupLayer
{
    public static string StateName = MBResConst.UI_POPUP_PATH + "Popup_ShopPresent";

    public UILabel m_lbName;
    public UILabel m_lbPrice;
    public UIInput m_inputFriend;

    [System.NonSerialized] public MBShopItem m_item;
    [System.NonSerialized] public MBUIStoreGem m_storeGem;

    public void SetItem ( MBShopItem item, MBUIStoreGem storeGem )
    {
        m_item = item;
        m_storeGem = storeGem;
        if ( item == null )
            return;
        if ( m_lbName != null )
            m_lbName.text = item.sName;
        if ( m_lbPrice != null )
            m_lbPrice.text = MBUtil.GetCommaNumber ( item.nPrice );
    }

    public void OnClickedSend ()
    {
        MBShopPopup.BuyItem ( m_item, ( NetResponse ret ) =>
        {
            if ( ret != null && ret.isSuccess () )
                CloseStart ();
        } );
    }

    public override void OnClickedBackKey ()
    {
        CloseStart ();
    }
}
