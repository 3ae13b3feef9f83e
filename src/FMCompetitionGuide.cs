using UnityEngine;

/// <summary>
/// The competition-mode guide banner: opens on its own once (IsPossibleOpen), or when the player asks.
/// </summary>
public class FMCompetitionGuide : SpeedModeGuide
{
    public new static string StateName = MBResConst.UI_POPUP_PATH + "Popup_CompetitionGuide";
    const string SHOWN_KEY = "CompetitionGuideShown";

    public new static bool IsPossibleOpen()
    {
        return PlayerPrefs.GetInt(SHOWN_KEY, 0) == 0;
    }

    protected override void Start()
    {
        base.Start();
        PlayerPrefs.SetInt(SHOWN_KEY, 1);
        PlayerPrefs.Save();
    }
}
