using System;
using UnityEngine;

/// <summary>
/// Tooltip trigger on a UI element: while isTooltip is on, a click on the element shows the
/// tooltip (runs onTooltip with the element) and the next click takes it away.
/// </summary>
public class MBTooltip : MonoBehaviour
{
    [NonSerialized] public bool isTooltip = false;
    [NonSerialized] public Action<GameObject> onTooltip;

    private bool m_bShown = false;

    /// <summary>
    /// Forgets that the tooltip is shown, so the next click shows it.
    /// </summary>
    public void reset ()
    {
        m_bShown = false;
    }

    // NGUI sends OnClick to the clicked object.
    void OnClick ()
    {
        if ( !isTooltip )
            return;

        m_bShown = !m_bShown;
        if ( m_bShown && onTooltip != null )
            onTooltip ( gameObject );
    }
}
