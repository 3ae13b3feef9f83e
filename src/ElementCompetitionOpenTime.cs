using UnityEngine;

/// <summary>
/// One row of the competition opening hours; the row of the current opening is highlighted.
/// </summary>
public class ElementCompetitionOpenTime : MonoBehaviour
{
    public UILabel m_lbTime;
    public GameObject m_objNow;

    public void SetData ( int nOpenIdx, int idx, string strStartTime, string strEndTime )
    {
        if ( m_lbTime != null )
            m_lbTime.text = string.Format ( "{0} ~ {1}", strStartTime, strEndTime );
        if ( m_objNow != null )
            m_objNow.SetActive ( nOpenIdx == idx );
    }
}
