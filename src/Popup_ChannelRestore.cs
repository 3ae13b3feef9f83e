using System;
using UnityEngine;

/// <summary>
/// Offer after going bankrupt in a channel: the all-in care item (restores the channel's money)
/// or the channel passport (StateName_2). Buy sends the purchase; the callback gets whether the
/// item was bought, then the dialog closes.
/// </summary>
public class Popup_ChannelRestore : MBPopupLayer
{
    public enum ePopupMode
    {
        eAllInCare,
        ePassPort,
    }

    public static string StateName = MBResConst.UI_POPUP_PATH + "Popup_ChannelRestore";
    public static string StateName_2 = MBResConst.UI_POPUP_PATH + "Popup_ChannelPassport";

    public UILabel m_lbTitle;
    public UILabel m_lbChannel;
    public UILabel m_lbPrice;
    public GameObject m_objRoot;

    [NonSerialized] public MBShopItem m_item;
    private Action<bool> m_callback;
    private bool m_bAnswered = false;

    public void SetData ( ePopupMode mode, int channel, MBShopItem item, Action<bool> callback )
    {
        m_item = item;
        m_callback = callback;
        m_bAnswered = false;
        if ( m_lbTitle != null && item != null )
            m_lbTitle.text = item.sName;
        if ( m_lbChannel != null )
            m_lbChannel.text = MBUtil.GetChannelName ( channel );
        if ( m_lbPrice != null && item != null )
            m_lbPrice.text = MBUtil.GetCommaNumber ( item.nPrice );
    }

    /// <summary>
    /// Hides or shows the dialog's content without its open/close animation (while another dialog
    /// covers it).
    /// </summary>
    public void SetActiveWithoutAnimator ( bool bActive )
    {
        if ( m_objRoot != null )
            m_objRoot.SetActive ( bActive );
        else
            gameObject.SetActive ( bActive );
    }

    public void OnClickedBuy ()
    {
        if ( m_item == null )
        {
            Answer ( false );
            return;
        }
        MBShopPopup.BuyItem ( m_item, ( NetResponse ret ) => Answer ( ret != null && ret.isSuccess () ) );
    }

    public void OnClickedCancel ()
    {
        Answer ( false );
    }

    public override void OnClickedBackKey ()
    {
        OnClickedCancel ();
    }

    private void Answer ( bool bought )
    {
        if ( m_bAnswered )
            return;
        m_bAnswered = true;
        if ( m_callback != null )
            m_callback ( bought );
        CloseStart ();
    }
}
