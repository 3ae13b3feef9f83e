using UnityEngine;

/// <summary>
/// Couple mode: the player's own couple profile, shown until closed.
/// </summary>
public class FMCoupleMyprofile : MBPopupLayer
{
    public static string StateName = MBResConst.UI_POPUP_PATH + "Popup_CoupleMyProfile";

    public void OnClickClose ()
    {
        CloseStart ();
    }
}
