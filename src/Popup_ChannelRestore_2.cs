/*
 * Lists shop items with their names and comma-formatted prices, and buys the clicked one through
 * MBShopPopup.BuyItem. The caller's callback hears whether the purchase went through, exactly
 * once, and then the popup closes. SetData must run first; it also clears the answered flag so the
 * popup can be reused.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Offer after going bankrupt when several restore items are sold: one button per item; the
/// callback gets whether one was bought, then the dialog closes.
/// </summary>
public class Popup_ChannelRestore_2 : MBPopupLayer
{
    public static string StateName = MBResConst.UI_POPUP_PATH + "Popup_ChannelRestore_2";

    public UILabel m_lbTitle;
    public List<UILabel> m_listItemName = new List<UILabel> ();
    public List<UILabel> m_listItemPrice = new List<UILabel> ();

    [NonSerialized] public List<MBShopItem> m_listItem = new List<MBShopItem> ();
    private Action<bool> m_callback;
    /// <summary>
    /// Makes Answer run only once, so the callback and CloseStart fire once even if a buy reply
    /// arrives after cancel or the back key.
    /// </summary>
    private bool m_bAnswered = false;

    public void SetData ( int channel, List<MBShopItem> items, Action<bool> callback )
    {
        m_listItem = items != null ? items : new List<MBShopItem> ();
        m_callback = callback;
        m_bAnswered = false;
        if ( m_lbTitle != null )
            m_lbTitle.text = GetTitle ();
        // Rows stop at the shorter of the name labels and the items. Price labels are checked on
        // their own because that list may be shorter.
        for ( int i = 0; i < m_listItemName.Count && i < m_listItem.Count; i++ )
        {
            if ( m_listItemName[i] != null )
                m_listItemName[i].text = m_listItem[i].sName;
            if ( i < m_listItemPrice.Count && m_listItemPrice[i] != null )
                m_listItemPrice[i].text = MBUtil.GetCommaNumber ( m_listItem[i].nPrice );
        }
    }

    /// <summary>
    /// Name of the offer (the first item's name).
    /// </summary>
    public string GetTitle ()
    {
        return m_listItem.Count > 0 && m_listItem[0] != null ? m_listItem[0].sName : string.Empty;
    }

    public void OnClickedBuy ( int index )
    {
        if ( index < 0 || index >= m_listItem.Count )
            return;
        // The buy reply decides the answer: a null or failed response counts as not bought.
        MBShopPopup.BuyItem ( m_listItem[index], ( NetResponse ret ) => Answer ( ret != null && ret.isSuccess () ) );
    }

    public void OnClickedCancel ()
    {
        Answer ( false );
    }

    public override void OnClickedBackKey ()
    {
        OnClickedCancel ();
    }

    private void Answer ( bool bought )
    {
        if ( m_bAnswered )
            return;
        m_bAnswered = true;
        if ( m_callback != null )
            m_callback ( bought );
        CloseStart ();
    }
}
