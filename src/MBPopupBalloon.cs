using UnityEngine;

/// <summary>
/// A speech balloon over a player's piece in the game. MBPopupManager keeps the queued balloons
/// and updates only the first one, so they show one after another: a balloon shows its object
/// for m_fShowTime seconds and then removes itself.
/// </summary>
public class MBPopupBalloon
{
    public MB_CHESSMAN m_eOrder = MB_CHESSMAN.NULL;
    public GameObject m_objBalloon;
    public float m_fShowTime = 2f;

    private float m_fElapsed = 0f;

    public MBPopupBalloon ( MB_CHESSMAN eOrder, GameObject objBalloon, float fShowTime )
    {
        m_eOrder = eOrder;
        m_objBalloon = objBalloon;
        m_fShowTime = fShowTime;
        if ( m_objBalloon != null )
            m_objBalloon.SetActive ( false );
    }

    public void Update ()
    {
        if ( m_objBalloon != null && !m_objBalloon.activeSelf )
            m_objBalloon.SetActive ( true );

        m_fElapsed += Time.deltaTime;
        if ( m_fElapsed >= m_fShowTime )
            Remove ();
    }

    /// <summary>
    /// Takes the balloon off the queue and away from the screen.
    /// </summary>
    public void Remove ()
    {
        MBPopupManager.Instance ().m_listPopupBalloon.Remove ( this );
        if ( m_objBalloon != null )
        {
            Object.Destroy ( m_objBalloon );
            m_objBalloon = null;
        }
    }
}
