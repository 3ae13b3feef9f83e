using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Root script of a scene. MBSceneManager finds it on the scene's root object (named after the
/// scene), keeps it on its scene stack, hands it the request of the change that opened it
/// (OnStateRequest) and the response of the dialog or scene that closed over it
/// (OnStateResponse), and asks it before the scene is left (CanFinishScene, ChangeSceneUiState).
/// </summary>
public class MBSceneUIState : MBUIState
{
    // Set by MBSceneManager.OnSceneStart.
    [NonSerialized] public MB_SCENE m_eScene = MB_SCENE.NULL;

    // Shown while a popup scene covers this one, so this scene takes no input.
    public GameObject m_touchBlock;

    // The scene's own cameras.
    public List<Camera> m_cameras = new List<Camera> ();

    protected override void Start ()
    {
        base.Start ();
    }

    protected override void Update ()
    {
        base.Update ();
    }

    protected override void OnDestroy ()
    {
        base.OnDestroy ();
    }

    /// <summary>
    /// Asked before the scene is left; false keeps the scene (the change can be replayed later
    /// with MBSceneManager.PushCachedScene).
    /// </summary>
    public virtual bool CanFinishScene ()
    {
        return true;
    }

    /// <summary>
    /// Asked when the scene has started; true means the scene does its own fade-in.
    /// </summary>
    public virtual bool IsSkipFadeInOnSceneEnable ()
    {
        return false;
    }

    /// <summary>
    /// Called when the scene is about to be left; returns how many seconds the change waits before
    /// the fade-out starts.
    /// </summary>
    public virtual float ChangeSceneUiState ( MB_SCENE currentScene, MB_SCENE nextScene, MB_SCENE_CHANGE_TYPE changeType )
    {
        return 0f;
    }

    /// <summary>
    /// The back key leaves the scene: back to the scene under it, or to the main menu when it is
    /// the only one.
    /// </summary>
    public override void OnClickedBackKey ()
    {
        MBSceneManager sceneManager = MBSceneManager.Instance ();
        if ( sceneManager.PopScene () )
            return;

        if ( sceneManager.GetCurrentScene () != MB_SCENE._010_MAIN_MENU )
            sceneManager.ChangeScene ( MB_SCENE._010_MAIN_MENU );
    }
}
