/*
 * Fills a roulette with one element per card of a card mix and spins it to the resulting card.
 * StartRoulette finds the roulette child if the field is unset, resets it, then adds the first
 * material, the other materials and the result, in that order. Only the result's element is added
 * with the flag set to true, and the spin starts with the result's grade. MakeElement builds each
 * element under the roulette.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Building card roulette (card mix): the material cards are laid on the roulette, which stops on
/// the resulting card.
/// </summary>
public class MBRouletteCardPopup : MBPopupLayer
{
    public static string StateName = MBResConst.UI_POPUP_PATH + "Popup_RouletteCard";

    public MBRoulette roulette;
    public GameObject m_objElementModel;
    public UILabel m_lbBonus;

    public void StartRoulette ( MBInfoCard dest, MBInfoCard material1, List<MBInfoCard> materials, int bonusPoint, bool nationOnly )
    {
        if ( roulette == null )
            roulette = GetComponentInChildren<MBRoulette> ( true );
        if ( roulette == null )
            return;

        if ( m_lbBonus != null )
            m_lbBonus.text = bonusPoint.ToString ();
        roulette.InitRoulette ();
        if ( material1 != null )
            roulette.AddElement ( MakeElement ( material1 ), false );
        for ( int i = 0; materials != null && i < materials.Count; i++ )
            roulette.AddElement ( MakeElement ( materials[i] ), false );
        roulette.AddElement ( MakeElement ( dest ), true );
        // A null result still adds an element, left without a card, and spins to
        // MB_CARD_GRADE.NULL.
        roulette.StartRoulette ( dest != null ? dest.grade : MB_CARD_GRADE.NULL, true );
    }

    private GameObject MakeElement ( MBInfoCard card )
    {
        // Without an element model a bare GameObject is made; it has no MBCardFrame2, so no card
        // is drawn on it.
        GameObject obj = m_objElementModel != null ? (GameObject)Instantiate ( m_objElementModel ) : new GameObject ( "element" );
        obj.transform.parent = roulette.transform;
        obj.transform.localScale = Vector3.one;
        obj.SetActive ( true );
        MBCardFrame2 frame = obj.GetComponent<MBCardFrame2> ();
        if ( frame != null && card != null )
            frame.SetCard ( card );
        return obj;
    }
}
