using System;
using UnityEngine;

/// <summary>
/// Couple mode sign-up notice shown before a couple game; start runs m_okCallback (the channel
/// panel's pending start) and closes.
/// </summary>
public class FMCoupleRegist : MBPopupLayer
{
    public static string StateName = MBResConst.UI_POPUP_PATH + "Popup_CoupleRegist";

    // Opened from a start button: the start continues on OK.
    [NonSerialized] public bool m_isClickStartBT = false;
    [NonSerialized] public Action m_okCallback;

    public void OnClickedOK ()
    {
        Action callback = m_okCallback;
        m_okCallback = null;
        CloseStart ();
        if ( m_isClickStartBT && callback != null )
            callback ();
    }

    public void OnClickClose ()
    {
        CloseStart ();
    }
}
