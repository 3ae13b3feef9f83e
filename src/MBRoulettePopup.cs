using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Gift box roulette: the possible rewards are laid on the roulette, the roulette spins and stops
/// on the reward the server gave. The roulette closes the dialog when it is tapped after the
/// stop (m_onFinish).
/// </summary>
public class MBRoulettePopup : MBPopupLayer
{
    public static string StateName = MBResConst.UI_POPUP_PATH + "Popup_Roulette";
    // Roulette of the higher gift boxes.
    public static string StateName_01 = MBResConst.UI_POPUP_PATH + "Popup_Roulette_01";

    // The roulette sits on the dialog's own object (it closes the dialog through GetComponent).
    [NonSerialized] public MBRoulette roulette;
    // Model of one roulette element.
    public GameObject m_objElementModel;

    // Fills one element with a reward.
    [NonSerialized] public Action<GameObject, MBRewardInfo> m_onElementSet;

    void Awake ()
    {
        roulette = GetComponent<MBRoulette> ();
        if ( roulette == null )
            roulette = gameObject.AddComponent<MBRoulette> ();
    }

    public void StartRoulette ( MBRewardInfo result, List<MBRewardInfo> randoms )
    {
        if ( roulette == null )
            roulette = GetComponentInChildren<MBRoulette> ( true );
        if ( roulette == null )
            return;

        roulette.InitRoulette ();
        if ( randoms != null )
        {
            for ( int i = 0; i < randoms.Count; i++ )
                roulette.AddElement ( MakeElement ( randoms[i] ), false );
        }
        roulette.AddElement ( MakeElement ( result ), true );
        roulette.StartRoulette ();
    }

    private GameObject MakeElement ( MBRewardInfo info )
    {
        GameObject obj = m_objElementModel != null ? (GameObject)Instantiate ( m_objElementModel ) : new GameObject ( "element" );
        obj.transform.parent = roulette.transform;
        obj.transform.localScale = Vector3.one;
        obj.SetActive ( true );
        if ( m_onElementSet != null )
            m_onElementSet ( obj, info );
        return obj;
    }
}
