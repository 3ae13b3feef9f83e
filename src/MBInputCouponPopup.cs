using UnityEngine;

/// <summary>
/// Coupon input. OK puts the code typed into the response (slot 0), runs m_onBtn0 (which sends
/// the coupon) and closes.
/// </summary>
public class MBInputCouponPopup : MBBasicBtn1Popup
{
    public new static string StateName = MBResConst.UI_POPUP_PATH + "Popup_InputCoupon";

    public UIInput m_input;

    public override void OnBtn0 ()
    {
        string code = m_input != null ? m_input.value.Trim () : string.Empty;
        m_msgResponse.SetData ( (int)MBUtil.MBDIC.DIC_INPUT_NAME.inputName, code );
        base.OnBtn0 ();
    }

    // Back cancels the input (the button action is not run).
    public override void OnClickedBackKey ()
    {
        CloseStart ();
    }
}
