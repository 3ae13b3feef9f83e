using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Helpers for one NGUI widget: colour, alpha, size, depth, and pausing the tweens under an
/// object.
/// </summary>
public static class MBWidgetUtil
{
    // Tweens stopped by PauseAnimation, per object, so ResumeAnimation restarts only those.
    private static Dictionary<GameObject, List<UITweener>> s_pausedTweens = new Dictionary<GameObject, List<UITweener>> ();

    private static UIWidget GetWidget ( GameObject obj )
    {
        return obj != null ? obj.GetComponent<UIWidget> () : null;
    }

    public static void SetColor ( GameObject obj, Color color )
    {
        UIWidget widget = GetWidget ( obj );
        if ( widget != null )
            widget.color = color;
    }

    public static Color GetColor ( GameObject obj )
    {
        UIWidget widget = GetWidget ( obj );
        return widget != null ? widget.color : Color.white;
    }

    public static void SetAlpha ( GameObject obj, float alpha )
    {
        UIWidget widget = GetWidget ( obj );
        if ( widget != null )
            widget.alpha = alpha;
    }

    public static void SetDepth ( GameObject obj, int depth )
    {
        UIWidget widget = GetWidget ( obj );
        if ( widget != null )
            widget.depth = depth;
    }

    public static void SetDimensionSize ( GameObject obj, int width, int height )
    {
        UIWidget widget = GetWidget ( obj );
        if ( widget != null )
        {
            widget.width = width;
            widget.height = height;
        }
    }

    public static Vector2 GetDimensionSize ( GameObject obj )
    {
        UIWidget widget = GetWidget ( obj );
        return widget != null ? new Vector2 ( widget.width, widget.height ) : Vector2.zero;
    }

    /// <summary>
    /// Gives the widget the natural size of its content (pixel perfect).
    /// </summary>
    public static void SetDimensionSizeSnap ( GameObject obj )
    {
        UIWidget widget = GetWidget ( obj );
        if ( widget != null )
            widget.MakePixelPerfect ();
    }

    /// <summary>
    /// Tells the widgets in the object and under it that they were moved to another parent.
    /// </summary>
    public static void ParentHasChanged ( GameObject obj )
    {
        if ( obj == null )
            return;

        UIWidget[] widgets = obj.GetComponentsInChildren<UIWidget> ( true );
        for ( int i = 0; i < widgets.Length; i++ )
            widgets[i].MarkAsChanged ();
    }

    /// <summary>
    /// Stops the running tweens in the object and under it.
    /// </summary>
    public static void PauseAnimation ( GameObject obj )
    {
        if ( obj == null )
            return;

        List<UITweener> paused;
        if ( !s_pausedTweens.TryGetValue ( obj, out paused ) )
        {
            paused = new List<UITweener> ();
            s_pausedTweens[obj] = paused;
        }

        UITweener[] tweens = obj.GetComponentsInChildren<UITweener> ( true );
        for ( int i = 0; i < tweens.Length; i++ )
        {
            if ( tweens[i].enabled )
            {
                tweens[i].enabled = false;
                paused.Add ( tweens[i] );
            }
        }
    }

    /// <summary>
    /// Restarts the tweens that PauseAnimation stopped.
    /// </summary>
    public static void ResumeAnimation ( GameObject obj )
    {
        if ( obj == null )
            return;

        List<UITweener> paused;
        if ( !s_pausedTweens.TryGetValue ( obj, out paused ) )
            return;

        s_pausedTweens.Remove ( obj );
        for ( int i = 0; i < paused.Count; i++ )
        {
            if ( paused[i] != null )
                paused[i].enabled = true;
        }
    }
}
