using UnityEngine;

/// <summary>
/// The couple-event guide banner of the channel screen: opens on its own once (IsPossible).
/// </summary>
public class FMCoupleGuide : SpeedModeGuide
{
    public new static string StateName = MBResConst.UI_POPUP_PATH + "Popup_CoupleGuide";
    const string SHOWN_KEY = "CoupleGuideShown";

    public static bool IsPossible()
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
