using UnityEngine;

/// <summary>
/// Preview of a dice (request slot 0: MBDiceData, 1: level), shown until closed.
/// </summary>
public class MBDicePreviewPopup : MBPopupLayer
{
    public static string StateName = MBResConst.UI_POPUP_PATH + "Popup_DicePreview";

    public void OnClickClose ()
    {
        CloseStart ();
    }
}
