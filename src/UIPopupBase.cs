using UnityEngine;

/// <summary>
/// Common base of the dialogs: every MBPopupLayer is a UIPopupBase, so a dialog of any kind can be
/// held in a UIPopupBase variable.
/// </summary>
public class UIPopupBase : MBUIState
{
}
