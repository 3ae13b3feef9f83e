using System;
using UnityEngine;

/// <summary>
/// Basic message dialog without buttons: a title and a description (request slots 0 and 1). It can
/// close itself after m_fCloseTime seconds (m_blnAutoClose) and runs m_onClickBackground when its
/// background is tapped. The dialogs with buttons derive from it.
/// </summary>
public class MBBasicBtn0Popup : MBPopupLayer
{
    public static string StateName = MBResConst.UI_POPUP_PATH + "Popup_Basic_0Btn";

    // Request slots shared by the basic dialogs.
    protected const int DATA_TITLE = 0;
    protected const int DATA_DESC = 1;
    protected const int DATA_BTN0 = 3;
    protected const int DATA_BTN1 = 6;

    public GameObject m_objRoot;
    public UILabel m_lTitle;
    public UILabel m_lDesc;
    public UIScrollView m_ScrollView;

    [NonSerialized] public bool m_blnAutoClose = false;
    [NonSerialized] public float m_fCloseTime = 1.0f;
    [NonSerialized] public Action m_onClickBackground;

    private float m_fOpenTime = 0f;

    protected override void Start ()
    {
        base.Start ();
        m_fOpenTime = 0f;
        ApplyRequest ();
    }

    protected override void Update ()
    {
        base.Update ();

        if ( m_blnAutoClose && !IsCloseStart () )
        {
            m_fOpenTime += Time.deltaTime;
            if ( m_fOpenTime >= m_fCloseTime )
                CloseStart ();
        }
    }

    /// <summary>
    /// Shows the texts the request carries; slots the request does not carry are left as they are.
    /// </summary>
    protected virtual void ApplyRequest ()
    {
        SetLabel ( m_lTitle, DATA_TITLE );
        SetLabel ( m_lDesc, DATA_DESC );
    }

    protected void SetLabel ( UILabel label, int slot )
    {
        if ( label == null || m_msgRequest == null )
            return;

        string text = m_msgRequest.GetData<string> ( slot, null );
        if ( text != null )
            label.text = text;
    }

    public override void OnBackground ()
    {
        base.OnBackground ();
        if ( m_onClickBackground != null )
            m_onClickBackground ();
    }
}
