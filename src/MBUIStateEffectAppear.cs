using UnityEngine;

/// <summary>
/// Appear effect of a UI state (a dialog, a scene root or the common UI). MBUIStateManager and
/// MBSceneManager call UpdateAppear whenever the dialog stack or the scene stack changes; the
/// effect then finds whether its state is the one in front and shows or covers it.
/// </summary>
public class MBUIStateEffectAppear : MonoBehaviour
{
    // Optional object shown over the state while something covers it.
    public GameObject m_objCover;

    private bool m_bAppear = true;

    public void UpdateAppear ()
    {
        m_bAppear = IsInFront ();
        if ( m_objCover != null )
            m_objCover.SetActive ( !m_bAppear );
    }

    private bool IsInFront ()
    {
        MBUIStateManager stateManager = MBUIStateManager.Instance;
        // GetComponents does not add a component to a placeholder object, unlike GetComponent.
        MBUIState[] states = gameObject.GetComponents<MBUIState> ();
        MBUIState state = states.Length > 0 ? states[0] : null;

        // A dialog is in front while it is the top of the dialog stack.
        if ( state != null && stateManager.ContainsState ( state ) )
            return stateManager.m_sSceneState.Peek () == state;

        // A scene (or the common UI) is in front while no dialog is open over it and, for a scene,
        // while it is the scene on top.
        if ( stateManager.m_sSceneState.Count > 0 )
            return false;

        MBSceneUIState scene = state as MBSceneUIState;
        if ( scene != null )
            return MBSceneManager.Instance ().GetCurrentSceneState () == scene;

        return true;
    }
}
