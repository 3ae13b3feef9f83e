using UnityEngine;

/// <summary>
/// Comeback event overview, shown until closed.
/// </summary>
public class FMReturnAllPopup : MBPopupLayer
{
    public static string StateName = MBResConst.UI_POPUP_PATH + "Popup_ReturnAll";

    public void OnClickClose ()
    {
        CloseStart ();
    }
}
