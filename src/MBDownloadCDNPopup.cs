using UnityEngine;

/// <summary>
/// Notice that the game data must be downloaded again, shown until closed.
/// </summary>
public class MBDownloadCDNPopup : MBPopupLayer
{
    public static string StateName = MBResConst.UI_POPUP_PATH + "Popup_DownloadCDN";

    public void OnClickClose ()
    {
        CloseStart ();
    }
}
