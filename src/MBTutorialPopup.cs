using UnityEngine;

/// <summary>
/// The tutorial popup (asks whether to play the tutorial), shown until closed.
/// </summary>
public class MBTutorialPopup : MBPopupLayer
{
    public static string StateName = MBResConst.UI_POPUP_PATH + "Popup_Tutorial";

    public void OnClickClose()
    {
        CloseStart();
    }
}
