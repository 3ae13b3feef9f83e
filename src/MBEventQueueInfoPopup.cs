using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The game-result event queue: after a game, the rewards and news collected (level-up, channel
/// change, cards) are shown one after another; when all are closed, the given action runs (the
/// bonus reward request).
/// </summary>
public class MBEventQueueInfoPopup : MBPopupLayer
{
    public static string StateName = MBResConst.UI_POPUP_PATH + "Popup_EventQueueInfo";

    // The queue dialog showing now (null: none).
    public static MBEventQueueInfoPopup currentPopup = null;

    /// <summary>
    /// Shows the queue dialog, waits until it is closed, then runs onFinished.
    /// </summary>
    public static IEnumerator PlayGameResultEventQueue ( MBMainFrame runner, Action onFinished, bool bSkip )
    {
        if ( !bSkip )
        {
            currentPopup = MBUIStateManager.Instance.PushEventQueueInfoPopup ();
            if ( currentPopup != null )
                yield return runner.StartCoroutine ( MBPopupLayer.WaitForClose ( currentPopup ) );
        }
        currentPopup = null;
        if ( onFinished != null )
            onFinished ();
    }

    protected override void OnDestroy ()
    {
        base.OnDestroy ();
        if ( currentPopup == this )
            currentPopup = null;
    }

    public void OnClickClose ()
    {
        CloseStart ();
    }
}
