/*
 * Writes one ranking row into its labels; any label left unset is skipped.
 */
using UnityEngine;

/// <summary>
/// One row of the competition ranking: rank, nickname, score and win/defeat counts.
/// </summary>
public class ElementCompetitionRanker : MonoBehaviour
{
    public UILabel m_lbRank;
    public UILabel m_lbNickname;
    public UILabel m_lbScore;
    public UILabel m_lbWin;
    public UILabel m_lbDefeat;

    /// <summary>
    /// Only the rank is converted here. The other values must arrive as finished strings.
    /// </summary>
    public void SetData ( long nRank, string strNickname, string strScore, string strWin, string strDefeat )
    {
        if ( m_lbRank != null )
            m_lbRank.text = nRank.ToString ();
        if ( m_lbNickname != null )
            m_lbNickname.text = strNickname;
        if ( m_lbScore != null )
            m_lbScore.text = strScore;
        if ( m_lbWin != null )
            m_lbWin.text = strWin;
        if ( m_lbDefeat != null )
            m_lbDefeat.text = strDefeat;
    }
}
