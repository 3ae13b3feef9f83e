/*
 * Fills the channel name and entry-money labels from a channel list. The close action first hides
 * an open info panel, and closes the popup itself only when no panel is showing.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Channel info: every channel with its entry money range; the back key first closes an open info
/// panel.
/// </summary>
public class Popup_BuildingCollection : MBPopupLayer
{
    public static string StateName = MBResConst.UI_POPUP_PATH + "Popup_ChannelInfo";

    public List<UILabel> m_listChannelName = new List<UILabel> ();
    public List<UILabel> m_listChannelMoney = new List<UILabel> ();
    public GameObject m_objInfoPopup;

    public void SetInfoWndMode ( int channelLevel, List<ChannelInfo> channelList )
    {
        if ( channelList == null )
            return;
        for ( int i = 0; i < channelList.Count; i++ )
        {
            // Labels and channels are matched by index. Channels beyond the label lists are
            // skipped, and labels beyond the channels keep their old text.
            if ( i < m_listChannelName.Count && m_listChannelName[i] != null )
                m_listChannelName[i].text = channelList[i].Name;
            if ( i < m_listChannelMoney.Count && m_listChannelMoney[i] != null )
                m_listChannelMoney[i].text = string.Format ( "{0} ~ {1}", MBUtil.GetCommaNumber ( channelList[i].Min ), MBUtil.GetCommaNumber ( channelList[i].Max ) );
        }
    }

    public bool IsOpenInfoPopup ()
    {
        return m_objInfoPopup != null && m_objInfoPopup.activeSelf;
    }

    public override void CloseStart ()
    {
        // While the info panel is open, a close request only hides it; the popup closes on the
        // next request.
        if ( IsOpenInfoPopup () )
        {
            m_objInfoPopup.SetActive ( false );
            return;
        }
        base.CloseStart ();
    }
}
