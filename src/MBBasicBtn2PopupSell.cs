using UnityEngine;

/// <summary>
/// Confirm/cancel dialog for selling: what is sold, the price and a warning.
/// </summary>
public class MBBasicBtn2PopupSell : MBBasicBtn2Popup
{
    public new static string StateName = MBResConst.UI_POPUP_PATH + "Popup_Basic_2Btn_Sell";

    public UILabel m_lSellTitle;
    public UILabel m_lSellPrice;
    public UILabel m_lSellWarning;

    public void SetData ( string sellTitle, string sellPrice, string sellWarning )
    {
        if ( m_lSellTitle != null )
            m_lSellTitle.text = sellTitle;
        if ( m_lSellPrice != null )
            m_lSellPrice.text = sellPrice;
        if ( m_lSellWarning != null )
            m_lSellWarning.text = sellWarning;
    }
}
