using System;
using UnityEngine;

/// <summary>
/// An achievement (clan mission) reached; the callback runs when the dialog closes.
/// </summary>
public class Popup_Achievement : MBPopupLayer
{
    public static string StateName = MBResConst.UI_POPUP_PATH + "Popup_Achievement";

    [NonSerialized] public MBMissionData m_missionData;

    public void SetData ( MBMissionData missionData, Action callback )
    {
        m_missionData = missionData;
        CloseCallback = callback;
    }

    public void OnClickClose ()
    {
        CloseStart ();
    }
}
