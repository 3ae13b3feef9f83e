using System.Reflection;
using UnityEngine;

/// <summary>
/// Helpers for NGUI widgets and buttons: label text and colours, sprite names, widget depths and
/// button click callbacks.
/// </summary>
public static class MBNGUIUtil
{
    public static void SetLabelText ( UILabel label, string text )
    {
        if ( label != null )
            label.text = text;
    }

    public static void SetLabelText ( GameObject obj, string text )
    {
        if ( obj == null )
            return;

        UILabel label = obj.GetComponent<UILabel> ();
        if ( label != null )
            label.text = text;
    }

    public static void SetTextColor ( GameObject obj, Color color )
    {
        if ( obj == null )
            return;

        UILabel label = obj.GetComponent<UILabel> ();
        if ( label != null )
            label.color = color;
    }

    public static void SetOutlineColor ( GameObject obj, Color color )
    {
        if ( obj == null )
            return;

        UILabel label = obj.GetComponent<UILabel> ();
        if ( label != null )
            label.effectColor = color;
    }

    public static void SetOutlineColor ( GameObject obj, Color32 color )
    {
        SetOutlineColor ( obj, new Color ( color.r / 255f, color.g / 255f, color.b / 255f, color.a / 255f ) );
    }

    public static void SetTextAndOutLineColor ( GameObject obj, Color textColor, Color outlineColor )
    {
        SetTextColor ( obj, textColor );
        SetOutlineColor ( obj, outlineColor );
    }

    /// <summary>
    /// Outline colour of every label in the object and under it.
    /// </summary>
    public static void SetMultiOutlineColor ( GameObject obj, Color color )
    {
        if ( obj == null )
            return;

        UILabel[] labels = obj.GetComponentsInChildren<UILabel> ( true );
        for ( int i = 0; i < labels.Length; i++ )
            labels[i].effectColor = color;
    }

    /// <summary>
    /// Colour of every widget in the object and under it.
    /// </summary>
    public static void SetColorRecursive ( Transform trans, Color color )
    {
        if ( trans == null )
            return;

        UIWidget[] widgets = trans.gameObject.GetComponentsInChildren<UIWidget> ( true );
        for ( int i = 0; i < widgets.Length; i++ )
            widgets[i].color = color;
    }

    public static void SetSpriteName ( GameObject obj, string spriteName )
    {
        if ( obj == null )
            return;

        UISprite sprite = obj.GetComponent<UISprite> ();
        if ( sprite != null )
            sprite.spriteName = spriteName;
    }

    /// <summary>
    /// Moves the depth of every widget in the object and under it by offset.
    /// </summary>
    public static void SetWidgetDepthOffset ( Transform trans, int offset )
    {
        if ( trans == null )
            return;

        UIWidget[] widgets = trans.gameObject.GetComponentsInChildren<UIWidget> ( true );
        for ( int i = 0; i < widgets.Length; i++ )
            widgets[i].depth += offset;
    }

    /// <summary>
    /// The button's click runs only the given callback.
    /// </summary>
    public static void SetButtonCallback ( UIButton button, EventDelegate.Callback callback )
    {
        if ( button == null )
            return;

        EventDelegate.Set ( button.onClick, callback );
    }

    /// <summary>
    /// The click of the object's button runs target's method methodName with param.
    /// </summary>
    public static void SetButtonCallback ( GameObject obj, MonoBehaviour target, string methodName, GameObject param )
    {
        if ( obj == null || target == null || string.IsNullOrEmpty ( methodName ) )
            return;

        MethodInfo method = target.GetType ().GetMethod ( methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic );
        if ( method == null )
        {
            Debug.LogError ( "SetButtonCallback: no method " + methodName );
            return;
        }

        SetButtonCallback ( obj.GetComponent<UIButton> (), () =>
        {
            if ( target != null )
                method.Invoke ( target, method.GetParameters ().Length == 0 ? null : new object[] { param } );
        } );
    }

    /// <summary>
    /// Like SetButtonCallback, for a button that may be missing.
    /// </summary>
    public static void SetButtonCallbackSafe ( UIButton button, EventDelegate.Callback callback )
    {
        if ( button == null || button.onClick == null )
            return;

        SetButtonCallback ( button, callback );
    }

    /// <summary>
    /// The button's click also runs the given callback.
    /// </summary>
    public static void AddButtonCallback ( UIButton button, EventDelegate.Callback callback )
    {
        if ( button == null )
            return;

        EventDelegate.Add ( button.onClick, callback );
    }

    public static void RemoveButtonCallback ( UIButton button )
    {
        if ( button == null )
            return;

        button.onClick.Clear ();
    }
}
