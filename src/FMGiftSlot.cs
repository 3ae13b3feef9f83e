using UnityEngine;

/// <summary>
/// The slot event dialog of the main menu (right-side event icon): shows the event and closes.
/// </summary>
public class FMGiftSlot : MBPopupLayer
{
    public static string StateName = MBResConst.UI_POPUP_PATH + "Popup_GiftSlot";

    public void OnClickClose ()
    {
        CloseStart ();
    }
}
