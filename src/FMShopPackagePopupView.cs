/*
 * Shows only a package's name; the item is kept for callers.
 */
using UnityEngine;

/// <summary>
/// What a package holds (view only).
/// </summary>
public class FMShopPackagePopupView : MBPopupLayer
{
    public static string StateName = MBResConst.UI_POPUP_PATH + "Popup_ShopPackageView";

    public UILabel m_lbName;

    [System.NonSerialized] public MBShopItem m_item;

    /// <summary>
    /// A null item is stored, but the label keeps its old text.
    /// </summary>
    public void SetData ( MBShopItem item )
    {
        m_item = item;
        if ( m_lbName != null && item != null )
            m_lbName.text = item.sName;
    }

    public void OnClickClose ()
    {
        CloseStart ();
    }
}
