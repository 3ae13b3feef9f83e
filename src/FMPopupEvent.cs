using UnityEngine;

/// <summary>
/// Lobby event notice, shown until closed.
/// </summary>
public class FMPopupEvent : MBPopupLayer
{
    public static string StateName = MBResConst.UI_POPUP_PATH + "Popup_Event";

    public void OnClickClose ()
    {
        CloseStart ();
    }
}
