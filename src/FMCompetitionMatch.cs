using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Competition matching overlay: the network state (connecting, matching), the time waited and
/// the estimated time the server sent. The competition scene closes it when matching ends.
/// </summary>
public class FMCompetitionMatch : MBBasicBtn0Popup
{
    public enum FM_NetWorkState
    {
        None,
        Connect,
        Matching,
    }

    public new static string StateName = MBResConst.UI_POPUP_PATH + "Popup_CompetitionMatch";

    public UILabel m_lbState;
    public UILabel m_lbWaitTime;
    public UILabel m_lbEstimatedTime;

    [NonSerialized] public FM_NetWorkState m_eState = FM_NetWorkState.None;
    [NonSerialized] public int m_nEstimatedTime = 0;
    [NonSerialized] public float m_fWaitTime = 0f;
    private Coroutine m_coWait;

    public void Init ()
    {
        m_fWaitTime = 0f;
        m_nEstimatedTime = 0;
        StopCorutin ();
        m_coWait = StartCoroutine ( co_Wait () );
    }

    public void SetState ( FM_NetWorkState state )
    {
        m_eState = state;
        if ( m_lbState != null )
            m_lbState.text = state.ToString ();
    }

    public void SetEstimatedTime ( int nSec )
    {
        m_nEstimatedTime = nSec;
        m_eState = FM_NetWorkState.Matching;
        if ( m_lbEstimatedTime != null )
            m_lbEstimatedTime.text = nSec.ToString ();
    }

    public void StopCorutin ()
    {
        if ( m_coWait != null )
            StopCoroutine ( m_coWait );
        m_coWait = null;
    }

    private IEnumerator co_Wait ()
    {
        while ( true )
        {
            m_fWaitTime += Time.deltaTime;
            if ( m_lbWaitTime != null )
                m_lbWaitTime.text = ( (int)m_fWaitTime ).ToString ();
            yield return null;
        }
    }

    // The overlay is not closed by the back key; the competition scene cancels the matching.
    public override void OnClickedBackKey ()
    {
    }
}
