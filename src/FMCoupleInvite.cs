using System;
using UnityEngine;

/// <summary>
/// Couple invite: the recommended player's profile and a message input; OK hands the message to
/// m_onBtnOK (the row sends the invite), then the dialog closes.
/// </summary>
public class FMCoupleInvite : MBPopupLayer
{
    public static string StateName = MBResConst.UI_POPUP_PATH + "Popup_CoupleInvite";

    public UIInput m_input;
    public UILabel m_lbNickname;
    public UILabel m_lbLevel;

    [NonSerialized] public Action m_onBtnOK;
    [NonSerialized] public FMRecommandCoupleInfo m_info;
    private bool m_bRequestMode = false;

    /// <summary>
    /// Invite request to the given player.
    /// </summary>
    public void SetData_Request ( FMRecommandCoupleInfo info )
    {
        m_info = info;
        m_bRequestMode = true;
        if ( info == null )
            return;
        if ( m_lbNickname != null )
            m_lbNickname.text = info.nickname.ToString ();
        if ( m_lbLevel != null )
            m_lbLevel.text = info.user_lv.ToString ();
    }

    public bool isRequestMode ()
    {
        return m_bRequestMode;
    }

    public void OnClickedOK ()
    {
        if ( m_onBtnOK != null )
            m_onBtnOK ();
        CloseStart ();
    }

    public void OnClickClose ()
    {
        CloseStart ();
    }
}
