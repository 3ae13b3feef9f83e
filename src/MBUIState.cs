using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of every UI state: the scenes (MBSceneUIState) and the dialogs kept on
/// MBUIStateManager's stack (MBPopupLayer). A state is opened with a request message and, when it
/// closes, its response message is handed to the state below it through OnStateResponse.
/// </summary>
public class MBUIState : MonoBehaviour
{
    // Set by MBUIStateManager.PushState (or by the scene manager for a scene).
    [NonSerialized] public MBUIStateMessage m_msgRequest = null;
    // Filled by the state while it is open; the receiver reads it in OnStateResponse.
    [NonSerialized] public MBUIStateMessage m_msgResponse = new MBUIStateMessage ( null );

    protected virtual void Start ()
    {
    }

    protected virtual void Update ()
    {
    }

    protected virtual void OnDestroy ()
    {
    }

    /// <summary>
    /// Back key on this state. A state on the dialog stack is closed; other states ignore it.
    /// </summary>
    public virtual void OnClickedBackKey ()
    {
        if ( MBUIStateManager.Instance.ContainsState ( this ) )
            MBUIStateManager.Instance.PopState ( this );
    }

    public virtual void OnStateRequest ( MBUIStateMessage requestMsg )
    {
        m_msgRequest = requestMsg;
    }

    /// <summary>
    /// Called with the response of the state that closed above this one.
    /// </summary>
    public virtual void OnStateResponse ( MBUIStateMessage responseMsg )
    {
    }

    /// <summary>
    /// Called while this state is on the stack and another state is pushed over it.
    /// </summary>
    public virtual void OnPrePushState ( MBUIState nextState )
    {
    }

    /// <summary>
    /// Called when this state is on top again after the given state was popped.
    /// </summary>
    public virtual void OnPostPopState ( MBUIState poppedState )
    {
    }

    /// <summary>
    /// Moves the state's root panel to the given depth and every panel under it by the same amount,
    /// so nested panels (scroll views) keep drawing above their root. A sorting order of 0 or more
    /// is given to all of them; -1 leaves the sorting order as it is.
    /// </summary>
    public virtual void UpdatePanelDepth ( int depth, int sortingOrder )
    {
        UIPanel rootPanel = GetComponent<UIPanel> ();
        if ( rootPanel == null )
            return;

        int offset = depth - rootPanel.depth;
        UIPanel[] panels = gameObject.GetComponentsInChildren<UIPanel> ( true );
        for ( int i = 0; i < panels.Length; i++ )
        {
            if ( panels[i] == rootPanel )
                continue;
            panels[i].depth += offset;
            if ( sortingOrder >= 0 )
                panels[i].sortingOrder = sortingOrder;
        }

        rootPanel.depth = depth;
        if ( sortingOrder >= 0 )
            rootPanel.sortingOrder = sortingOrder;
    }
}
