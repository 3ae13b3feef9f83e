using UnityEngine;

/// <summary>
/// Sprite whose slice borders can be set from code (the progress bar shrinks them on a short fill)
/// instead of coming from the atlas.
/// </summary>
public class MBSprite : UISprite
{
    private bool m_bOwnBorder = false;
    private Vector4 m_vBorder = Vector4.zero;

    public override Vector4 border
    {
        get { return m_bOwnBorder ? m_vBorder : base.border; }
        set { base.border = value; }
    }

    /// <summary>
    /// Sets the borders, in NGUI's border order (left, bottom, right, top).
    /// </summary>
    public void SetBorder ( int left, int bottom, int right, int top )
    {
        m_vBorder = new Vector4 ( left, bottom, right, top );
        m_bOwnBorder = true;
        MarkAsChanged ();
    }
}
