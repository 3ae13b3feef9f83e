using UnityEngine;

/// <summary>
/// Couple mode: the registered couple partner, shown until closed.
/// </summary>
public class FMCoupleConfirm : MBPopupLayer
{
    public static string StateName = MBResConst.UI_POPUP_PATH + "Popup_CoupleConfirm";

    public void OnClickClose ()
    {
        CloseStart ();
    }
}
