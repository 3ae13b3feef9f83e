using System;
using UnityEngine;

/// <summary>
/// Money moved to or from the safe when the open channel changed: the channel, and the money and
/// safe money before and after. The callback runs when the dialog closes.
/// </summary>
public class Popup_ChannelSafeMoney : MBPopupLayer
{
    public enum ePopupMode
    {
        eInSafeMoney,
        eOutSafeMoney,
    }

    public static string StateName = MBResConst.UI_POPUP_PATH + "Popup_ChannelSafeMoney";

    public UILabel m_lbChannel;
    public UILabel m_lbMoney;
    public UILabel m_lbSafeMoney;
    public GameObject m_objIn;
    public GameObject m_objOut;

    [NonSerialized] public ePopupMode m_eMode;

    public void SetData ( ePopupMode mode, int openChannel, double oldMoney, double money, double oldSafeMoney, double safeMoney, Action callback )
    {
        m_eMode = mode;
        CloseCallback = callback;
        if ( m_objIn != null )
            m_objIn.SetActive ( mode == ePopupMode.eInSafeMoney );
        if ( m_objOut != null )
            m_objOut.SetActive ( mode == ePopupMode.eOutSafeMoney );
        if ( m_lbChannel != null )
            m_lbChannel.text = MBUtil.GetChannelName ( openChannel );
        if ( m_lbMoney != null )
            m_lbMoney.text = string.Format ( "{0} > {1}", MBUtil.GetMoneyStringTwoLayer ( oldMoney ), MBUtil.GetMoneyStringTwoLayer ( money ) );
        if ( m_lbSafeMoney != null )
            m_lbSafeMoney.text = string.Format ( "{0} > {1}", MBUtil.GetMoneyStringTwoLayer ( oldSafeMoney ), MBUtil.GetMoneyStringTwoLayer ( safeMoney ) );
    }

    public void OnClickClose ()
    {
        CloseStart ();
    }
}
