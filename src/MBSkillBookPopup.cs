using UnityEngine;

/// <summary>
/// Skill book (list of building skills), shown until closed.
/// </summary>
public class MBSkillBookPopup : MBPopupLayer
{
    public static string StateName = MBResConst.UI_POPUP_PATH + "Popup_SkillBook";

    public void OnClickClose ()
    {
        CloseStart ();
    }
}
