using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The lobby's common UI, shared by the out-game scenes: top bar, bottom menu, left menu, the
/// event icons on the right, the friends-mission button and the store button. LoadUI creates it
/// (once) before the main menu starts, UnloadUI puts it away for the game scene, and
/// MBSceneManager tells it which scene is shown (OnCommonUI). It also remembers the common
/// dialog opened from it (m_curPopUp: mission, mail, fortune cookie, option ...).
/// </summary>
public class MBCommonUIManager : MonoBehaviour
{
    private static string PREFAB_PATH = MBResConst.UI_COMMON_PATH + "CommonUI";

    private static MBCommonUIManager s_instance = null;

    // The common dialog currently opened from the lobby's menus.
    public static MBPopupLayer m_curPopUp = null;

    public MBTopInfomation m_topInfomation;
    public MBBottomMenu m_bottomMenu;
    public LeftMenu m_leftMenu;
    public FMFriendsMission_MainMenu m_friendsMissionBtn_MainMenu;
    // Parent of the event icons on the right; the main menu adds the icons and lists them here.
    public GameObject m_objEventParent_new;
    public GameObject m_objShopBtnNew;
    // Event background character, kept only on the main menu.
    public GameObject m_objEventBgCharacter;
    // Shown over the common UI while it must take no touch.
    public GameObject m_objTouchBlock;
    public Camera m_menuCamera;
    // The lobby's character and dice display (registers itself as MBGlobal.m_objCharacterUi).
    public MBMainCharacterUi m_mainCharacterUi;

    [NonSerialized] public Dictionary<eRightIcon, GameObject> m_objEventIcon = new Dictionary<eRightIcon, GameObject> ();

    public static MBCommonUIManager Instance
    {
        get { return s_instance; }
    }

    public static MBCommonUIManager GetInstance ()
    {
        return s_instance;
    }

    void Awake ()
    {
        s_instance = this;
        if ( m_objTouchBlock != null )
            m_objTouchBlock.SetActive ( false );
        // The prefab leaves the top bar's profile view unset: it is loaded, inactive, on first use.
        if ( m_topInfomation != null && m_topInfomation.m_userInfo != null )
        {
            Destroy ( m_topInfomation.m_userInfo.gameObject );
            m_topInfomation.m_userInfo = null;
        }
    }

    void OnDestroy ()
    {
        if ( s_instance == this )
            s_instance = null;
    }

    /// <summary>
    /// Coroutine that creates the common UI (or shows it again after UnloadUI), waits one frame so
    /// its parts have started, then runs onComplete.
    /// </summary>
    public static IEnumerator LoadUI ( Action onComplete )
    {
        if ( s_instance == null )
        {
            GameObject obj = MBUtil.LoadPrefabOrigTransform ( PREFAB_PATH );
            if ( obj == null )
                obj = new GameObject ();
            obj.name = "CommonUI";
            UnityEngine.Object.DontDestroyOnLoad ( obj );

            MBCommonUIManager manager = obj.GetComponent<MBCommonUIManager> ();
            if ( manager == null )
                manager = obj.AddComponent<MBCommonUIManager> ();
            s_instance = manager;

            yield return null;
        }
        else if ( !s_instance.gameObject.activeSelf )
        {
            s_instance.gameObject.SetActive ( true );
            yield return null;
        }

        if ( onComplete != null )
            onComplete ();
    }

    /// <summary>
    /// Puts the common UI away (the game scene has its own UI); LoadUI shows it again.
    /// </summary>
    public static void UnloadUI ()
    {
        if ( s_instance == null )
            return;

        if ( m_curPopUp != null && m_curPopUp.isActiveAndEnabled )
            m_curPopUp.CloseStart ();
        m_curPopUp = null;

        s_instance.gameObject.SetActive ( false );
    }

    public void DestroyCommonUI ()
    {
        m_curPopUp = null;
        m_objEventIcon.Clear ();
        if ( s_instance == this )
            s_instance = null;
        Destroy ( gameObject );
    }

    /// <summary>
    /// Shows the parts of the common UI that the given scene uses: the lobby parts (left menu,
    /// event icons, friends-mission button, bottom menu) belong to the main menu.
    /// </summary>
    public void OnCommonUI ( MB_SCENE eScene )
    {
        bool isLobby = eScene == MB_SCENE._010_MAIN_MENU;

        SetActiveObject ( m_leftMenu, isLobby );
        SetActiveObject ( m_bottomMenu, isLobby );
        SetActiveObject ( m_friendsMissionBtn_MainMenu, isLobby );
        if ( m_objEventParent_new != null )
            m_objEventParent_new.SetActive ( isLobby );

        TouchEnableToMainUI ( true );
    }

    private static void SetActiveObject ( Component component, bool active )
    {
        if ( component != null )
            component.gameObject.SetActive ( active );
    }

    public void SetActiveUI ( MB_COMMONUI eUI, bool bActive )
    {
        MBTopInfomation topInfo = MBTopInfomation.Instance != null ? MBTopInfomation.Instance : m_topInfomation;
        if ( topInfo == null )
            return;

        switch ( eUI )
        {
            case MB_COMMONUI.TOPINFO:
                topInfo.gameObject.SetActive ( bActive );
                break;
            case MB_COMMONUI.TOPBACK2:
                topInfo.SetBackButton ( bActive );
                break;
            case MB_COMMONUI.OPTION:
                GameObject option = topInfo.GetOptionButton ();
                if ( option != null )
                    option.SetActive ( bActive );
                break;
        }
    }

    /// <summary>
    /// While false, the common UI takes no touch.
    /// </summary>
    public void TouchEnableToMainUI ( bool bEnable )
    {
        if ( m_objTouchBlock != null )
            m_objTouchBlock.SetActive ( !bEnable );
    }

    public void OnOffMenuCamera ( bool bOn )
    {
        if ( m_menuCamera != null )
            m_menuCamera.gameObject.SetActive ( bOn );
    }

    /// <summary>
    /// Called when a scene change starts: the event background character stays only when the
    /// next scene is the main menu.
    /// </summary>
    public void ChangeEventBgCharacter ( MB_SCENE eSceneTo )
    {
        if ( m_objEventBgCharacter != null )
            m_objEventBgCharacter.SetActive ( eSceneTo == MB_SCENE._010_MAIN_MENU );
    }

    /// <summary>
    /// Store button: opens the store, refreshing the user's balances first when no store is open.
    /// </summary>
    public void OnClickStore ()
    {
        StartCoroutine ( OpenStore () );
    }

    private IEnumerator OpenStore ()
    {
        if ( MBShopPopup.IsOpenShop == false )
        {
            yield return StartCoroutine ( MBNetworkHTTP.Instance ().RequestFuncUserInfo ( null ) );
        }

        Scene400Store1.GoPackageShop ( false, false, false );
    }
}
