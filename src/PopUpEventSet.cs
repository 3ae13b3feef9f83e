using UnityEngine;

/// <summary>
/// A character/dice set event notice, loaded straight under a parent object (not on the dialog
/// stack); close removes it.
/// </summary>
public class PopUpEventSet : MBPopupLayer
{
    public void OnClickClose ()
    {
        if ( MBUIStateManager.Instance.ContainsState ( this ) )
            CloseStart ();
        else
            Destroy ( gameObject );
    }
}
