using UnityEngine;

/// <summary>
/// In the game: the angel offers to pay the player's debt; shows the price, the round, the
/// multiplier and the reason.
/// </summary>
public class FMAngelPopup : MonoBehaviour
{
    // MBPopupManager's in-game popup that carries it.
    public static string StateName = MBResConst.LOCAL_ASSET_BUNDLE_PATH + "Prefab/UIPopup/Popup_Angel";

    public UILabel m_lbPrice;
    public UILabel m_lbRound;
    public UILabel m_lbMulty;

    [System.NonSerialized] public double m_dPrice;
    [System.NonSerialized] public int m_nReason;

    public void SetPopupData ( double dPrice, int nRound, float fMulty, int nReason )
    {
        m_dPrice = dPrice;
        m_nReason = nReason;
        if ( m_lbPrice != null )
            m_lbPrice.text = MBUtil.GetMoneyStringTwoLayer ( dPrice );
        if ( m_lbRound != null )
            m_lbRound.text = nRound.ToString ();
        if ( m_lbMulty != null )
            m_lbMulty.text = string.Format ( "x{0}", fMulty );
    }
}
