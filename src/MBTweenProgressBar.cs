using UnityEngine;

/// <summary>
/// Tweens the value of the progress bar on the same object from 'from' to 'to'.
/// </summary>
public class MBTweenProgressBar : UITweener
{
    public float from = 0f;
    public float to = 1f;

    private UIProgressBar m_progressBar;

    private UIProgressBar cachedProgressBar
    {
        get
        {
            if ( m_progressBar == null )
                m_progressBar = GetComponent<UIProgressBar> ();
            return m_progressBar;
        }
    }

    /// <summary>
    /// The progress bar's current value.
    /// </summary>
    public float value
    {
        get { return cachedProgressBar != null ? cachedProgressBar.value : 0f; }
        set
        {
            if ( cachedProgressBar != null )
                cachedProgressBar.value = value;
        }
    }

    protected override void OnUpdate ( float factor, bool isFinished )
    {
        value = Mathf.Lerp ( from, to, factor );
    }

    /// <summary>
    /// Starts tweening the object's progress bar from its current value to the given value.
    /// </summary>
    public static MBTweenProgressBar Begin ( GameObject go, float duration, float value )
    {
        MBTweenProgressBar comp = UITweener.Begin<MBTweenProgressBar> ( go, duration );
        comp.from = comp.value;
        comp.to = value;

        if ( duration <= 0f )
        {
            comp.value = value;
            comp.enabled = false;
        }
        return comp;
    }
}
