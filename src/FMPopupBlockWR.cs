using UnityEngine;

/// <summary>
/// Reporting / blocking a player in the wait room: shows the player's name.
/// </summary>
public class FMPopupBlockWR : MBPopupLayer
{
    public static string StateName = MBResConst.UI_POPUP_PATH + "Popup_BlockWR";

    public UILabel m_lbName;

    public void SetInfo ( MBChessMan target, string reportName )
    {
        if ( m_lbName != null )
            m_lbName.text = reportName;
    }

    public void OnClickClose ()
    {
        CloseStart ();
    }
}
