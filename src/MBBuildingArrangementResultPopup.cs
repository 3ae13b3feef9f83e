/*
 * Fills the arrangement result popup. UpdateInfo keeps the results, shows their count and fills
 * the card frames in order, hiding any frame without a matching result or building info. The close
 * button closes the popup.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Result of the automatic deck arrangement: for each deck slot that changed, the card placed
/// there (and the one it replaced).
/// </summary>
public class MBBuildingArrangementResultPopup : MBPopupLayer
{
    public static string StateName = MBResConst.UI_POPUP_PATH + "Popup_BuildingArrangementResult";

    public List<MBCardFrame2> m_listCardFrame = new List<MBCardFrame2> ();
    public UILabel m_lbCount;

    [System.NonSerialized] public MBUtilBuilding.ArrangeResult[] m_results;

    public void UpdateInfo ( MBUtilBuilding.ArrangeResult[] results )
    {
        // A null array is treated as empty, so the count shows 0 and every non-null frame is
        // hidden.
        m_results = results != null ? results : new MBUtilBuilding.ArrangeResult[0];
        if ( m_lbCount != null )
            m_lbCount.text = m_results.Length.ToString ();
        for ( int i = 0; i < m_listCardFrame.Count; i++ )
        {
            if ( m_listCardFrame[i] == null )
                continue;
            // Frame i shows result i: with 3 results and 5 frames, frames 3 and 4 are hidden.
            bool has = i < m_results.Length && m_results[i].buildingInfo != null;
            m_listCardFrame[i].gameObject.SetActive ( has );
            if ( has )
                m_listCardFrame[i].SetCard ( m_results[i].buildingInfo );
        }
    }

    public void OnClickClose ()
    {
        CloseStart ();
    }
}
