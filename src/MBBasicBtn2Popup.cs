using System;
using UnityEngine;

/// <summary>
/// Basic message dialog with two buttons (texts in request slots 3 and 6). Each button runs its
/// callback (m_onBtn0, m_onBtn1) and closes the dialog; the back key counts as the second button.
/// </summary>
public class MBBasicBtn2Popup : MBBasicBtn1Popup
{
    public new static string StateName = MBResConst.UI_POPUP_PATH + "Popup_Basic_2Btn";
    public new static string StateName_01 = MBResConst.UI_POPUP_PATH + "Popup_Basic_2Btn_Notice";
    public new static string StateName_02 = MBResConst.UI_POPUP_PATH + "Popup_Basic_2Btn_Pause";

    /// <summary>
    /// Message kinds, given where a caller passes the text alignment of a basic dialog.
    /// </summary>
    public static class MessageType
    {
        // Same value as the default alignment of MBUIStateManager.PushPopupBasic1Btn.
        public const int NOTICE_NOMAL = 2;
    }

    public UILabel m_lBtn1;
    // Shown instead of the second button in the X-button type.
    public GameObject m_objBtnX;

    [NonSerialized] public Action m_onBtn1;

    private bool m_bXButtonType = false;

    protected override void ApplyRequest ()
    {
        base.ApplyRequest ();
        SetLabel ( m_lBtn1, DATA_BTN1 );
    }

    /// <summary>
    /// X-button type: the second button is shown as a close (X) button.
    /// </summary>
    public void SetType ( bool isXButtonType )
    {
        m_bXButtonType = isXButtonType;
        if ( m_lBtn1 != null )
            m_lBtn1.gameObject.SetActive ( !m_bXButtonType );
        if ( m_objBtnX != null )
            m_objBtnX.SetActive ( m_bXButtonType );
    }

    /// <summary>
    /// Second button (or the X button): runs m_onBtn1, then closes.
    /// </summary>
    public virtual void OnBtn1 ()
    {
        if ( IsCloseStart () )
            return;

        if ( m_onBtn1 != null )
            m_onBtn1 ();
        CloseStart ();
    }

    public override void OnClickedBackKey ()
    {
        OnBtn1 ();
    }
}
