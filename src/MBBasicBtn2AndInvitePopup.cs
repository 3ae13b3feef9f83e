using UnityEngine;

/// <summary>
/// Yes/no dialog with an extra invite button whose text is in request slot 8.
/// </summary>
public class MBBasicBtn2AndInvitePopup : MBBasicBtn2Popup
{
    public new static string StateName = MBResConst.UI_POPUP_PATH + "Popup_Basic_2Btn_Invite";

    private const int DATA_BTN_INVITE = 8;

    public UILabel m_lBtnInvite;

    protected override void ApplyRequest ()
    {
        base.ApplyRequest ();
        SetLabel ( m_lBtnInvite, DATA_BTN_INVITE );
    }
}
