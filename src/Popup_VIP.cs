using UnityEngine;

/// <summary>
/// VIP info: the VIP benefits, and "you are VIP now" when opened right after becoming VIP.
/// </summary>
public class Popup_VIP : MBPopupLayer
{
    public static string StateName = MBResConst.UI_POPUP_PATH + "Popup_VIP";

    public GameObject m_objFirst;
    public GameObject m_objVIPOn;

    public void SetVIPinfo ( bool bFirst )
    {
        if ( m_objFirst != null )
            m_objFirst.SetActive ( bFirst );
        if ( m_objVIPOn != null )
            m_objVIPOn.SetActive ( MBGlobal.Instance ().IsVIP );
    }

    public void OnClickedGoShop ()
    {
        CloseStart ();
        Scene400Store1.GoGemShop ( true, true );
    }

    public void OnClickClose ()
    {
        CloseStart ();
    }
}
