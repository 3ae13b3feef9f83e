using UnityEngine;

/// <summary>
/// In the game: a golden-key free pass; shows the player who holds it.
/// </summary>
public class FMFreePassPopup : MonoBehaviour
{
    // MBPopupManager's in-game popup that carries it.
    public static string StateName = MBResConst.LOCAL_ASSET_BUNDLE_PATH + "Prefab/InGame/Popup_GoldKeyTransferSelect_new";

    public UILabel m_lbName;

    [System.NonSerialized] public MBChessMan m_chessMan;

    public void SetData ( MBChessMan chessMan )
    {
        m_chessMan = chessMan;
        if ( m_lbName != null && chessMan != null )
            m_lbName.text = chessMan.str_Name;
    }
}
