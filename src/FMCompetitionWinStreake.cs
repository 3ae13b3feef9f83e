using UnityEngine;

/// <summary>
/// Competition win-streak rewards, shown until closed.
/// </summary>
public class FMCompetitionWinStreake : MBPopupLayer
{
    public static string StateName = MBResConst.UI_POPUP_PATH + "Popup_CompetitionWinStreak";

    public void OnClickClose ()
    {
        CloseStart ();
    }
}
