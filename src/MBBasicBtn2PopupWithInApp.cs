using UnityEngine;

/// <summary>
/// Confirm/cancel dialog shown over the store's in-app purchases (always a system dialog).
/// </summary>
public class MBBasicBtn2PopupWithInApp : MBBasicBtn2Popup
{
    public new static string StateName = MBResConst.UI_POPUP_PATH + "Popup_Basic_2Btn_InApp";
}
