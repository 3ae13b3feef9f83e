using UnityEngine;

/// <summary>
/// Searching a player by nickname.
/// </summary>
public class MBSearchFriendPopup : MBPopupLayer
{
    public static string StateName = MBResConst.UI_POPUP_PATH + "Popup_SearchFriend";

    public void OnClickClose ()
    {
        CloseStart ();
    }
}
