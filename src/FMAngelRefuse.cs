using UnityEngine;

/// <summary>
/// In the game: the player gave up the angel's help; shows the player, the round and the money multiplier.
/// </summary>
public class FMAngelRefuse : MonoBehaviour
{
    // MBPopupManager's in-game popup that carries it.
    public static string StateName = MBResConst.LOCAL_ASSET_BUNDLE_PATH + "Prefab/UIPopup/popup_Notice_Angel_giveup";

    public UILabel m_lbName;
    public UILabel m_lbRound;
    public UILabel m_lbMulty;

    [System.NonSerialized] public MBChessMan m_chessMan;

    public void SetPopupData ( MBChessMan chessMan, int nRound, float fMulty )
    {
        m_chessMan = chessMan;
        if ( m_lbName != null && chessMan != null )
            m_lbName.text = chessMan.str_Name;
        if ( m_lbRound != null )
            m_lbRound.text = nRound.ToString ();
        if ( m_lbMulty != null )
            m_lbMulty.text = string.Format ( "x{0}", fMulty );
    }
}
