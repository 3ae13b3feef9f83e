/*
 * Confirms a dice purchase, priced in gold or diamonds. Buying runs a purchase check, sends the
 * dice-open request, and passes the answer to the response given to SetData. The popup closes as
 * soon as the request starts, without waiting for the answer.
 */
using UnityEngine;

/// <summary>
/// Buying (opening) a dice with gold or diamonds: the dice, its price; buy sends the request and
/// the given response gets the answer.
/// </summary>
public class MBBuyDicePopup : MBPopupLayer
{
    public static string StateName = MBResConst.UI_POPUP_PATH + "Popup_BuyDice";

    public UILabel m_lbName;
    public UILabel m_lbPrice;

    [System.NonSerialized] public bool m_bGold;
    [System.NonSerialized] public MBDiceData m_diceData;
    private NetResponse m_closeCB;

    /// <summary>
    /// Every value is stored before the null check. With null dice data, the labels are untouched
    /// and buying does nothing.
    /// </summary>
    public void SetData ( bool isGold, MBDiceData diceData, NetResponse closeCB )
    {
        m_bGold = isGold;
        m_diceData = diceData;
        m_closeCB = closeCB;
        if ( diceData == null )
            return;
        if ( m_lbName != null )
            m_lbName.text = diceData.m_strName;
        if ( m_lbPrice != null )
            m_lbPrice.text = MBUtil.GetCommaNumber ( diceData.m_nPrice );
    }

    public void OnClickedBuy ()
    {
        if ( m_diceData == null )
            return;
        MB_SHOP_TYPE_PRICE priceType = m_bGold ? MB_SHOP_TYPE_PRICE.GOLD : MB_SHOP_TYPE_PRICE.DIAMOND;
        MBDiceData dice = m_diceData;
        MBUtil.CheckForBuy ( priceType, dice.m_nPrice, () =>
        {
            // With no response given, an empty NetResponse is used.
            NetResponse result = m_closeCB != null ? m_closeCB : new NetResponse ();
            MBNetworkHTTP.Instance ().StartCoroutine ( MBNetworkHTTP.Instance ().RequestFuncDiceOpen ( dice.m_nId, priceType, dice.m_nPrice, result ) );
            CloseStart ();
        } );
    }

    public void OnClickClose ()
    {
        CloseStart ();
    }
}
