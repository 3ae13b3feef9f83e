using UnityEngine;

/// <summary>
/// Nickname change (title slot 0, description 1, price 3, current name 6): the price is shown
/// with its currency, or "free" for the first change. OK puts the name typed into the response
/// (slot 6 and 0), runs m_onBtn0 (which sends the change) and closes.
/// </summary>
public class MBInputNameChangePopup : MBBasicBtn1Popup
{
    public new static string StateName = MBResConst.UI_POPUP_PATH + "Popup_InputNameChange";

    public UIInput m_input;
    public UILabel m_lbPrice;
    public GameObject m_objFree;

    [System.NonSerialized] public bool m_bFree = false;
    [System.NonSerialized] public int m_nPriceType = 0;
    [System.NonSerialized] public int m_nPrice = 0;

    protected override void ApplyRequest ()
    {
        base.ApplyRequest ();
        if ( m_input != null && m_msgRequest != null )
            m_input.value = m_msgRequest.GetData<string> ( DATA_BTN1, string.Empty );
    }

    /// <summary>
    /// Price of the change from the server: free, or price of the given price type.
    /// </summary>
    public void SetHttpData ( bool isFree, int priceType, int price )
    {
        m_bFree = isFree;
        m_nPriceType = priceType;
        m_nPrice = price;
        if ( m_objFree != null )
            m_objFree.SetActive ( isFree );
        if ( m_lbPrice != null )
            m_lbPrice.text = isFree ? "0" : MBUtil.GetCommaNumber ( price );
    }

    public override void OnBtn0 ()
    {
        string name = m_input != null ? m_input.value : string.Empty;
        m_msgResponse.SetData ( DATA_BTN1, name );
        m_msgResponse.SetData ( (int)MBUtil.MBDIC.DIC_INPUT_NAME.inputName, name );
        base.OnBtn0 ();
    }

    // Back cancels the input (the button action is not run).
    public override void OnClickedBackKey ()
    {
        CloseStart ();
    }
}
