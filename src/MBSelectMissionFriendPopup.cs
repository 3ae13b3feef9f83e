/*
 * Lists SocialExtension's invitable friends in a grid and returns the chosen friend to whoever
 * opened the popup. Start wires the two grid callbacks and adds one row per invitable friend.
 * UpdateFriendElement reads a row's friend by index and sets its nickname, cached image and
 * button, and pressing the button stores the friend in m_msgResponse under Key.SelectedFriend and
 * then closes the popup. UpdateRankElementImage requests that friend's image at 128x128 in RGB565.
 */
using UnityEngine;

public class MBSelectMissionFriendPopup : MBPopupLayer
{
    public enum Key
    {
        SelectedFriend = 0,
    }

    /// <summary>
    /// These values are indices into MBUIBinder.GetUI, so they must match the binder's element
    /// order on each row.
    /// </summary>
    enum kBindElement
    {
        Button_View = 0,
        Texture_ProfileImage = 1,
        Label_ID = 2,
    }

    public static string StateName = string.Format("{0}{1}", MBResConst.UI_POPUP_PATH, "Popup_SelectMissionFriend");

    // GRID 라인
    public MBGridOptimized m_gridFriend;

    protected override void Start () 
	{
        base.Start();
	
		// GRID 컨트롤 로직
        m_gridFriend.OnElementUpdate = UpdateFriendElement;
        m_gridFriend.OnSteadyElementUpdate = UpdateRankElementImage;

        // Only the number of invitable friends is used here, with one grid row per friend. The
        // list itself is read again on every row update.
        foreach (var elem in SocialExtension.Instance.InvitableFriends)
        {
            m_gridFriend.InsertObject();
        }
    }

    void UpdateFriendElement(int index, int type, GameObject obj)
    {
        if (SocialExtension.Instance.InvitableFriends.Count <= index)
            return;

        // This reads the live InvitableFriends list, so the bounds check above protects against
        // the list having shrunk since Start.
        var friendInfo = SocialExtension.Instance.InvitableFriends[index];

        var binder = obj.GetComponent<MBUIBinder>();
        if (binder == null)
            return;

        // 버튼
        UIButton btn_view = binder.GetUI((int)kBindElement.Button_View).GetComponent<UIButton>();
        // 프로필
        UITexture tex_profile = binder.GetUI((int)kBindElement.Texture_ProfileImage).GetComponent<UITexture>();

        string strURL = friendInfo.ImageURL;
        MBImageDownload.Instance.SetProfileFromCache(tex_profile, strURL, MBImageDownload.Instance.GetDefaultProfile());

        UILabel lb_id = binder.GetUI((int)kBindElement.Label_ID).GetComponent<UILabel>();
        lb_id.text = friendInfo.NickName;

        MBNGUIUtil.SetButtonCallbackSafe(btn_view, delegate ()
            {
                // The response is stored before CloseStart, so it is already set when the popup
                // closes.
                m_msgResponse.SetData((int)Key.SelectedFriend, friendInfo);
                CloseStart();
                return;
            }
           );

    }

    void UpdateRankElementImage(int index, int type, GameObject obj)
    {
        if (SocialExtension.Instance.InvitableFriends.Count <= index)
            return;

        var friendInfo = SocialExtension.Instance.InvitableFriends[index];

        var binder = obj.GetComponent<MBUIBinder>();
        if (binder == null)
            return;

        // 프로필
        UITexture tex_profile = binder.GetUI((int)kBindElement.Texture_ProfileImage).GetComponent<UITexture>();
        
        // Unlike UpdateFriendElement, which only uses the cache, this requests the image from the
        // URL or cache, using the default profile as the fallback.
        string strURL = friendInfo.ImageURL;
        MBImageDownload.Instance.RequestProfileFromURLOrCache(tex_profile,
            128, 128, TextureFormat.RGB565,
            strURL, MBImageDownload.Instance.GetDefaultProfile());
    }
}
