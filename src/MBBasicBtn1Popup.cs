using System;
using UnityEngine;

/// <summary>
/// Basic message dialog with one button (text in request slot 3). The button, and the back key,
/// run m_onBtn0 and close the dialog.
/// </summary>
public class MBBasicBtn1Popup : MBBasicBtn0Popup
{
    public new static string StateName = MBResConst.UI_POPUP_PATH + "Popup_Basic_1Btn";
    // Large variant (long texts).
    public static string StateName_01 = MBResConst.UI_POPUP_PATH + "Popup_Basic_1Btn_Large";
    public static string StateName_02 = MBResConst.UI_POPUP_PATH + "Popup_Basic_1Btn_Notice";
    // Result of getting one item / ten items.
    public static string StateName_03 = MBResConst.UI_POPUP_PATH + "Popup_Basic_1Btn_GetOne";
    public static string StateName_04 = MBResConst.UI_POPUP_PATH + "Popup_Basic_1Btn_GetTen";

    public UILabel m_lBtn0;

    [NonSerialized] public Action m_onBtn0;

    protected override void ApplyRequest ()
    {
        base.ApplyRequest ();
        SetLabel ( m_lBtn0, DATA_BTN0 );
    }

    /// <summary>
    /// Fits the scroll view to the description after its text or overflow changed.
    /// </summary>
    public void UpdateScrollView ()
    {
        if ( m_ScrollView != null )
            m_ScrollView.ResetPosition ();
    }

    /// <summary>
    /// First button: runs m_onBtn0, then closes.
    /// </summary>
    public virtual void OnBtn0 ()
    {
        if ( IsCloseStart () )
            return;

        if ( m_onBtn0 != null )
            m_onBtn0 ();
        CloseStart ();
    }

    public override void OnClickedBackKey ()
    {
        OnBtn0 ();
    }
}
