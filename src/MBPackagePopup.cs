using UnityEngine;

/// <summary>
/// Package shop overview, shown until closed.
/// </summary>
public class MBPackagePopup : MBPopupLayer
{
    public static string StateName = MBResConst.UI_POPUP_PATH + "Popup_Package";

    public void OnClickClose ()
    {
        CloseStart ();
    }
}
