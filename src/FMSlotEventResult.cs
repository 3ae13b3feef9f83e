using UnityEngine;

/// <summary>
/// Result of the slot event, shown until closed.
/// </summary>
public class FMSlotEventResult : MBPopupLayer
{
    public static string StateName = MBResConst.UI_POPUP_PATH + "Popup_SlotEventResult";

    public void OnClickClose ()
    {
        CloseStart ();
    }
}
