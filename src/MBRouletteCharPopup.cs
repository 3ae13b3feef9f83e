using UnityEngine;

/// <summary>
/// Character roulette (grade draw): the roulette spins over the grades from minGrade up and stops
/// on the character the server gave.
/// </summary>
public class MBRouletteCharPopup : MBPopupLayer
{
    public static string StateName = MBResConst.UI_POPUP_PATH + "Popup_RouletteChar";

    public MBRoulette roulette;
    public CharacterIcon m_iconResult;

    public void StartRoulette ( MBInfoCharacterData dest, MB_CARD_GRADE minGrade )
    {
        if ( roulette == null )
            roulette = GetComponentInChildren<MBRoulette> ( true );
        if ( m_iconResult != null && dest != null )
            m_iconResult.SetCharacterInScroll ( dest );
        if ( roulette == null )
            return;
        roulette.InitRoulette ();
        if ( m_iconResult != null )
            roulette.SetResultObject ( m_iconResult.gameObject );
        roulette.StartRoulette ( minGrade, false );
    }
}
