/*
 * Shows a badge popup by placing a copy of a given icon under an icon root.
 */
using UnityEngine;

/// <summary>
/// Badge event: shows the badge icon given (a copy of it).
/// </summary>
public class FMBadgePopup : MBPopupLayer
{
    public static string StateName = MBResConst.UI_POPUP_PATH + "Popup_Badge";

    public Transform m_trIconRoot;

    [System.NonSerialized] public GameObject m_objIcon;

    /// <summary>
    /// A null icon does nothing. Each call makes a new copy, and any earlier copy is left in place.
    /// </summary>
    public void SetIcon ( GameObject icon )
    {
        if ( icon == null )
            return;
        m_objIcon = (GameObject)Instantiate ( icon );
        // Falls back to the popup itself when no icon root is set. Position and scale are then
        // reset so the copy sits at the root.
        m_objIcon.transform.parent = m_trIconRoot != null ? m_trIconRoot : transform;
        m_objIcon.transform.localPosition = Vector3.zero;
        m_objIcon.transform.localScale = Vector3.one;
        m_objIcon.SetActive ( true );
    }

    public void OnClickClose ()
    {
        CloseStart ();
    }
}
