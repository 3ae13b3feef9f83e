using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Opening a pack of building cards (shop, mail, game reward): the cards the request carries
/// (slot 0: PACK_TYPE, slot 2: List&lt;MBInfoCard&gt;) are shown one per frame; a tapped card opens
/// its info (the sub popup). Done closes the dialog (and, after a game's result in the game scene, leaves the game; the tutorial's for the main menu).
/// </summary>
public class MBOpenPackPopup : MBPopupLayer
{
    public enum PACK_TYPE
    {
        NONE = 0,
        BUILDING,
        BUILDING_5,
        BUILDING_10,
        BUILDING_30,
        BUILDING_PREMIUM,
        BUILDING_PREMIUM_5,
        BUILDING_PREMIUM_10,
        BUILDING_PREMIUM_30,
        BUILDING_LEGEND,
        CHARACTER,
        CHARACTER_5,
        CHARACTER_10,
        CHARACTER_30,
        CHARACTER_PREMIUM,
        CHARACTER_PREMIUM_5,
        CHARACTER_PREMIUM_10,
        CHARACTER_PREMIUM_30,
        CHARACTER_LEGEND,
        BUILDING_NATION_GROUP_1,
        BUILDING_NATION_GROUP_2,
        BUILDING_NATION_GROUP_3,
        BUILDING_NATION_GROUP_4,
        CHARACTER_PACKAGE,
    }

    public static string StateName = MBResConst.UI_POPUP_PATH + "Popup_OpenPack";

    // Pack kind of the reward received in the game (set by the game's reward packet).
    public static PACK_TYPE receivePackType = PACK_TYPE.BUILDING;
    // Shop item the pack was bought with (for "buy again").
    public static MBShopItem shopItem = null;

    public UILabel m_lbTitle;
    // One frame per card shown.
    public List<MBCardFrame2> m_listCardFrame = new List<MBCardFrame2> ();
    public GameObject m_objDoneButton;

    [NonSerialized] public PACK_TYPE m_ePackType = PACK_TYPE.NONE;
    [NonSerialized] public List<MBInfoCard> m_listCard = new List<MBInfoCard> ();
    // Opened from the mail box (social tab).
    [NonSerialized] public bool m_isOpenOnMailBox = false;
    [NonSerialized] public bool m_isOpenInSocialMailBox = false;

    private MBPopupLayer m_subPopup;
    // Opened by the game's result in the game scene: Done leaves the game.
    private bool m_bInGameResult = false;

    protected override void Start ()
    {
        base.Start ();
        if ( m_msgRequest != null )
        {
            m_ePackType = m_msgRequest.GetData<PACK_TYPE> ( 0, receivePackType );
            List<MBInfoCard> cards = m_msgRequest.GetData<List<MBInfoCard>> ( 2, null );
            if ( cards != null )
                m_listCard = cards;
        }
        ShowCards ();
    }

    /// <summary>
    /// The game result opens the preloaded pack on the reward it received.
    /// </summary>
    public void InGameResultStart ()
    {
        m_bInGameResult = true;
        m_ePackType = receivePackType;
        PopupStart ();
        ShowCards ();
    }

    private void ShowCards ()
    {
        if ( m_lbTitle != null )
            m_lbTitle.text = MBUtil.GetOpenPackResName ( m_ePackType );
        for ( int i = 0; i < m_listCardFrame.Count; i++ )
        {
            MBCardFrame2 frame = m_listCardFrame[i];
            if ( frame == null )
                continue;
            bool has = i < m_listCard.Count && m_listCard[i] != null;
            frame.gameObject.SetActive ( has );
            if ( has )
                frame.SetCard ( m_listCard[i] );
        }
        if ( m_objDoneButton != null )
            m_objDoneButton.SetActive ( true );
    }

    /// <summary>
    /// Tap on a card: its info.
    /// </summary>
    public void OnClickedCard ( GameObject sender )
    {
        MBCardFrame2 frame = sender != null ? sender.GetComponent<MBCardFrame2> () : null;
        if ( frame == null || frame.m_infoCard == null )
            return;
        MBCardInfoPopupAdded popup = MBUIStateManager.Instance.PushCardInfoPopupAdded ( frame.m_infoCard, null, true );
        if ( popup != null )
            popup.SelectBtn ( MBCardInfoPopupAdded.TYPE_BUTTON.none );
        m_subPopup = popup;
    }

    public bool IsOpenSubPopup ()
    {
        return m_subPopup != null && !m_subPopup.IsCloseStart ();
    }

    public void CloseSubPopup ()
    {
        if ( IsOpenSubPopup () )
            m_subPopup.CloseStart ();
        m_subPopup = null;
    }

    public void OnClickedDone ()
    {
        CloseSubPopup ();
        if ( m_bInGameResult && MBTutorialManager.Instance ().IsIngameTutorial )
        {
            // The tutorial's game has no room to go back to: it ends (kept) at the main menu.
            MBGamePlayManager.Instance ().ChangeGameState ( MB_GAME_STATE.NULL, MB_GAME_ACTION.NONE );
            MBTutorialManager.Instance ().SetTutorialState ( TutorialType.END );
            MBSceneManager.Instance ().ChangeScene ( MB_SCENE._010_MAIN_MENU );
        }
        else if ( m_bInGameResult )
            MBGamePlayManager.ExitGameSceneUnload ( this );
        else if ( MBUIStateManager.Instance.ContainsState ( this ) )
            CloseStart ();
        else
        {
            gameObject.SetActive ( false );
            if ( CloseCallback != null )
                CloseCallback ();
        }
    }

    public override void OnClickedBackKey ()
    {
        if ( IsOpenSubPopup () )
        {
            CloseSubPopup ();
            return;
        }
        OnClickedDone ();
    }
}
