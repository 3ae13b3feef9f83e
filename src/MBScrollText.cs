using UnityEngine;

/// <summary>
/// A label inside a scroll panel: SetText shows a text and scrolls back to its start.
/// </summary>
public class MBScrollText : MonoBehaviour
{
    public UIPanel m_PanelScrollView;
    public UILabel m_label;

    public void SetText ( string text )
    {
        if ( m_label != null )
            m_label.text = text;

        if ( m_PanelScrollView != null )
        {
            UIScrollView scrollView = m_PanelScrollView.GetComponent<UIScrollView> ();
            if ( scrollView != null )
                scrollView.ResetPosition ();
        }
    }
}
