using System;
using UnityEngine;

/// <summary>
/// Nickname input (title slot 0, description 1, button 3, current name 6). OK puts the name
/// typed into the response (slot 0 and 6), runs m_onBtn0 and closes; the X button runs its own
/// action.
/// </summary>
public class MBInputNamePopup : MBBasicBtn1Popup
{
    public new static string StateName = MBResConst.UI_POPUP_PATH + "Popup_InputName";

    public UIInput m_input;
    public GameObject m_objXButton;

    private Action m_onXBtn;

    protected override void ApplyRequest ()
    {
        base.ApplyRequest ();
        if ( m_input != null && m_msgRequest != null )
            m_input.value = m_msgRequest.GetData<string> ( DATA_BTN1, string.Empty );
    }

    public void SetXBtn ( Action onXBtn )
    {
        m_onXBtn = onXBtn;
        if ( m_objXButton != null )
            m_objXButton.SetActive ( onXBtn != null );
    }

    public override void OnBtn0 ()
    {
        string name = m_input != null ? m_input.value : string.Empty;
        m_msgResponse.SetData ( (int)MBUtil.MBDIC.DIC_INPUT_NAME.inputName, name );
        m_msgResponse.SetData ( DATA_BTN1, name );
        base.OnBtn0 ();
    }

    public void OnClickedX ()
    {
        if ( m_onXBtn != null )
            m_onXBtn ();
        CloseStart ();
    }

    // Back works as the X button (the OK action is not run).
    public override void OnClickedBackKey ()
    {
        OnClickedX ();
    }
}
