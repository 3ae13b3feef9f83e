using UnityEngine;

/// <summary>
/// Reporting / blocking a player in the wait room: the player's name and the report kind; report
/// sends it with the chat history.
/// </summary>
public class FMPopupBlockWR : MBPopupLayer
{
    public static string StateName = MBResConst.UI_POPUP_PATH + "Popup_BlockWR";

    public UILabel m_lbName;

    [System.NonSerialized] public MBChessMan m_target;
    [System.NonSerialized] public string m_reportName;

    public void SetInfo ( MBChessMan target, string reportName )
    {
        m_target = target;
        m_reportName = reportName;
        if ( m_lbName != null )
            m_lbName.text = reportName;
    }

    public void OnClickedReport ()
    {
        if ( m_target == null )
        {
            CloseStart ();
            return;
        }
        MBNetworkHTTP.Instance ().StartCoroutine ( MBNetworkHTTP.Instance ().RequestFuncChatReport ( m_reportName, m_target.str_uid, m_target.str_Name, string.Empty, FMPopupBlock.FM_ReportBtnType.Abuse, string.Empty, new NetResponse ( ( NetResponse ret ) => CloseStart () ) ) );
    }

    public void OnClickClose ()
    {
        CloseStart ();
    }
}
