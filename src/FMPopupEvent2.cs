using UnityEngine;

/// <summary>
/// Lobby event notice (emoticon reward event). EventKeyV4 is the local key of the event's reward
/// state kept in the player prefs.
/// </summary>
public class FMPopupEvent2 : MBPopupLayer
{
    public static string StateName_01 = MBResConst.UI_POPUP_PATH + "Popup_Event2";
    public static string EventKeyV4 = "EmoticonRewardStatusV4";

    public void OnClickClose ()
    {
        CloseStart ();
    }
}
