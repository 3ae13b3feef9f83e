using UnityEngine;

/// <summary>
/// Invite friends to the game, shown until closed.
/// </summary>
public class MBInviteFriendPopup : MBPopupLayer
{
    public static string StateName = MBResConst.UI_POPUP_PATH + "Popup_InviteFriend";

    public void OnClickClose ()
    {
        CloseStart ();
    }
}
