using UnityEngine;

/// <summary>
/// Star point reward result, shown until closed.
/// </summary>
public class Popup_StarPoint_result : MBPopupLayer
{
    public static string StateName = MBResConst.UI_POPUP_PATH + "Popup_StarPoint_result";

    public void OnClickClose ()
    {
        CloseStart ();
    }
}
