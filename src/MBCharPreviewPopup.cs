using UnityEngine;

/// <summary>
/// Preview of a character (request slot 0: MBCharacterData), shown until closed.
/// </summary>
public class MBCharPreviewPopup : MBPopupLayer
{
    public static string StateName = MBResConst.UI_POPUP_PATH + "Popup_CharPreview";

    public void OnClickClose ()
    {
        CloseStart ();
    }
}
