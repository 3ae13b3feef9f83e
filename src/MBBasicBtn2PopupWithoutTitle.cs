using UnityEngine;

/// <summary>
/// Yes/no dialog that shows only a description.
/// </summary>
public class MBBasicBtn2PopupWithoutTitle : MBBasicBtn2Popup
{
    public new static string StateName = MBResConst.UI_POPUP_PATH + "Popup_Basic_2Btn_NoTitle";
}
