using UnityEngine;

/// <summary>
/// Short notice (title and description, request slots 0 and 1) that usually closes by itself after
/// m_fCloseTime seconds or when its background is tapped.
/// </summary>
public class MBBasicBtn6Popup : MBBasicBtn0Popup
{
    public new static string StateName = MBResConst.UI_POPUP_PATH + "Popup_Basic_Notice";
    // In-game notice.
    public static string StateName_01 = MBResConst.UI_POPUP_PATH + "Popup_Basic_Notice_Ingame";
    // "No skill selected" notice.
    public static string StateName_02 = MBResConst.UI_POPUP_PATH + "Popup_Basic_Notice_NoSkillSelect";
}
