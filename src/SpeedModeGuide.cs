using UnityEngine;

/// <summary>
/// The speed-mode guide banner: opens on its own once (IsPossibleOpen), or when the player asks.
/// </summary>
public class SpeedModeGuide : MBPopupLayer
{
    public static string StateName = MBResConst.UI_POPUP_PATH + "Popup_SpeedModeGuide";
    const string SHOWN_KEY = "SpeedModeGuideShown";

    public bool m_isAuto;

    /// <summary>Whether the guide still opens on its own (it has not been shown yet).</summary>
    public static bool IsPossibleOpen()
    {
        return PlayerPrefs.GetInt(SHOWN_KEY, 0) == 0;
    }

    protected override void Start()
    {
        base.Start();
        PlayerPrefs.SetInt(SHOWN_KEY, 1);
        PlayerPrefs.Save();
    }

    public void OnClickClose()
    {
        CloseStart();
    }
}
