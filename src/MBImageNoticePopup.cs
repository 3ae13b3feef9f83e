using UnityEngine;

/// <summary>
/// An image notice from the server (its image and link); close ends it.
/// </summary>
public class MBImageNoticePopup : MBPopupLayer
{
    public static string StateName = MBResConst.UI_POPUP_PATH + "Popup_ImageNotice";

    [System.NonSerialized] public MBNoticeInfo noticeInfo;

    public void OnClickClose ()
    {
        CloseStart ();
    }
}
