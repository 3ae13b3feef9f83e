using UnityEngine;

/// <summary>
/// A help screen (its prefab is named by the caller), shown until closed.
/// </summary>
public class MBHelpScreenPopup : MBPopupLayer
{
    public void OnClickClose()
    {
        CloseStart();
    }
}
