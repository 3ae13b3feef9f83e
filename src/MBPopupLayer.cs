using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// A dialog layer. Pushed dialogs live on MBUIStateManager's stack; CloseStart begins closing and
/// RemovePopup finishes it: a dialog on the stack is popped there (which sends its response to the
/// state below and destroys it), a layer that was never pushed (a panel kept in a scene, such as
/// the loading popup) is only hidden, so PopupStart can show it again.
/// </summary>
public class MBPopupLayer : UIPopupBase
{
    // Runs once the dialog has been removed (after onClose).
    [NonSerialized] public Action CloseCallback;
    // Runs when closing starts.
    [NonSerialized] public Action onCloseStart;
    // Runs once the dialog has been removed.
    [NonSerialized] public Action onClose;

    private bool m_bCloseStart = false;

    /// <summary>
    /// Number of dialogs on the stack; deep-linked dialogs are layered by it
    /// (DEFAULT_DEEP_LINK_PANEL_DEPTH + DeepLinkCnt * 100).
    /// </summary>
    public int DeepLinkCnt
    {
        get { return MBUIStateManager.Instance.m_sSceneState.Count; }
    }

    protected override void Start ()
    {
        base.Start ();
        PopupStart ();
    }

    protected override void Update ()
    {
        base.Update ();
    }

    /// <summary>
    /// Opens (or reopens) the layer: it becomes visible and can be closed again.
    /// </summary>
    public virtual void PopupStart ()
    {
        m_bCloseStart = false;
        if ( !gameObject.activeSelf )
            gameObject.SetActive ( true );
    }

    public bool IsCloseStart ()
    {
        return m_bCloseStart;
    }

    /// <summary>
    /// Starts closing. A second call while the layer is closing does nothing.
    /// </summary>
    public virtual void CloseStart ()
    {
        if ( m_bCloseStart )
            return;
        m_bCloseStart = true;

        if ( onCloseStart != null )
            onCloseStart ();

        RemovePopup ();
    }

    /// <summary>
    /// Starts closing, then runs onClosed (null: nothing more).
    /// </summary>
    public void CloseStart ( System.Action onClosed )
    {
        CloseStart ();
        if ( onClosed != null )
            onClosed ();
    }

    /// <summary>
    /// Finishes closing: pops the dialog from the stack (or hides a layer that was never pushed),
    /// then runs onClose and CloseCallback.
    /// </summary>
    protected virtual void RemovePopup ()
    {
        m_bCloseStart = true;

        if ( MBUIStateManager.Instance.ContainsState ( this ) )
            MBUIStateManager.Instance.PopState ( this );
        else
            gameObject.SetActive ( false );

        Action close = onClose;
        Action callback = CloseCallback;
        if ( close != null )
            close ();
        if ( callback != null )
            callback ();
    }

    /// <summary>
    /// Tap on the dialog's background. Nothing by default; dialogs that close on it override this.
    /// </summary>
    public virtual void OnBackground ()
    {
    }

    /// <summary>
    /// The back key closes the dialog.
    /// </summary>
    public override void OnClickedBackKey ()
    {
        CloseStart ();
    }

    /// <summary>
    /// The dialog on top of the stack, if it is a layer.
    /// </summary>
    public static MBPopupLayer GetTopPopup ()
    {
        if ( MBUIStateManager.Instance.m_sSceneState.Count == 0 )
            return null;

        return MBUIStateManager.Instance.m_sSceneState.Peek () as MBPopupLayer;
    }

    /// <summary>
    /// Starts closing every layer on the stack, top first.
    /// </summary>
    public static void CloseAllPopup ()
    {
        List<MBPopupLayer> layers = new List<MBPopupLayer> ();
        for ( int i = 0; i < MBUIStateManager.Instance.m_sSceneState.Count; i++ )
        {
            MBPopupLayer layer = MBUIStateManager.Instance.m_sSceneState.ElementAt ( i ) as MBPopupLayer;
            if ( layer != null )
                layers.Add ( layer );
        }

        for ( int i = 0; i < layers.Count; i++ )
        {
            if ( layers[i] != null )
                layers[i].CloseStart ();
        }
    }

    /// <summary>
    /// Coroutine that ends when the given dialog has closed (or at once for null).
    /// </summary>
    public static IEnumerator WaitForClose ( MBPopupLayer popup )
    {
        while ( IsStillOpen ( popup ) )
            yield return null;
    }

    /// <summary>
    /// Coroutine that ends when the given dialog has been closed, so a caller can show dialogs one
    /// after another.
    /// </summary>
    public static IEnumerator ClosePopup ( MBPopupLayer popup )
    {
        yield return WaitForClose ( popup );
    }

    private static bool IsStillOpen ( MBPopupLayer popup )
    {
        if ( popup == null )
            return false;

        if ( MBUIStateManager.Instance.ContainsState ( popup ) )
            return true;

        return popup.gameObject.activeInHierarchy && !popup.m_bCloseStart;
    }
}
