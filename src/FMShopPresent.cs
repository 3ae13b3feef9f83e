using UnityEngine;

/// <summary>
/// Sending a shop item as a present: shows the item's name and price.
/// </summary>
public class FMShopPresent : MBPopupLayer
{
    public static string StateName = MBResConst.UI_POPUP_PATH + "Popup_ShopPresent";

    public UILabel m_lbName;
    public UILabel m_lbPrice;

    public void SetItem ( MBShopItem item, MBUIStoreGem storeGem )
    {
        if ( item == null )
            return;
        if ( m_lbName != null )
            m_lbName.text = item.sName;
        if ( m_lbPrice != null )
            m_lbPrice.text = MBUtil.GetCommaNumber ( item.nPrice );
    }

    public override void OnClickedBackKey ()
    {
        CloseStart ();
    }
}
