/*
 * Shows a package's name and price and the next package's name, and closes after a successful
 * purchase.
 */
using UnityEngine;

/// <summary>
/// A package offer: the package and the next one of its group; buy sends the purchase.
/// </summary>
public class FMShopPackagePopup : MBPopupLayer
{
    public static string StateName = MBResConst.UI_POPUP_PATH + "Popup_ShopPackage";

    public UILabel m_lbName;
    public UILabel m_lbPrice;
    public UILabel m_lbNextName;

    [System.NonSerialized] public MBShopItem m_item;
    [System.NonSerialized] public MBShopItem m_nextGroupItem;

    public void SetData ( MBShopItem item, MBShopItem nextGroupItem )
    {
        m_item = item;
        m_nextGroupItem = nextGroupItem;
        if ( item != null )
        {
            if ( m_lbName != null )
                m_lbName.text = item.sName;
            if ( m_lbPrice != null )
                m_lbPrice.text = MBUtil.GetCommaNumber ( item.nPrice );
        }
        // With no next item, the next-name label is cleared.
        if ( m_lbNextName != null )
            m_lbNextName.text = nextGroupItem != null ? nextGroupItem.sName : string.Empty;
    }

    public void OnClickedBuy ()
    {
        // The popup closes only on a successful response; a failure or a null response keeps it
        // open.
        MBShopPopup.BuyItem ( m_item, ( NetResponse ret ) =>
        {
            if ( ret != null && ret.isSuccess () )
                CloseStart ();
        } );
    }

    public void OnClickClose ()
    {
        CloseStart ();
    }
}
