using UnityEngine;

/// <summary>
/// An image notice from the server (its image and link); close ends it.
/// </summary>
public class MBImageNoticePopup : MBPopupLayer
{
    public static string StateName = MBResConst.UI_POPUP_PATH + "Popup_ImageNotice";

    // The notice's image (downloaded from its image url).
    public UITexture m_texImage;

    [System.NonSerialized] public MBNoticeInfo noticeInfo;

    protected override void Start ()
    {
        base.Start ();
        if ( noticeInfo != null )
            MBImageDownload.Instance.RequestProfileFromURLOrCache ( m_texImage, 0, 0, TextureFormat.RGB565, noticeInfo.imageUrl, null );
    }

    public void OnClickClose ()
    {
        CloseStart ();
    }
}
