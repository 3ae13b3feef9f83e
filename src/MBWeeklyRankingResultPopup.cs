using UnityEngine;

/// <summary>
/// Last week's ranking result: the player's friend ranking and world ranking with their rewards
/// (loaded with the weekly time reply).
/// </summary>
public class MBWeeklyRankingResultPopup : MBPopupLayer
{
    public static string StateName = MBResConst.UI_POPUP_PATH + "Popup_WeeklyRankingResult";

    public MBUIWeeklyRankingResult m_friendResult;
    public MBUIWeeklyRankingResult m_worldResult;

    protected override void Start ()
    {
        base.Start ();
        if ( m_friendResult != null && MBWeeklyRankingResult.s_friendResult != null )
            m_friendResult.UpdateInfo ( MBWeeklyRankingResult.s_friendResult );
        if ( m_worldResult != null && MBWeeklyRankingResult.s_worldResult != null )
            m_worldResult.UpdateInfo ( MBWeeklyRankingResult.s_worldResult );
    }

    public void OnClickClose ()
    {
        CloseStart ();
    }
}
