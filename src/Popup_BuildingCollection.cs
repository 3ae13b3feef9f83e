using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Channel info: every channel with its entry money range, card and land buffs and safe money;
/// the selected channel's details open in an info panel.
/// </summary>
public class Popup_BuildingCollection : MBPopupLayer
{
    public static string StateName = MBResConst.UI_POPUP_PATH + "Popup_ChannelInfo";

    public List<UILabel> m_listChannelName = new List<UILabel> ();
    public List<UILabel> m_listChannelMoney = new List<UILabel> ();
    public GameObject m_objInfoPopup;
    public UILabel m_lbInfo;

    [System.NonSerialized] public int m_nChannelLevel;
    [System.NonSerialized] public List<ChannelInfo> m_listChannel = new List<ChannelInfo> ();

    public void SetInfoWndMode ( int channelLevel, List<ChannelInfo> channelList )
    {
        m_nChannelLevel = channelLevel;
        m_listChannel = channelList != null ? channelList : new List<ChannelInfo> ();
        for ( int i = 0; i < m_listChannel.Count; i++ )
        {
            if ( i < m_listChannelName.Count && m_listChannelName[i] != null )
                m_listChannelName[i].text = m_listChannel[i].Name;
            if ( i < m_listChannelMoney.Count && m_listChannelMoney[i] != null )
                m_listChannelMoney[i].text = string.Format ( "{0} ~ {1}", MBUtil.GetCommaNumber ( m_listChannel[i].Min ), MBUtil.GetCommaNumber ( m_listChannel[i].Max ) );
        }
    }

    /// <summary>
    /// Opens the details of the channel at index.
    /// </summary>
    public void OnClickedChannel ( int index )
    {
        if ( index < 0 || index >= m_listChannel.Count )
            return;
        ChannelInfo info = m_listChannel[index];
        if ( m_lbInfo != null )
            m_lbInfo.text = string.Format ( "{0}\n{1} / {2} / {3}", info.Name, info.CardBuff, info.LandBuff, MBUtil.GetCommaNumber ( info.SafeMoney ) );
        if ( m_objInfoPopup != null )
            m_objInfoPopup.SetActive ( true );
    }

    public bool IsOpenInfoPopup ()
    {
        return m_objInfoPopup != null && m_objInfoPopup.activeSelf;
    }

    public override void CloseStart ()
    {
        if ( IsOpenInfoPopup () )
        {
            m_objInfoPopup.SetActive ( false );
            return;
        }
        base.CloseStart ();
    }
}
