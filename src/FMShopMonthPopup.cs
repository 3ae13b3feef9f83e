/*
 * Lists the monthly shop items from MBGlobal's shared monthly list in name and price labels. A buy
 * button passes its index to OnClickedBuy.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Monthly pass shop: the monthly items with their prices; buying one sends the purchase.
/// </summary>
public class FMShopMonthPopup : MBPopupLayer
{
    public static string StateName = MBResConst.UI_POPUP_PATH + "Popup_ShopMonth";

    public List<UILabel> m_listName = new List<UILabel> ();
    public List<UILabel> m_listPrice = new List<UILabel> ();

    [System.NonSerialized] public List<MBShopItem> m_listItem = new List<MBShopItem> ();

    public void SetData ()
    {
        // This holds a reference to the global list itself, so the indexes used by OnClickedBuy
        // refer to that list.
        m_listItem = MBGlobal.Instance ().mListShopMonthlyItem;
        // If there are more items than labels, the extra items get no labels but can still be
        // bought by index.
        for ( int i = 0; i < m_listItem.Count; i++ )
        {
            if ( i < m_listName.Count && m_listName[i] != null )
                m_listName[i].text = m_listItem[i].sName;
            if ( i < m_listPrice.Count && m_listPrice[i] != null )
                m_listPrice[i].text = MBUtil.GetCommaNumber ( m_listItem[i].nPrice );
        }
    }

    public void OnClickedBuy ( int index )
    {
        // An index outside the list is ignored. The purchase is sent with no result callback.
        if ( index >= 0 && index < m_listItem.Count )
            MBShopPopup.BuyItem ( m_listItem[index], null );
    }

    public void OnClickClose ()
    {
        CloseStart ();
    }
}
