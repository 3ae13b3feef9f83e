using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The world ranking reward table: one row per reward range (MBRankRewardData).
/// </summary>
public class MBRankingRewardBoardPopup : MBPopupLayer
{
    public static string StateName = MBResConst.UI_POPUP_PATH + "Popup_RankingRewardBoard";

    public List<MBUIWorldRankingRewardInfo> m_listRow = new List<MBUIWorldRankingRewardInfo> ();

    protected override void Start ()
    {
        base.Start ();
        for ( int i = 0; i < m_listRow.Count; i++ )
        {
            if ( m_listRow[i] != null )
                m_listRow[i].UpdateInfo ( i );
        }
    }

    public void OnClickClose ()
    {
        CloseStart ();
    }
}
