/*
 * Keeps one stack of open UI states (popups and overlay screens) above the current scene, and
 * provides helpers that load a popup prefab, configure it and push it. Every push onto the stack
 * ends in the three-argument PushState, which positions the state, gives its panel a depth, tells
 * the previous top through OnPrePushState, and blocks touches under the popup in most scenes.
 * PopState removes a state and tells the new top through OnPostPopState. It then hands the popped
 * state's response message to the new top, or to the current scene state when the stack is empty,
 * and destroys the object. UpdateState runs after each pop or clear to refresh appear effects and
 * to re-enable touches once nothing is left. The Push... helpers fill an MBUIStateMessage with
 * keyed values, push it, and then set fields on the returned component.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

class MBUIStateManager
{
    /// <summary>
    /// Lazily created singleton; the private constructor below makes Instance the only way to
    /// obtain it.
    /// </summary>
    static MBUIStateManager _instance = null;
    /// <summary>
    /// Stack of every open UI state; Peek is the active popup. Lookups walk it with LINQ ElementAt,
    /// so index 0 is whatever the stack's enumeration yields first. Public, so code outside this
    /// class can read or change it too.
    /// </summary>
    public MBStack<MBUIState> m_sSceneState = new MBStack<MBUIState>();

    private MBUIStateManager ( )
    {
    }

    /// <summary>
    /// Creates the manager on first access and returns the same object on every later access.
    /// </summary>
    public static MBUIStateManager Instance
    {
        get
        {
            if ( _instance == null )
                _instance = new MBUIStateManager ( );

            return _instance;
        }
    }

    // PUSH된 화면이 다 지워진다.
	public void ClearState ()
	{
        // Each popped state's GameObject is destroyed directly. Unlike PopState, no
        // OnStateResponse or OnPostPopState is sent, so the scene receives no response messages
        // from the cleared popups.
        while ( m_sSceneState.Count > 0 )
        {
            MBUIState temp = m_sSceneState.Pop ();
            if ( temp != null )
                GameObject.Destroy ( temp.gameObject );
        }
        
		// Clear runs after the loop has already emptied the stack. UpdateState then refreshes the
		// scene's appear effects and turns touches under popups back on.
		m_sSceneState.Clear ();
        UpdateState();
    }

    /// <summary>
    /// Refreshes visual "appear" effects after the stack changes. If a state is still on top, only
    /// that state's effect is updated. If the stack is empty, the current scene's UI and the common
    /// UI are updated instead, and touch input under popups is enabled again. That undoes the
    /// EnableTouchUnderPopup(false) done in PushState.
    /// </summary>
    private void UpdateState()
    {
        if (m_sSceneState == null)
            return;

        // The top state may have been destroyed elsewhere; the null check skips its effect in that
        // case.
        if (m_sSceneState.Count > 0)
        {
            MBUIState temp = m_sSceneState.Peek();
            if (temp != null)
            {
                MBUIStateEffectAppear appear = temp.GetComponent<MBUIStateEffectAppear>();
                if (appear != null)
                {
                    appear.UpdateAppear();
                }
            }
        }
        // An empty stack means the scene itself is visible again, so the scene UI and common UI
        // effects get the refresh instead of a popup.
        if (m_sSceneState.Count == 0)
        {
            MBSceneUIState sceneUI = MBSceneManager.Instance().GetCurrentSceneState();
            if ( sceneUI != null && sceneUI.GetComponent<MBUIStateEffectAppear>() != null )
            {
                sceneUI.GetComponent<MBUIStateEffectAppear>().UpdateAppear();
            }

            if ( MBCommonUIManager.Instance != null && MBCommonUIManager.Instance.GetComponent<MBUIStateEffectAppear>() != null )
            {
                MBCommonUIManager.Instance.GetComponent<MBUIStateEffectAppear>().UpdateAppear();
            }
        }

        // Touch is only re-enabled when no popup remains. While any popup is open, the blocking
        // set by PushState stays in place.
        if (m_sSceneState.Count == 0)
        {
            MBGlobal.Instance().m_MainFrame.EnableTouchUnderPopup(true);
        }
    }

    /// <summary>
    /// Brings an existing state to the top of the stack without reloading it. If it is already on
    /// top, nothing happens. Otherwise it is removed, the current top is told it is being covered,
    /// and the state is pushed again. After the push, Peek returns the moved state itself, so it
    /// receives OnPostPopState with itself as the argument.
    /// </summary>
    public void MoveTopState( MBUIState state )
    {
        if ( m_sSceneState.Peek () == state )
            return;

        // Remove runs before the push so the state is not on the stack twice.
        m_sSceneState.Remove ( state );

        if ( m_sSceneState.Count > 0 )
            m_sSceneState.Peek ().OnPrePushState ( state );

        Instance.m_sSceneState.Push ( state );

        if ( m_sSceneState.Count > 0 )
            m_sSceneState.Peek ().OnPostPopState ( state );

        // Reassigns depths in steps of 100 counted from the stack size. With 3 states, the
        // elements at enumeration index 0, 1 and 2 get depths 300, 200 and 100. UpdatePanelDepth
        // is only called when the current depth differs.
        for ( int i = 0; i < m_sSceneState.Count; i++ )
        {
            UIPanel panel = m_sSceneState.ElementAt ( i ).GetComponent<UIPanel> ();
            if ( panel != null )
            {
                int depth = 100 * (m_sSceneState.Count - i);
                if ( panel.depth != depth )
                {
                    m_sSceneState.ElementAt ( i ).UpdatePanelDepth ( depth, -1 );
                }
            }
        }

        // Every state on the stack, not just the top, gets its appear effect refreshed, because
        // the relative order of all of them changed.
        for ( int i = 0; i < m_sSceneState.Count; i++ )
        {
            MBUIStateEffectAppear effect = m_sSceneState.ElementAt ( i ).GetComponent<MBUIStateEffectAppear> ();
            if ( effect != null )
            {
                effect.UpdateAppear ();
            }
        }
    }
    
	/// <summary>
	/// Loads a prefab by resource path and pushes it with a fresh message. Returns null on an empty
	/// path, a missing prefab, or a prefab without an MBUIState component.
	/// </summary>
	public MBUIState PushState ( string stateName )
	{
        if (((stateName == null) || (stateName.Length < 1)))
            return null;

        GameObject requestObject = MBUtil.LoadPrefabOrigTransform(stateName);
        if (requestObject == null)
        {
            Debug.LogError("PushState: not found prefab.. " + stateName);
            return null;
        }

        MBUIState stateObject = requestObject.GetComponent<MBUIState> ();
        if ( stateObject == null )
        {
            Debug.LogError("PushState: not found MBUIState Component.");
            return null;
        }
        string[] separators = { "/" };
        // The GameObject is renamed to the last path segment, e.g. "A/B/C" becomes "C". The name
        // lookups below (IsDuplicatePopup, IsLoadedPopup, GetLoadedPopup, GetState) strip paths
        // the same way, so their comparisons match.
        string[] stateNames = stateName.Split(separators, StringSplitOptions.None);
        stateObject.gameObject.name = stateNames[stateNames.Length - 1];
        return PushState(stateObject, stateName, null);
    }
    
    /// <summary>
    /// Variant for callers that have already filled a message. popupType is stored in the message
    /// so IsLoadPopup can later find the state by type; the default is FM_COMMON_POPUPTYPE.Null.
    /// </summary>
    public MBUIState PushState(MBUIStateMessage requestData, FM_COMMON_POPUPTYPE popupType = FM_COMMON_POPUPTYPE.Null )
	{
        if (requestData == null)
        {
            Debug.LogError("PushState: requestData is NULL.");
            return null;
        }

        GameObject requestObject = MBUtil.LoadPrefabOrigTransform ( requestData.m_stateName );
        if (requestObject == null)
        {
            Debug.LogError("PushState: not found prefab. " + requestData.m_stateName);
            return null;
        }
        MBUIState stateObject = requestObject.GetComponent<MBUIState> ();
        if ( stateObject == null )
        {
            Debug.LogError("PushState: not found MBUIState Component.");
            return null;
        }
        // The type is written into the caller's message object before the push, so the same
        // message instance becomes the state's m_msgRequest.
        requestData.m_popupType = popupType;
        string[] separators = { "/" };
        string[] stateNames = requestData.m_stateName.Split(separators, StringSplitOptions.None);
        stateObject.gameObject.name = stateNames[stateNames.Length - 1];
        return PushState ( stateObject, requestData.m_stateName, requestData);
    }

    /// <summary>
    /// The single place where states enter the stack. The order of steps matters. The state is
    /// first placed and given a depth based on the current count. The old top is told via
    /// OnPrePushState before the push. After the push, the old top's appear effect and the
    /// scene/common UI effects are refreshed, and touch under the popup is disabled.
    /// </summary>
    public MBUIState PushState ( MBUIState stateObject, string stateName, MBUIStateMessage requestData = null )
	{
        // Callers that pass no message still get one, carrying only the state name, so
        // m_msgRequest is never null after this method.
        if ( requestData == null )
        {
            requestData = new MBUIStateMessage ( stateName, null );
        }

        MBSceneUIState state = MBSceneManager.Instance ().GetCurrentSceneState ();
        if ( state != null )
        {
            // The popup is moved to the scene state's local position so it lines up with the
            // current screen. Some helpers overwrite this position afterwards.
            stateObject.transform.localPosition = new Vector3 ( state.transform.localPosition.x, state.transform.localPosition.y, state.transform.localPosition.z );
        }
        stateObject.m_msgRequest = requestData;
		// The response keeps the state name, so whoever receives it in OnStateResponse when this
		// state is popped can tell which popup answered.
		stateObject.m_msgResponse.m_stateName = stateName;

        UIPanel panel = stateObject.GetComponent<UIPanel>();
        if ( panel != null )
        {
            // The depth grows by 200 per stacked state: with two states already open, the new one
            // gets 200 * 3 = 600. MoveTopState uses steps of 100, so depths assigned by the two
            // methods follow different scales.
            int depth = 200 * (m_sSceneState.Count + 1);
            stateObject.UpdatePanelDepth ( depth, -1 );
        }

        // The previous top is saved before the push because Peek returns the new state afterwards.
        // The saved reference is needed to refresh the covered state's appear effect.
        MBUIState lastState = null;
		if (m_sSceneState != null)
        {
            // PushState 전 State
            if (m_sSceneState.Count > 0)
            {
                lastState = m_sSceneState.Peek();
            }

            // 상태전이의 완료를 알린다.
            if (m_sSceneState.Count > 0)
                m_sSceneState.Peek().OnPrePushState(stateObject);

            // PushState
            m_sSceneState.Push(stateObject);

            // Updating the covered state after the push lets its appear effect see that it is no
            // longer on top.
            if (lastState != null)
            {
                MBUIStateEffectAppear appearLastState = lastState.GetComponent<MBUIStateEffectAppear>();
                if (appearLastState != null)
                {
                    appearLastState.UpdateAppear();
                }
            }

            // PushState된 State가 있으면, Appear
            if (m_sSceneState.Count > 0)
            {
                // 현재 SceneUIState 처리
                MBSceneUIState sceneUI = MBSceneManager.Instance().GetCurrentSceneState();
                // Scene200DiceManage is excluded here, so its appear effect is not refreshed when
                // a popup opens over it. UpdateState does refresh it once the stack empties.
                if (sceneUI != null && !(sceneUI is Scene200DiceManage) && sceneUI.GetComponent<MBUIStateEffectAppear>() != null)
                {
                    sceneUI.GetComponent<MBUIStateEffectAppear>().UpdateAppear();
                }

                if (MBCommonUIManager.Instance != null && MBCommonUIManager.Instance.GetComponent<MBUIStateEffectAppear>() != null)
                {
                    MBCommonUIManager.Instance.GetComponent<MBUIStateEffectAppear>().UpdateAppear();
                }
            }

            // 팝업이 PUSH되면 타운 UI의 터치 안함 처리
            // 메인 메뉴, 아레나에서는 배경, 로비 및 팝업 터치 불가능하도록 설정안함 
            if (m_sSceneState.Count > 0 &&
                MBSceneManager.Instance().GetCurrentScene() != MB_SCENE._010_MAIN_MENU && MBSceneManager.Instance().GetCurrentScene() != MB_SCENE._030_COMPETITION &&
                MBGlobal.Instance().m_MainFrame != null)
            {
                // Blocks input to the UI under the popup. The main menu and competition scenes
                // keep that input, and the call is skipped when there is no main frame.
                MBGlobal.Instance().m_MainFrame.EnableTouchUnderPopup ( false );
            }
		}

        // Returns the same component that was passed in, so callers can cast it to the concrete
        // popup type.
        return stateObject;
    }

    /// <summary>
    /// Linear search by reference over the whole stack; false when the stack is empty.
    /// </summary>
    public bool ContainsState ( MBUIState stateObject )
    {
        bool bResult = false;

        for ( int i = 0; i < m_sSceneState.Count; i ++ )
        {
            if ( m_sSceneState.ElementAt ( i ) == stateObject )
            {
                bResult = true;
                break;
            }
        }

        return bResult;
    }

    /// <summary>
    /// Collects every open state whose name equals objName. Returns null, not an empty list, when
    /// the stack is empty, and an empty list when nothing matches. Unlike the other name lookups,
    /// it does not strip a path from objName.
    /// </summary>
    public List<MBUIState> GetState(string objName)
    {
        List<MBUIState> stateObject = new List<MBUIState>();
        if (m_sSceneState.Count <= 0)
        {
            Debug.Log("State Count Is 0");
            return null;
        }

        for ( int i = 0; i < m_sSceneState.Count; i++ )
        {
            MBUIState state = m_sSceneState.ElementAt(i);
            if (objName.CompareTo(state.name) == 0)
                stateObject.Add(state);
        }

        return stateObject;
    }

    /// <summary>
    /// Pops a specific state that may be buried in the stack. If it is the top, the normal PopState
    /// runs. If it is not on the stack, nothing happens. Otherwise it is removed from the middle,
    /// and the current top gets OnPostPopState and the response. When the stack becomes empty, the
    /// response goes to the scene state instead. The object is then destroyed.
    /// </summary>
    public void PopState( MBUIState stateObject )
    {
        if ( m_sSceneState.Count <= 0 )
        {
            Debug.Log ( "State Count Is 0" );
            return;
        }

        if ( stateObject == m_sSceneState.Peek () )
        {
            PopState ();
            return;
        }

        if ( !ContainsState ( stateObject ) )
            return;

        m_sSceneState.Remove ( stateObject );

        // The state receiving these calls is the top, which was not the one removed. The top
        // therefore learns about a popup that was closed beneath it.
        if ( m_sSceneState.Count > 0 )
            m_sSceneState.Peek ().OnPostPopState ( stateObject );

        // PopState 된 다음 State에게 알린다.
        if ( m_sSceneState.Count > 0 )
            m_sSceneState.Peek ().OnStateResponse ( stateObject.m_msgResponse );
        else
            MBSceneManager.Instance ().GetCurrentSceneState ().OnStateResponse ( stateObject.m_msgResponse );

        // Destroy runs after the response has been handed on, because the response object belongs
        // to this state.
        GameObject.Destroy ( stateObject.gameObject );

        UpdateState ();
    }

    /// <summary>
    /// Pops the top state. Before popping, every other state on the stack receives OnPrePushState
    /// with the top as the argument. After the pop, the new top gets OnPostPopState and the popped
    /// state's response, or the current scene state gets the response when nothing is left. The
    /// object is destroyed, and UpdateState refreshes effects and touch blocking.
    /// </summary>
    public void PopState ()
	{
 
        if (m_sSceneState.Count <= 0)
        {
            Debug.Log ( "State Count Is 0" );
            return;
        }

        // State Pop
        for (int i = 0; i < m_sSceneState.Count; i++)
        {
            // Skips the top itself, so only the states beneath it are called. With 3 states, 2
            // calls are made.
            if (m_sSceneState.ElementAt(i) != m_sSceneState.Peek())
                m_sSceneState.ElementAt(i).OnPrePushState ( m_sSceneState.Peek () );
        }

        // Popped after the notification loop, because that loop relies on Peek still returning the
        // state being closed.
        MBUIState stateObject = m_sSceneState.Pop();

        // PopState된 완료를 알린다.
        if (m_sSceneState.Count > 0)
            m_sSceneState.Peek().OnPostPopState(stateObject);

        // PopState 된 다음 State에게 알린다.
        if (m_sSceneState.Count > 0)
            m_sSceneState.Peek().OnStateResponse(stateObject.m_msgResponse);
        else
            MBSceneManager.Instance().GetCurrentSceneState().OnStateResponse(stateObject.m_msgResponse);

        GameObject.Destroy(stateObject.gameObject);

        //PopState되면서 Appear signal을 보낸다.
        UpdateState();
    }

    /// <summary>
    /// True when the given state's panel lies below the current top state's panel. False for a null
    /// state or a state without a UIPanel.
    /// </summary>
    public bool HasModalWindow ( MBUIState stateObject )
    {
        if ( stateObject == null )
            return false;

        UIPanel panel = stateObject.GetComponent<UIPanel>();
        return HasModalWindow ( panel );
    }

    /// <summary>
    /// Compares only panel depths: e.g. a panel at depth 200 with a top panel at 400 returns true.
    /// A panel at equal or greater depth, an empty stack, or a top state without a UIPanel gives
    /// false.
    /// </summary>
    public bool HasModalWindow ( UIPanel currentPanel )
    {
        if ( currentPanel == null )
            return false;

        bool bResult = false;

        if ( Instance.m_sSceneState.Count > 0 )
        {
            MBUIState state = Instance.m_sSceneState.Peek ();
            UIPanel panel = state.GetComponent<UIPanel> ();
            if ( panel != null )
            {
                if ( currentPanel.depth < panel.depth )
                {
                    bResult = true;
                }
            }

        }

        return bResult;
    }

    // MBBasicBtn0Popup 의 경우 ScrollView의 Reference 문제로 SystemPopup으로 호출 못하는 문제 수정
    private void SetSystemPopupForBasicN(MBBasicBtn0Popup popup)
    {
        if (popup == null)
            return;

        // The scroll view's layer is changed first, then SetSystemPopup moves the popup hierarchy
        // to the same layer. The comment above gives the reason.
        int systemLayer = 31;

        //UIScrollView의 Culling문제 Scrollview관련 Level을 변경
        if (popup.m_ScrollView != null)
            popup.m_ScrollView.gameObject.layer = systemLayer;

        SetSystemPopup(popup);
    }

    /// <summary>
    /// Gives a popup its own camera so it renders and receives input apart from the regular UI
    /// cameras. The popup hierarchy is moved to layer 31, and a child camera is created with its
    /// render and event masks limited to that layer. Its depth is 150, which orders it against
    /// other cameras with lower depths.
    /// </summary>
    private void SetSystemPopup(MBPopupLayer popup)
    {
        if (popup == null)
            return;

        int systemLayer = 31;

        //Popup GameObject의 하위에 Camera 생성
        popup.gameObject.layer = systemLayer;

        // The camera is created as a child, so it is destroyed together with the popup when
        // PopState destroys the popup's GameObject.
        GameObject camera = new GameObject();
        camera.name = "Camera - PopupSystem";
        camera.transform.parent = popup.gameObject.transform;
        camera.transform.localPosition = new Vector3(0, 0, -2000);
        camera.transform.localScale = Vector3.zero;

        // Component 설정
        MBUtil.SetLayerIncludeChild(popup.gameObject, systemLayer);

        Camera uiCamera = camera.AddComponent<Camera>();
        // Depth-only clearing keeps whatever the lower-depth cameras have already drawn, so the
        // popup appears over the existing screen.
        uiCamera.clearFlags = CameraClearFlags.Depth;
        // 1 << systemLayer builds a mask with only bit 31 set, so this camera draws nothing but
        // objects on that layer.
        uiCamera.cullingMask = 1 << systemLayer;
        uiCamera.orthographic = true;
        uiCamera.depth = 150f;
        uiCamera.orthographicSize = 1.0f;

        UICamera UIHudCamera = camera.AddComponent<UICamera>();
        // The UICamera event mask uses the same single layer, so this camera only delivers input
        // to the popup's own widgets.
        UIHudCamera.eventReceiverMask = 1 << systemLayer;

        camera.AddComponent<MBCameraScale>();
    }

    /// <summary>
    /// Checks only the top of the stack: true when the top state's GameObject name equals the
    /// file-name part of name. A popup of the same name lower in the stack does not count. Empty
    /// names and an empty stack return false.
    /// </summary>
    public bool IsDuplicatePopup(string name)
    {
        if (string.IsNullOrEmpty(name))
            return false;

        if (m_sSceneState == null || m_sSceneState.Count == 0)
            return false;

        // Path.GetFileName keeps the text after the last separator, e.g. "A/B/C" gives "C". This
        // matches how PushState names pushed objects.
        name = System.IO.Path.GetFileName(name);

        if (string.IsNullOrEmpty(name))
            return false;

        MBUIState targetState = m_sSceneState.Peek();
        if ( targetState != null && targetState.gameObject.name.Equals(name))
        {
            return true;
        }
        return false;
    }


    /// <summary>
    /// Returns the first state whose request message carries the given popup type, or null. The
    /// type only gets set by the message-based PushState overload, e.g. the level-up popup with
    /// IngameResultLevelUp.
    /// </summary>
    public MBUIState IsLoadPopup(FM_COMMON_POPUPTYPE _type)
    {
        MBUIState temp = null;
        List<MBUIState> state = m_sSceneState.GetList();
        for (int i = 0; i < state.Count; i++)
        {
            if (state[i].m_msgRequest.m_popupType == _type)
            {
                temp = state[i];
                break;
            }
        }
        return temp;
    }
    /// <summary>
    /// Like IsDuplicatePopup, but scans the whole stack, so a matching popup anywhere in it returns
    /// true. A null name or an empty stack returns false.
    /// </summary>
    public bool IsLoadedPopup(string name)
    {
        if (name == null)
            return false;

        if (m_sSceneState.Count == 0)
            return false;

        // path 제거하고 name만으로 비교
        name = System.IO.Path.GetFileName(name);
        Debug.LogRed("++ " + name);

        for (int i = 0; i < m_sSceneState.Count; i++)
        {
            if (m_sSceneState.ElementAt(i).name.Equals(name))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the first open state whose name matches the file-name part of name, or null. Null
    /// entries on the stack are logged and skipped instead of being compared.
    /// </summary>
    public MBUIState GetLoadedPopup(string name)
    {
        if (name == null)
            return null;

        if (m_sSceneState.Count == 0)
            return null;

        // path 제거하고 name만으로 비교
        name = System.IO.Path.GetFileName(name);

        for (int i = 0; i < m_sSceneState.Count; i++)
        {
            if (m_sSceneState == null || m_sSceneState.ElementAt(i) == null)
            {
                Debug.Log1("m_sSceneState.ElementAt(i) : " + m_sSceneState.ElementAt(i));
            }
            else if (m_sSceneState.ElementAt(i).name.Equals(name))
            {
                return m_sSceneState.ElementAt(i);
            }
        }
        return null;
    }

    /// <summary>
    /// Adds a camera under parent that renders and takes input only on the layer given by the enum
    /// value, and moves parent far along the x axis. Callers run it right after a push, so the
    /// count already includes the new popup. For the first popup, Count is 1: camera depth 21 and
    /// parent x = 21000. A second stacked one gets depth 22 and x = 22000.
    /// </summary>
    public void CreateCamera ( MB_CAMERA_LAYER type, Transform parent )
    {
        int layer = (int)type;
        GameObject camera = new GameObject ();
        camera.name = "Camera_" + type.ToString();
        camera.transform.parent = parent;
        camera.transform.localPosition = new Vector3 ( 0, 0, -2000 );
        // Unlike SetSystemPopup, this camera keeps a unit scale.
        camera.transform.localScale = Vector3.one;

        Camera uiCamera = camera.AddComponent<Camera> ();
        uiCamera.clearFlags = CameraClearFlags.Depth;
        uiCamera.cullingMask = 1 << layer;
        uiCamera.orthographic = true;
        uiCamera.orthographicSize = 1.0f;
        uiCamera.depth = 20 + m_sSceneState.Count;

        UICamera UIHudCamera = camera.AddComponent<UICamera> ();
        UIHudCamera.eventReceiverMask = 1 << layer;

        float posX = 20000 + 1000 * m_sSceneState.Count; // 카메라 위치를 분산하기 위해
        // This overwrites the position PushState copied from the scene state. Each stack level
        // ends up at its own x offset, 1000 apart.
        parent.localPosition = new Vector3 ( posX, 0, 0 );
    }

    /// <summary>
    /// Message keys 0 and 1 carry the title and description, as in the other basic-popup helpers.
    /// isSystemPopup moves the popup to its own layer and camera through SetSystemPopupForBasicN.
    /// </summary>
    public MBBasicBtn0Popup PushPopupBasic0Btn(string title, string desc, bool isSystemPopup = false)
    {
        MBUIStateMessage requestData = new MBUIStateMessage(MBBasicBtn0Popup.StateName, null);
        requestData.SetData(0, title);
        requestData.SetData(1, desc);

        MBBasicBtn0Popup popup = (MBBasicBtn0Popup)PushState(requestData);
        if (isSystemPopup)
            SetSystemPopupForBasicN(popup);
        return popup;
    }

    /// <summary>
    /// The same popup, set to close by itself after fTimer seconds. With bBackgroundClose, a tap on
    /// the background starts closing at once. onClose is handed to the popup to call when it
    /// closes.
    /// </summary>
    public MBBasicBtn0Popup PushPopupBasic0BtnAutoClose(string title, string desc, float fTimer = 1.0f, bool bBackgroundClose = false, Action onClose = null)
    {
        MBUIStateMessage requestData = new MBUIStateMessage(MBBasicBtn0Popup.StateName, null);
        requestData.SetData(0, title);
        requestData.SetData(1, desc);

        var popup = (MBBasicBtn0Popup)PushState(requestData);
        popup.onClose = onClose;
        popup.m_blnAutoClose = true;
        popup.m_fCloseTime = fTimer;
        if (bBackgroundClose)
            popup.m_onClickBackground = popup.CloseStart;

        return popup;
    }

    /// <summary>
    /// Builds a one-button popup. Key 3 carries the button label, and isLargePopup picks the
    /// StateName_01 prefab. enableVerticalScroll decides how the description behaves. When true,
    /// the label grows in height inside the scroll view and drag scrolling is on. When false, the
    /// scroll bar is hidden, drag scrolling is off and the text shrinks to fit.
    /// </summary>
    public MBBasicBtn1Popup PushPopupBasic1Btn(string title, string desc, string strBtn0 = null, int alignment = 2, int fontSize = 34,
        bool enableVerticalScroll = false, bool isSystemPopup = false, bool isLargePopup = false)
    {

        MBUIStateMessage requestData = null;

        if (isLargePopup)
            requestData = new MBUIStateMessage(MBBasicBtn1Popup.StateName_01, null);
        else
            requestData = new MBUIStateMessage(MBBasicBtn1Popup.StateName, null);

        requestData.SetData(0, title);
        requestData.SetData(1, desc);
        requestData.SetData(3, strBtn0);

        MBBasicBtn1Popup popup = (MBBasicBtn1Popup)PushState(requestData);

        if (popup != null && popup.m_ScrollView != null &&
            popup.m_ScrollView.verticalScrollBar != null && enableVerticalScroll == false)
        {
            popup.m_ScrollView.verticalScrollBar.gameObject.SetActive(false);
        }

        if (popup != null && popup.m_lDesc != null)
        {
            if (popup.m_lDesc.GetComponent<UIDragScrollView>())
            {
                popup.m_lDesc.GetComponent<UIDragScrollView>().enabled = enableVerticalScroll;
            }

            UIPanel thisPanel = popup.GetComponent<UIPanel>();
            if (thisPanel != null)
            {
                UIPanel scrollPanel = popup.m_ScrollView.GetComponent<UIPanel>();
                if (scrollPanel != null)
                {
                    // Keeps the scroll view's panel drawn above the popup's own panel. If the
                    // popup panel is at 400 and the scroll panel at 400 or lower, the scroll panel
                    // becomes 410.
                    if (scrollPanel.depth <= thisPanel.depth)
                    {
                        scrollPanel.depth = thisPanel.depth + 10;
                    }
                }
            }

            if (enableVerticalScroll == true)
            {
                popup.m_lDesc.overflowMethod = UILabel.Overflow.ResizeHeight;
                // UpdateScrollView must run after the label is switched to ResizeHeight, because
                // the scroll area depends on the label's new height.
                popup.UpdateScrollView();// enableVerticalScroll 값 셋팅 후 이 함수 호출 필요
            }
            else
            {
                popup.m_lDesc.overflowMethod = UILabel.Overflow.ShrinkContent;
            }
        }

        if (isSystemPopup)
            SetSystemPopupForBasicN(popup);

        return popup;
    }

    /// <summary>
    /// Convenience overload that uses the confirm text as the single button label.
    /// </summary>
    public MBBasicBtn1Popup PushPopupBasic1BtnOk(string title, string desc, int alignment = 2, int fontSize = 34,
        bool enableVerticalScroll = false, bool isSystemPopup = false, bool isLargePopup = false)
    {
        return PushPopupBasic1Btn(title, desc, MBText.button_Confirm, alignment, fontSize, enableVerticalScroll, isSystemPopup, isLargePopup);
    }

    public MBBasicBtn1Popup PushPopupBasic1BtnOk(string title, string desc, bool isSystemPopup)
    {
        return PushPopupBasic1Btn(title, desc, MBText.button_Confirm, 2, 34, false, isSystemPopup);
    }

    public MBBasicBtn1Popup PushPopupNetworkError(string desc)
    {
        MBBasicBtn1Popup popup = Instance.PushPopupBasic1BtnOk(MBText.popup_error_network_title, desc,
        2, 34, false, false);
        // The network error popup and all its children are moved to layer 15 after the push,
        // changing which cameras draw it and send it input.
        MBUtil.SetLayerIncludeChild(popup.gameObject, 15);

        return popup;
    }

    /// <summary>
    /// Same popup, but created as a system popup with its own layer-31 camera instead of the
    /// layer-15 move.
    /// </summary>
    public MBBasicBtn1Popup PushPopupSystemNetworkError(string desc)
    {
        MBBasicBtn1Popup popup = Instance.PushPopupBasic1BtnOk(MBText.popup_error_network_title, desc,
        2, 34, false, true);

        return popup;
    }

    /// <summary>
    /// Uses the generic icon popup. The description is the reward text formatted with the mission
    /// title, and the icon sprite, amount and type come from missionInfo. The data parameter is not
    /// read here.
    /// </summary>
    public MBBasicBtnPopupWithIcon PushMissionCompleteNoticePopup(MBMissionData data, string title, string missionTitle, MBInfoMission missionInfo)
    {
        MBUIStateMessage requestData = new MBUIStateMessage (MBBasicBtnPopupWithIcon.StateName, null);
        MBBasicBtnPopupWithIcon popup = (MBBasicBtnPopupWithIcon)PushState(requestData);
        
        // 리소스 변경
        string title_tmp = string.Format(MBText.popup_mission_reward_descrition, missionTitle);
        popup.SetData(title, title_tmp, "icon", MBGlobal.GetRewardIconSpriteName(missionInfo.m_rewardType), missionInfo.m_rewardAmount, missionInfo.m_rewardType, string.Empty);

        return popup;
    }

    /// <summary>
    /// Friends-mission version. The reward type is stored as a number in data and cast to
    /// MB_SHOP_TYPE_ITEM for both the sprite lookup and the popup.
    /// </summary>
    public MBBasicBtnPopupWithIcon PushFriendsMissionCompleteNoticePopup(FMFriendsMissionData data, string title, string missionTitle)
    {
        MBUIStateMessage requestData = new MBUIStateMessage(MBBasicBtnPopupWithIcon.StateName, null);
        MBBasicBtnPopupWithIcon popup = (MBBasicBtnPopupWithIcon)PushState(requestData);

        // 리소스 변경
        string title_tmp = string.Format(MBText.popup_friends_mission_reward_text, missionTitle);
        popup.SetData(title, title_tmp, "icon", MBGlobal.GetRewardIconSpriteName((MB_SHOP_TYPE_ITEM)data.m_nRewardType), data.m_nRewardAmount, (MB_SHOP_TYPE_ITEM)data.m_nRewardType, string.Empty);

        return popup;
    }

    /// <summary>
    /// The icon name stays empty when the item type is missing from the item type table or its
    /// entry is null. The popup still opens in that case, with the mail title and description
    /// texts.
    /// </summary>
    public MBBasicBtnPopupWithIcon PushRewardNoticePopup(MBRewardInfo data, string senderUID)
    {
        MBUIStateMessage requestData = new MBUIStateMessage(MBBasicBtnPopupWithIcon.StateName, null);
        MBBasicBtnPopupWithIcon popup = (MBBasicBtnPopupWithIcon)PushState(requestData);
        string strIcon = string.Empty;
        if (MBGlobal.Instance().mDicItemTypeInfo.ContainsKey((int)data.itemType))
        {
            FMItemTypeInfo typeInfo = MBGlobal.Instance().mDicItemTypeInfo[(int)data.itemType];

            if (typeInfo != null)
            {
                strIcon = FMPackageIconData.GetIconSpriteNameById(typeInfo.nIconID);
            }
        }

        popup.SetData(MBText.popup_mail_title, MBText.popup_mail_descrition, "icon", strIcon, data.amount, data.itemType, senderUID);

        return popup;
    }

    /// <summary>
    /// Two-button popup. Keys 3 and 6 carry the first and second button labels. isXButtonType is
    /// handed to SetType, and SetType is skipped if the push failed.
    /// </summary>
    public MBBasicBtn2Popup PushPopupBasic2Btn(string title, string desc, string strBtn0, string strBtn1, bool isSystemPopup = false, bool isXButtonType = false)
    {
        MBUIStateMessage requestData = new MBUIStateMessage(MBBasicBtn2Popup.StateName, null);
        requestData.SetData(0, title);
        requestData.SetData(1, desc);
        requestData.SetData(3, strBtn0);
        requestData.SetData(6, strBtn1);

        MBBasicBtn2Popup popup = (MBBasicBtn2Popup)PushState(requestData);
        if (popup != null)
        {
            popup.SetType(isXButtonType);
        }
        if (isSystemPopup)
            SetSystemPopupForBasicN(popup);
        return popup;
    }

    /// <summary>
    /// Always made a system popup, and SetType(false) is applied without a null check on the push
    /// result.
    /// </summary>
    public MBBasicBtn2PopupWithInApp PushPopupBasic2BtnWithInApp(string title, string desc)
    {
        MBUIStateMessage requestData = new MBUIStateMessage(MBBasicBtn2PopupWithInApp.StateName, null);
        requestData.SetData(0, title);
        requestData.SetData(1, desc);
        requestData.SetData(3, MBText.button_Confirm);
        requestData.SetData(6, MBText.button_Cancel);

        MBBasicBtn2PopupWithInApp popup = (MBBasicBtn2PopupWithInApp)PushState(requestData);
        popup.SetType(false);
        SetSystemPopupForBasicN(popup);

        return popup;
    }

    /// <summary>
    /// The title key gets a single space instead of a title, and the buttons are labelled yes and
    /// no.
    /// </summary>
    public MBBasicBtn2PopupWithoutTitle PushPopupBasic2BtnWithoutTitle(string desc, bool isSystemPopup = false)
    {
        MBUIStateMessage requestData = new MBUIStateMessage(MBBasicBtn2PopupWithoutTitle.StateName, null);
        requestData.SetData(0, " ");
        requestData.SetData(1, desc);
        requestData.SetData(3, MBText.button_Yes);
        requestData.SetData(6, MBText.button_No);

        MBBasicBtn2PopupWithoutTitle popup = (MBBasicBtn2PopupWithoutTitle)PushState(requestData);

        if (isSystemPopup)
            SetSystemPopupForBasicN(popup);

        return popup;
    }

    /// <summary>
    /// Besides the usual keys, key 8 carries the buff id list and key 9 the extra description text
    /// for the buff variant of the two-button popup.
    /// </summary>
    public MBBasicBtn2Popup PushPopupBasic2BtnAndBuff(string title, string desc, string strBtn0, string strBtn1, string strDescription, List<int> listBuff, bool isSystemPopup = false)
    {
        MBUIStateMessage requestData = new MBUIStateMessage(MBBasicBtn2AndBuffPopup.StateName, null);
        requestData.SetData(0, title);
        requestData.SetData(1, desc);
        requestData.SetData(3, strBtn0);
        requestData.SetData(6, strBtn1);
        requestData.SetData(8, listBuff);
        requestData.SetData(9, strDescription);

        MBBasicBtn2AndBuffPopup popup = (MBBasicBtn2AndBuffPopup)PushState(requestData);
        if (isSystemPopup)
            SetSystemPopupForBasicN(popup);

        return popup;
    }

    /// <summary>
    /// Key 8 here holds the invite button label instead of a buff list.
    /// </summary>
    public MBBasicBtn2AndInvitePopup PushPopupBasic2BtnAndInvite(string title, string desc, string strBtnInvite)
    {
        MBUIStateMessage requestData = new MBUIStateMessage(MBBasicBtn2AndInvitePopup.StateName, null);
        requestData.SetData(0, title);
        requestData.SetData(1, desc);
        requestData.SetData(3, MBText.button_Yes);
        requestData.SetData(6, MBText.button_No);
        requestData.SetData(8, strBtnInvite);

        MBBasicBtn2AndInvitePopup popup = (MBBasicBtn2AndInvitePopup)PushState(requestData);

        return popup;
    }

    /// <summary>
    /// Convenience wrappers that fix the two button labels: confirm/cancel or yes/no.
    /// </summary>
    public MBBasicBtn2Popup PushPopupBasic2BtnOkOrCancel(string title, string desc, bool isSystemPopup = false, bool isXButtonType = false)
    {
        return PushPopupBasic2Btn(title, desc, MBText.button_Confirm, MBText.button_Cancel, isSystemPopup, isXButtonType);
    }
    
    public MBBasicBtn2Popup PushPopupBasic2BtnYesOrNo(string title, string desc, bool isSystemPopup = false)
    {
        return PushPopupBasic2Btn(title, desc, MBText.button_Yes, MBText.button_No, isSystemPopup);
    }

    /// <summary>
    /// A tap on the background starts closing whether or not autoClose is set, so this popup can
    /// always be dismissed by tapping outside it.
    /// </summary>
    public MBBasicBtn6Popup PushPopupBasic6BtnAutoClose(string title, string desc, bool autoClose = true, float fTimer = 1.0f)
    {
        MBUIStateMessage requestData = new MBUIStateMessage(MBBasicBtn6Popup.StateName, null);
        requestData.SetData(0, title);
        requestData.SetData(1, desc);

        var popup = (MBBasicBtn6Popup)PushState(requestData);
        popup.m_blnAutoClose = autoClose;
        popup.m_fCloseTime = fTimer;
        popup.m_onClickBackground = popup.CloseStart;

        return popup;
    }

    /// <summary>
    /// In-game variant using prefab StateName_01. It returns null without pushing when a popup of
    /// that name is already anywhere on the stack, so repeated calls do not stack copies.
    /// </summary>
    public MBBasicBtn6Popup PushPopupBasic6BtnAutoClose_Ingame(string title, string desc, bool autoClose, float fTimer = 1.0f)
    {
        if (Instance.IsLoadedPopup(MBBasicBtn6Popup.StateName_01))
        {
            return null;
        }

        MBUIStateMessage requestData = new MBUIStateMessage(MBBasicBtn6Popup.StateName_01, null);
        requestData.SetData(0, title);
        requestData.SetData(1, desc);

        var popup = (MBBasicBtn6Popup)PushState(requestData);
        popup.m_blnAutoClose = autoClose;
        popup.m_fCloseTime = fTimer;
        popup.m_onClickBackground = popup.CloseStart;

        return popup;
    }

    /// <summary>
    /// Same guard as the in-game variant, for the StateName_02 prefab.
    /// </summary>
    public MBBasicBtn6Popup PushPopupBasic6BtnAutoClose_NoSkillSelect(string title, string desc, bool autoClose, float fTimer = 1.0f)
    {
        if (Instance.IsLoadedPopup(MBBasicBtn6Popup.StateName_02))
        {
            return null;
        }
        MBUIStateMessage requestData = new MBUIStateMessage(MBBasicBtn6Popup.StateName_02, null);
        requestData.SetData(0, title);
        requestData.SetData(1, desc);

        var popup = (MBBasicBtn6Popup)PushState(requestData);
        popup.m_blnAutoClose = autoClose;
        popup.m_fCloseTime = fTimer;
        popup.m_onClickBackground = popup.CloseStart;

        return popup;
    }

    // CDN 다시받기 팝업 호출
    public MBDownloadCDNPopup PushPopupDownloadCDN()
    {
        MBUIStateMessage requestData = new MBUIStateMessage(MBDownloadCDNPopup.StateName, null);
        MBDownloadCDNPopup popup = (MBDownloadCDNPopup)PushState(requestData);
        return popup;
    }

    // 커플 등록 팝업
    public FMCoupleRegist PushPopupCopleRegist(Action callback = null)
    {
        MBUIState openPopup = Instance.GetLoadedPopup(FMCoupleRegist.StateName);
        FMCoupleRegist popup = null;

        if (openPopup == null)
        {
            MBUIStateMessage requestData = new MBUIStateMessage(FMCoupleRegist.StateName, null);
            popup = PushState(requestData) as FMCoupleRegist;
        }

        return popup;
    }

    
    // 커플 정보 확인 팝업
    public FMCoupleConfirm PushPopupCoupleConfirm(Action callback = null)
    {
        MBUIState openPopup = Instance.GetLoadedPopup(FMCoupleConfirm.StateName);
        FMCoupleConfirm popup = null;

        if (openPopup == null)
        {
            MBUIStateMessage requestData = new MBUIStateMessage(FMCoupleConfirm.StateName, null);
            popup = PushState(requestData) as FMCoupleConfirm;
        }

        return popup;
    }

    // 커플 가입 안내 팝업
    public FMCoupleGuide PushPopupCoupleGuide(Action callback = null)
    {
        MBUIState openPopup = Instance.GetLoadedPopup(FMCoupleConfirm.StateName);
        FMCoupleGuide popup = null;
        
        if (openPopup == null)
        {
            MBUIStateMessage requestData = new MBUIStateMessage(FMCoupleGuide.StateName, null);
            popup = PushState(requestData) as FMCoupleGuide;
        }

        return popup;
    }

    // 커플 마이 프로필 팝업
    public FMCoupleMyprofile PushPopupCoupleMyprofile(Action callback = null)
    {
        MBUIState openPopup = Instance.GetLoadedPopup(FMCoupleMyprofile.StateName);
        FMCoupleMyprofile popup = null;

        if (openPopup == null)
        {
            MBUIStateMessage requestData = new MBUIStateMessage(FMCoupleMyprofile.StateName, null);
            popup = PushState(requestData) as FMCoupleMyprofile;
        }

        return popup;
    }
    

    /// <summary>
    /// No open check here, so each call pushes another invite popup.
    /// </summary>
    public FMCoupleInvite PushPopupCoupleInvite(Action callback = null)
    {
        MBUIStateMessage requestData = new MBUIStateMessage(FMCoupleInvite.StateName, null);
        FMCoupleInvite popup = (FMCoupleInvite)PushState(requestData);
        return popup;
    }

    /// <summary>
    /// Returns the open invite popup only when it is in request mode; null when none is open or it
    /// is in another mode.
    /// </summary>
    public FMCoupleInvite isOpenPopupCoupleInviteRequestMode()
    {
        MBUIState openPopup = Instance.GetLoadedPopup(FMCoupleInvite.StateName);
        if(null != openPopup)
        {
            FMCoupleInvite popup = openPopup as FMCoupleInvite;
            if(popup.isRequestMode())
            {
                return popup;
            }
        }
        return null;
    }

    // 수신한 선물 존재 확인
    public bool isOpenGiftSlot()
    {
        MBUIState openPopup = Instance.GetLoadedPopup(FMGiftSlot.StateName);
        if (null != openPopup)
        {
            FMGiftSlot popup = openPopup as FMGiftSlot;
            if(null != popup && popup.isActiveAndEnabled)
            {
                return true;
            }
        }
        return false;
    }

    // 자동모드 -> 수동전환 모드 알림 팝업 호출(국가스킬 관리자, 대전, 보드판 위에서)
    public SpeedModeGuide PushPopupSpeedModeGuide(bool isAuto)
    {
        MBUIState openPopup = Instance.GetLoadedPopup(SpeedModeGuide.StateName);
        SpeedModeGuide popup = null;
        if (openPopup == null)
        {
            MBUIStateMessage requestData = new MBUIStateMessage(SpeedModeGuide.StateName, null);
            popup = PushState(requestData) as SpeedModeGuide;
            popup.m_isAuto = isAuto;
        }

        return popup;
    }

    public FMCompetitionGuide PushPopupCompetitionGuide(bool isAuto)
    {
        MBUIState openPopup = Instance.GetLoadedPopup(FMCompetitionGuide.StateName);
        FMCompetitionGuide popup = null;
        if (openPopup == null)
        {
            MBUIStateMessage requestData = new MBUIStateMessage(FMCompetitionGuide.StateName, null);
            popup = PushState(requestData) as FMCompetitionGuide;
            popup.m_isAuto = isAuto;
        }

        return popup;
    }

    /// <summary>
    /// Pushes a sale popup only if none of the same name is open; otherwise returns null.
    /// </summary>
    public SaleFriendsPopup PushPopupSaleFriendsPopup()
    {
        MBUIState openPopup = Instance.GetLoadedPopup(SaleFriendsPopup.StateName);
        SaleFriendsPopup popup = null;
        if (openPopup == null)
        {
            MBUIStateMessage requestData = new MBUIStateMessage(SaleFriendsPopup.StateName, null);
            popup = PushState(requestData) as SaleFriendsPopup;
        }

        return popup;
    }

    public SaleNationSkillPopup PushPopupSaleNationSkillPopup()
    {
        MBUIState openPopup = Instance.GetLoadedPopup(SaleNationSkillPopup.StateName);
        SaleNationSkillPopup popup = null;
        if (openPopup == null)
        {
            MBUIStateMessage requestData = new MBUIStateMessage(SaleNationSkillPopup.StateName, null);
            popup = PushState(requestData) as SaleNationSkillPopup;
        }

        return popup;
    }

    /// <summary>
    /// True only when the invite popup is on the stack and active and enabled.
    /// </summary>
    public bool isOpenPopupInviteFriends()
    {
        PopUpInviteFriends popup = Instance.GetLoadedPopup(PopUpInviteFriends.StateName) as PopUpInviteFriends;
        if (null != popup && popup.isActiveAndEnabled)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// When the mission popup is already open, it is reused and just switched to page. Otherwise it
    /// is pushed and set up, and its depth comes from the deep-link rules. A deep link gets
    /// DEFAULT_DEEP_LINK_PANEL_DEPTH plus 100 for each counted deep link, e.g. a count of 2 adds
    /// 200. A normal open gets depth 100.
    /// </summary>
    public PopUpMission PushPopupTodayMission(bool isStampAni, int page, Action callback = null, bool isMoveTab = false, bool bDeepLink = false)
    {
        MBUIState openPopup = Instance.GetLoadedPopup(PopUpMission.StateName);
        PopUpMission popup = null;
        
        if (openPopup == null)
        {
            MBUIStateMessage requestData = new MBUIStateMessage(PopUpMission.StateName, null);
            popup = PushState(requestData) as PopUpMission;
            popup.SetData(isStampAni, page, callback, isMoveTab, bDeepLink);
            if (bDeepLink)
            {
                int deepLinkCnt = popup.DeepLinkCnt;
                int setDepth = MBConst.DEFAULT_DEEP_LINK_PANEL_DEPTH + (deepLinkCnt * 100);
                popup.UpdatePanelDepth(setDepth, MBConst.DEFAULT_DEEP_LINK_SORTINGORDER);
            }
            else
            {
                // This fixed depth replaces the stack-based depth PushState assigned.
                popup.UpdatePanelDepth(100, -1);    
            }
        }
        else
        {
            popup = openPopup as PopUpMission;
            popup.SetPage(page);
        }
        
        return popup;
    }

    public PopUpOption PushPopupOption(Action callback = null)
    {
        MBUIStateMessage requestData = new MBUIStateMessage(PopUpOption.StateName, null);
        PopUpOption popup = PushState(requestData) as PopUpOption;
        popup.SetData(callback);
        // The option popup gets a fixed depth of 100, replacing the one assigned during the push.
        popup.UpdatePanelDepth(100, -1);
        return popup;
    }

    // 크레딧 팝업
    public PopUpCreadit PushPopupCreadit()
    {
        MBUIStateMessage requestData = new MBUIStateMessage(PopUpCreadit.StateName, null);
        PopUpCreadit popup = PushState(requestData) as PopUpCreadit;

        return popup;
    }

    // 클랜(업적) 팝업
    public Popup_Achievement PushPopupAchievement(MBMissionData missionData, Action callback)
    {
        MBUIStateMessage requestData = new MBUIStateMessage( Popup_Achievement.StateName, null);
        Popup_Achievement popup = PushState(requestData) as Popup_Achievement;
        popup.SetData(missionData, callback);
        return popup;
    }

    // 메일함 팝업
    public PopUpMailBox PushPopupMailBox(Action callback)
    {
        MBUIStateMessage requestData = new MBUIStateMessage(PopUpMailBox.StateName, null);
        PopUpMailBox popup = PushState(requestData) as PopUpMailBox;
        popup.SetData(callback);
        popup.UpdatePanelDepth(100, -1);
        return popup;
    }

	// 포룬쿠키 팝업
    public PopupFortuneCookie PushPopupFortuneCookie()
    {
        MBUIStateMessage requestData = new MBUIStateMessage(PopupFortuneCookie.StateName, null);

        PopupFortuneCookie popup = PushState(requestData) as PopupFortuneCookie;
        popup.UpdatePanelDepth(100, -1);

        return popup;
    }

    // 친구 초대(추천 하기) 팝업
    public IEnumerator PushPopupInviteFriends(Action callback, int page = -1, bool bDeepLink = false)
    {
        MBUIState openPopup = Instance.GetLoadedPopup(PopUpInviteFriends.StateName);
        if (openPopup != null)
        {
			(openPopup as PopUpInviteFriends).RemoveImmediate();
        }
        MBUIStateMessage requestData = new MBUIStateMessage(PopUpInviteFriends.StateName, null);
        PopUpInviteFriends popup = PushState(requestData) as PopUpInviteFriends;
        popup.SetData(page, callback);
        popup.bDeepLink = bDeepLink;
        MBGlobal.Instance().m_MainFrame.EnableTouchUnderPopup(true);
        MBCommonUIManager.m_curPopUp = popup;
        
        if (bDeepLink)
        {
            int deepLinkCnt = popup.DeepLinkCnt;
            int setDepth = MBConst.DEFAULT_DEEP_LINK_PANEL_DEPTH + (deepLinkCnt * 100);
            popup.UpdatePanelDepth(setDepth, MBConst.DEFAULT_DEEP_LINK_SORTINGORDER);
        }
        else
        {
            popup.UpdatePanelDepth(100, -1);
        }
        
        // The single yield is the last step, so all setup finishes within the first MoveNext.
        yield return null;
    }

    // 레벨업 팝업
    public Popup_UserLevelUp PushPopupUserLevelUp(bool isLevelUp, Action callback = null, int uiRootSorting = 0)
    {
        if (!isLevelUp)
        {
            if (callback != null)
            {
                callback();
            }
            return null;
        }

        MBUIStateMessage requestData = new MBUIStateMessage(Popup_UserLevelUp.StateName, new Dictionary<int, object>());
        Popup_UserLevelUp popup = PushState(requestData, FM_COMMON_POPUPTYPE.IngameResultLevelUp) as Popup_UserLevelUp;
        popup.SetData(callback, uiRootSorting);
        return popup;
    }

	// 구간 변경 팝업
    public Popup_ChannelChange PushPopupChannelChange(bool isChannelChange, int oldChannel, Action callback = null)
    {
        if (!isChannelChange)
        {
            if (callback != null)
            {
                callback();
            }
            return null;
        }
        
        string strStateName;

        if (MBGamePlayManager.Instance().m_bGradeUp)
        {
            strStateName = Popup_ChannelChange.StateName;
        }
        else
        {
            strStateName = Popup_ChannelChange.StateName_01;
        }

        MBUIStateMessage requestData = new MBUIStateMessage(strStateName, null);
        Popup_ChannelChange popup = PushState(requestData, FM_COMMON_POPUPTYPE.Null) as Popup_ChannelChange;
        popup.SetData(oldChannel, callback);
        return popup;
    }

    public Popup_ChannelSafeMoney PushPopupChannelSafeMoney(bool InSafeMoney, int openChannel, double oldMoney, double money, double oldSafeMoney, double safeMoney, Action callback)
    {
        string strStateName = Popup_ChannelSafeMoney.StateName;
        MBUIStateMessage requestData = new MBUIStateMessage(strStateName, null);
        Popup_ChannelSafeMoney popup = PushState(requestData) as Popup_ChannelSafeMoney;
        // The boolean chooses between the in and out modes of the same popup before the amounts
        // are handed to it.
        Popup_ChannelSafeMoney.ePopupMode mode = InSafeMoney ? Popup_ChannelSafeMoney.ePopupMode.eInSafeMoney : Popup_ChannelSafeMoney.ePopupMode.eOutSafeMoney;
        popup.SetData(mode, openChannel, oldMoney, money, oldSafeMoney, safeMoney, callback);
        return popup;
    }

    public Popup_ChannelRestore PushPopupChannelRestore(MBShopItem itemInfo, int repairChannel, Action<bool> callback)
    {
        string strStateName = Popup_ChannelRestore.StateName;
        MBUIStateMessage requestData = new MBUIStateMessage(strStateName, null);
        Popup_ChannelRestore popup = PushState(requestData) as Popup_ChannelRestore;
        popup.SetData(Popup_ChannelRestore.ePopupMode.eAllInCare, repairChannel, itemInfo, callback);
        return popup;
    }

    public Popup_ChannelRestore_2 PushPopupChannelRestore_2(List<MBShopItem> itemInfos, int repairChannel, Action<bool> callback)
    {
        string strStateName = Popup_ChannelRestore_2.StateName;
        MBUIStateMessage requestData = new MBUIStateMessage(strStateName, null);
        Popup_ChannelRestore_2 popup = PushState(requestData) as Popup_ChannelRestore_2;
        popup.SetData(repairChannel, itemInfos, callback);
        return popup;
    }

    /// <summary>
    /// Reuses the restore popup class with prefab StateName_2 and pass mode, instead of the care
    /// mode used by PushPopupChannelRestore.
    /// </summary>
    public Popup_ChannelRestore PushPopupChannelPass(MBShopItem itemInfo, int repairChannel, Action<bool> callback)
    {
        string strStateName = Popup_ChannelRestore.StateName_2;
        MBUIStateMessage requestData = new MBUIStateMessage(strStateName, null);
        Popup_ChannelRestore popup = PushState(requestData) as Popup_ChannelRestore;
        popup.SetData(Popup_ChannelRestore.ePopupMode.ePassPort, repairChannel, itemInfo, callback);
        return popup;
    }

    public Popup_BuyIn PushPopupBuyIn(Action callback = null)
    {
        string strStateName = Popup_BuyIn.StateName;
        MBUIStateMessage requestData = new MBUIStateMessage(strStateName, null);
        Popup_BuyIn popup = PushState(requestData) as Popup_BuyIn;
        popup.SetData(callback);
        return popup;
    }

    /// <summary>
    /// Same prefab as the other buy-in overload, but passes ablePercent through to SetData.
    /// </summary>
    public Popup_BuyIn PushPopupBuyIn(int ablePercent, Action callback = null)
    {
        string strStateName = Popup_BuyIn.StateName;
        MBUIStateMessage requestData = new MBUIStateMessage(strStateName, null);
        Popup_BuyIn popup = PushState(requestData) as Popup_BuyIn;
        popup.SetData(ablePercent, callback);
        return popup;
    }

    public Popup_BuildingCollection PushPopupChannelInfo(int channelLevel, List<ChannelInfo> channelList)
    {
        MBUIStateMessage requestData = new MBUIStateMessage(Popup_BuildingCollection.StateName, null);
        Popup_BuildingCollection popup = PushState(requestData) as Popup_BuildingCollection;
        popup.SetInfoWndMode(channelLevel, channelList);
        return popup;
    }

    public Popup_FriendsCollection PushPopupFriendsInfo()
    {
        MBUIStateMessage requestData = new MBUIStateMessage(Popup_FriendsCollection.StateName, null);
        Popup_FriendsCollection popup = PushState(requestData) as Popup_FriendsCollection;
        popup.SetData();
        return popup;
    }

    /// <summary>
    /// With a null chess man, the popup is pushed but SetData is not called.
    /// </summary>
    public Popup_UserInfo PushPopupUserInfo(MBChessMan chessMan)
    {
        MBUIStateMessage requestData = new MBUIStateMessage(Popup_UserInfo.StateName, null);
        Popup_UserInfo popup = PushState(requestData) as Popup_UserInfo;
        if (chessMan != null)
        {
            popup.SetData(chessMan, null);
        }
        return popup;
    }

    public MBDailyBonusPopup PushPopupDailyBonusPopup(int set, int day, bool isStampAni)
    {
        MBUIStateMessage requestData = null;
        requestData = new MBUIStateMessage(MBDailyBonusPopup.StateName, null);
        requestData.SetData(0, set);
        requestData.SetData(1, day);
        if (MBGlobal.Instance().IsOpenVIP)
        {
            requestData.SetData(2, MBGlobal.Instance().IsVIP ? MBAttendData.DataType.VIP : MBAttendData.DataType.Default);
        }
        else
        {
            requestData.SetData(2, MBAttendData.DataType.Default);
        }

        MBDailyBonusPopup popup = (MBDailyBonusPopup)PushState(requestData);
        popup.SetPos(isStampAni);
        return popup;
    }

    public MBBuyDicePopup PushPopupBuyDicePopup(bool isGold, MBDiceData diceData, NetResponse closeCB)
    {
        MBUIStateMessage requestData = new MBUIStateMessage(MBBuyDicePopup.StateName, null);
        MBBuyDicePopup popup = PushState(requestData) as MBBuyDicePopup;
        popup.SetData(isGold, diceData, closeCB);
        return popup;
    }

    public Popup_DiceMission PushPopupDiceMissionPopup(MBDiceData diceData, Action callback)
    {
        MBUIStateMessage requestData = new MBUIStateMessage(Popup_DiceMission.StateName, null);
        Popup_DiceMission popup = PushState(requestData) as Popup_DiceMission;
        popup.SetData(diceData, callback);
        return popup;
    }

    public Popup_FriendsMission PushPopupFriendsMissionPopup(MBInfoCharacterData infoCharacterData, MBCharacterInfoWin Owner)
    {
        MBUIStateMessage requestData = new MBUIStateMessage(Popup_FriendsMission.StateName, null);
        Popup_FriendsMission popup = PushState(requestData) as Popup_FriendsMission;
        popup.SetData(infoCharacterData, Owner);
        // Assigning Transform.parent keeps the world transform. The local scale is reset to one
        // right after moving the popup under the main frame's GlobalUI child, so it matches its
        // new parent.
        popup.transform.parent = MBGlobal.Instance().m_MainFrame.transform.Find("GlobalUI");
        popup.transform.localScale = Vector3.one;
        return popup;
    }

    public Popup_SpecialPresent PushPopupSpecialPresent()
    {
        MBUIStateMessage requestData = new MBUIStateMessage(Popup_SpecialPresent.StateName, null);
        Popup_SpecialPresent popup = PushState(requestData) as Popup_SpecialPresent;
        popup.transform.parent = MBGlobal.Instance().m_MainFrame.transform.Find("GlobalUI");
        popup.transform.localScale = Vector3.one;
        return popup;
    }

    public FMShopPresent PushPopupShopPresent(MBShopItem _item, MBUIStoreGem storeGem)
    {
        MBUIStateMessage requestData = new MBUIStateMessage(FMShopPresent.StateName, null);
        FMShopPresent popup = PushState(requestData) as FMShopPresent;
        popup.SetItem(_item, storeGem);
        popup.transform.parent = MBGlobal.Instance().m_MainFrame.transform.Find("GlobalUI");
        popup.transform.localScale = Vector3.one;
        // The shop present popup gets a fixed depth of 4500 and a second argument of 6 for
        // UpdatePanelDepth, in place of the stack-based depth.
        popup.UpdatePanelDepth(4500, 6);
        return popup;
    }

    public Popup_Event_02_List PushPopupComeBackFriendsList()
    {
        MBUIStateMessage requestData = new MBUIStateMessage(Popup_Event_02_List.StateName_01, null);
        Popup_Event_02_List popup = PushState(requestData) as Popup_Event_02_List;
        popup.transform.parent = MBGlobal.Instance().m_MainFrame.transform.Find("GlobalUI");
        popup.transform.localScale = Vector3.one;
        return popup;
    }

    public Popup_RankingUp PushPopupRankingUp()
    {
        MBUIStateMessage requestData = new MBUIStateMessage(Popup_RankingUp.StateName, null);
        Popup_RankingUp popup = PushState(requestData) as Popup_RankingUp;
        return popup;
    }

    public MBImageNoticePopup PushPopupImageNotice(MBNoticeInfo noticeInfo)
    {
        MBUIStateMessage requestData = new MBUIStateMessage(MBImageNoticePopup.StateName, null);
        MBImageNoticePopup popup = (MBImageNoticePopup)PushState(requestData);
        popup.noticeInfo = noticeInfo;
        return popup;
    }

    /// <summary>
    /// Unless skipDuplicate is set, returns null when the same card popup is already on top. The
    /// skill buy button is only shown in the card deck scene. The card's level-up and new tags are
    /// copied to the popup and then cleared on the card, so they show only on the first open.
    /// </summary>
    public MBCardInfoPopupAdded PushCardInfoPopupAdded(MBInfoCard objCard, MBUIBuildingCardInventory inventory = null, bool skipDuplicate = false)
    {
        if (!skipDuplicate && IsDuplicatePopup(MBCardInfoPopupAdded.StateName))
            return null;

        MBUIStateMessage requestData = new MBUIStateMessage(MBCardInfoPopupAdded.StateName, null);
        MBCardInfoPopupAdded popup = (MBCardInfoPopupAdded)PushState(requestData);
        popup.visibleSkillBuyButton = MBSceneManager.Instance().GetCurrentScene() == MB_SCENE._021_CARD_DECK;
        if (objCard != null)
        {
            popup.StartPopup(objCard);
            popup.SetLevelUpTag(objCard.isLVUPTag, true);
            popup.SetNewTag(objCard.isNewTag);
            objCard.isLVUPTag = false;
            objCard.isNewTag = false;
        }
        popup.inventory = inventory;
        return popup;
    }

    /// <summary>
    /// Skill variant using prefab StateName_01, with the money bar shown and a skill-up callback.
    /// It uses objCard without a null check, so a card is required here.
    /// </summary>
    public MBCardInfoPopupAdded PushCardInfoPopupAddedSkill(MBInfoCard objCard, MBUIBuildingCardInventory inventory = null, Action onSkillUp = null)
    {
        if (IsDuplicatePopup(MBCardInfoPopupAdded.StateName_01))
            return null;

        MBUIStateMessage requestData = new MBUIStateMessage(MBCardInfoPopupAdded.StateName_01, null);
        MBCardInfoPopupAdded popup = (MBCardInfoPopupAdded)PushState(requestData);
        popup.visibleSkillBuyButton = MBSceneManager.Instance().GetCurrentScene() == MB_SCENE._021_CARD_DECK;
        popup.StartPopup(objCard);
        popup.SetLevelUpTag(objCard.isLVUPTag, true);
        popup.SetNewTag(objCard.isNewTag);
        popup.onSkillUp = onSkillUp;
        popup.visibleMoneyBar = true;
        objCard.isLVUPTag = false;
        objCard.isNewTag = false;
        popup.inventory = inventory;
        return popup;
    }

    /// <summary>
    /// With applyAnimation, the level-up animation plays from the previous data to the new data.
    /// Without it, the info is shown directly and the level-up effect object is hidden.
    /// </summary>
    public MBCharacterInfoPopupAdded PushCharacterInfoPopupAdded(MBInfoCharacterData infoCharacterData, MBInfoCharacterData infoCharacterDataBefore, bool applyAnimation = true)
    {
        MBUIStateMessage requestData = new MBUIStateMessage(MBCharacterInfoPopupAdded.StateName, null);
        MBCharacterInfoPopupAdded popup = (MBCharacterInfoPopupAdded)PushState(requestData);
        if (applyAnimation)
        {
            popup.PlayLevelUp(infoCharacterData, infoCharacterDataBefore);
        }
        else
        {
            popup.UpdateInfo(infoCharacterData);
            if (popup.objLevelUpEffect != null)
                popup.objLevelUpEffect.SetActive(false);
        }
        return popup;
    }

    /// <summary>
    /// Opens on page 0. The character data parameters are not handed to the popup here;
    /// applyAnimation only controls whether the level-up effect object stays active.
    /// </summary>
    public MBCharacterInfoPopupUpdate PushCharacterInfoPopupUpdate(MBInfoCharacterData infoCharacterData, MBInfoCharacterData infoCharacterDataBefore, bool applyAnimation = true)
    {
        MBUIStateMessage requestData = new MBUIStateMessage(MBCharacterInfoPopupUpdate.StateName, null);
        MBCharacterInfoPopupUpdate popup = (MBCharacterInfoPopupUpdate)PushState(requestData);
        popup.SetPage(0);
        if (!applyAnimation && popup.objLevelUpEffect != null)
        {
            popup.objLevelUpEffect.SetActive(false);
        }
        return popup;
    }

    public MBBuildingArrangementResultPopup PushBuildingArrangementResultPopup(MBUtilBuilding.ArrangeResult[] results)
    {
        MBUIStateMessage requestData = new MBUIStateMessage(MBBuildingArrangementResultPopup.StateName, null);
        MBBuildingArrangementResultPopup popup = (MBBuildingArrangementResultPopup)PushState(requestData);
        popup.UpdateInfo(results);
        return popup;
    }

    /// <summary>
    /// Both friend helpers use the same prefab and differ only in the message type set on it.
    /// </summary>
    public MBFriendRequestPopup PushFriendRequest()
    {
        MBUIStateMessage requestData = new MBUIStateMessage(MBFriendRequestPopup.StateName, null);
        MBFriendRequestPopup popup = (MBFriendRequestPopup)PushState(requestData);
        popup.SetSNSMessageType(MB_SNS_MESSAGE_TYPE.REQUEST);
        return popup;
    }

    public MBFriendRequestPopup PushFriendInvite()
    {
        MBUIStateMessage requestData = new MBUIStateMessage(MBFriendRequestPopup.StateName, null);
        MBFriendRequestPopup popup = (MBFriendRequestPopup)PushState(requestData);
        popup.SetSNSMessageType(MB_SNS_MESSAGE_TYPE.INVITE);
        return popup;
    }

    public MBInputNamePopup PushInputNamePopup(string title, string desc, string text)
    {
        MBUIStateMessage requestData = new MBUIStateMessage(MBInputNamePopup.StateName, null);
        requestData.SetData(0, title);
        requestData.SetData(1, desc);
        requestData.SetData(3, MBText.button_Confirm);
        requestData.SetData(6, text);

        MBInputNamePopup popup = (MBInputNamePopup)PushState(requestData);
        return popup;
    }

    /// <summary>
    /// Key 3 carries the price as text where other popups put a button label, and the popup is
    /// always made a system popup.
    /// </summary>
    public MBInputNameChangePopup PushInputNameChangePopup(string title, string desc, string text, int price)
    {
        MBUIStateMessage requestData = new MBUIStateMessage(MBInputNameChangePopup.StateName, null);
        requestData.SetData(0, title);
        requestData.SetData(1, desc);
        requestData.SetData(3, price.ToString());
        requestData.SetData(6, text);

        MBInputNameChangePopup popup = (MBInputNameChangePopup)PushState(requestData);
        SetSystemPopupForBasicN(popup);
        return popup;
    }

    public MBCharPreviewPopup PushCharPreviewPopup(MBCharacterData charData)
    {
        MBUIStateMessage requestData = new MBUIStateMessage(MBCharPreviewPopup.StateName, null);
        requestData.SetData(0, charData);

        MBCharPreviewPopup popup = (MBCharPreviewPopup)PushState(requestData);
        return popup;
    }

    public MBDicePreviewPopup PushDicePreviewPopup(MBDiceData dice, int lv)
    {
        MBUIStateMessage requestData = new MBUIStateMessage(MBDicePreviewPopup.StateName, null);
        requestData.SetData(0, dice);
        requestData.SetData(1, lv);

        MBDicePreviewPopup popup = (MBDicePreviewPopup)PushState(requestData);
        return popup;
    }

    /// <summary>
    /// Maps a notice type to a popup. NOTICE shows a large, scrollable one-button system popup
    /// whose button runs onNonAction. FORCED shows a plain one-button popup whose button runs
    /// onAction. INDUCE shows confirm/cancel buttons wired to onAction and onNonAction. NONE opens
    /// nothing and just runs onNonAction. Any other value does nothing.
    /// </summary>
    public void PushNotice(MB_NOTICE_TYPE type, string title, string message, Action onAction, Action onNonAction)
    {
        switch (type)
        {
            case MB_NOTICE_TYPE.NOTICE:
                MBBasicBtn1Popup noticePopup = PushPopupBasic1BtnOk(title, message, 1, 30, true, true, true);
                noticePopup.m_onBtn0 = onNonAction;
                break;
            case MB_NOTICE_TYPE.FORCED:
                MBBasicBtn1Popup forcedPopup = PushPopupBasic1BtnOk(title, message, 2, 34, false, false, false);
                forcedPopup.m_onBtn0 = onAction;
                break;
            case MB_NOTICE_TYPE.INDUCE:
                MBBasicBtn2Popup inducePopup = PushPopupBasic2BtnOkOrCancel(title, message);
                inducePopup.m_onBtn0 = onAction;
                inducePopup.m_onBtn1 = onNonAction;
                break;
            case MB_NOTICE_TYPE.NONE:
                if (onNonAction != null)
                    onNonAction();
                break;
        }
    }

    /// <summary>
    /// Key 0 carries the pack type and key 2 the optional card list.
    /// </summary>
    public MBOpenPackPopup PushOpenPackBuildingPopup(MBOpenPackPopup.PACK_TYPE packType, List<MBInfoCard> cards = null)
    {
        MBUIStateMessage requestData = new MBUIStateMessage(MBOpenPackPopup.StateName, null);
        requestData.SetData(0, packType);
        requestData.SetData(2, cards);

        MBOpenPackPopup popup = (MBOpenPackPopup)PushState(requestData);
        return popup;
    }

    /// <summary>
    /// Wraps a single character in a one-element list and calls the list overload.
    /// </summary>
    public MBOpenPackCharacterPopup PushOpenPackCharPopupV2(MBOpenPackPopup.PACK_TYPE packType, MBOpenPackCharacterPopup.CharacterPopupType characterPopupType, MBInfoCharacterData infoCharacterData, bool visibleBuyButton = false, int rebuyPrice = 0)
    {
        List<MBInfoCharacterData> chars = new List<MBInfoCharacterData>();
        chars.Add(infoCharacterData);
        return PushOpenPackCharPopupV2(packType, characterPopupType, chars, visibleBuyButton, rebuyPrice);
    }

    /// <summary>
    /// Puts the first character into infoCharacterData and keeps the full list, so chars needs at
    /// least one entry. Shop data is only copied when the popup has a shopInfomation object.
    /// </summary>
    public MBOpenPackCharacterPopup PushOpenPackCharPopupV2(MBOpenPackPopup.PACK_TYPE packType, MBOpenPackCharacterPopup.CharacterPopupType characterPopupType, List<MBInfoCharacterData> chars, bool visibleBuyButton = false, int rebuyPrice = 0,
        int next_price = 0, int next_pt = 0, int next_repeat_cnt = 0, int max_order_number = 0, int max_sale_pt = 0, double starttime = 0d, double endtime = 0d)
    {
        Debug.LogRed("# 캐릭터 뽑기 창 호출");
        MBUIStateMessage requestData = new MBUIStateMessage(MBOpenPackCharacterPopup.StateName, null);
        MBOpenPackCharacterPopup popup = (MBOpenPackCharacterPopup)PushState(requestData);
        popup.packType = packType;
        popup.infoCharacterData = chars[0];
        popup.listInfoCharacterData = chars;
        if (popup.shopInfomation != null)
        {
            popup.shopInfomation.rebuyPrice = rebuyPrice;
            popup.shopInfomation.visibleBuyButton = visibleBuyButton;
            popup.shopInfomation.next_price = next_price;
            popup.shopInfomation.next_pt = next_pt;
            popup.shopInfomation.next_repeat_cnt = next_repeat_cnt;
            popup.shopInfomation.max_order_number = max_order_number;
            popup.shopInfomation.max_sale_pt = max_sale_pt;
            popup.shopInfomation.starttime = starttime;
            popup.shopInfomation.endtime = endtime;
        }
        popup.characterPopupType = characterPopupType;
        return popup;
    }

    public MBTutorialPopup PushTutorialPopup()
    {
        MBUIStateMessage requestData = new MBUIStateMessage(MBTutorialPopup.StateName, null);
        MBTutorialPopup popup = (MBTutorialPopup)PushState(requestData);
        return popup;
    }

    /// <summary>
    /// Deep-link opens use the deep-link depth formula. Normal opens use depth 101, one above the
    /// 100 used by the mission, option and mail popups.
    /// </summary>
    public MBGiftPopup PushGiftPopup(bool bDeepLink = false)
    {
        MBUIStateMessage requestData = new MBUIStateMessage(MBGiftPopup.StateName, null);
        MBGiftPopup popup = (MBGiftPopup)PushState(requestData);
        if (bDeepLink)
        {
            int deepLinkCnt = popup.DeepLinkCnt;
            int setDepth = MBConst.DEFAULT_DEEP_LINK_PANEL_DEPTH + (deepLinkCnt * 100);
            popup.UpdatePanelDepth(setDepth, MBConst.DEFAULT_DEEP_LINK_SORTINGORDER);
        }
        else
        {
            popup.UpdatePanelDepth(101, -1);
        }
        return popup;
    }

    /// <summary>
    /// The higher-tier box and diamond types use prefab StateName_01, and every other type uses
    /// StateName. Callbacks are wired before StartRoulette so they are in place when the spin
    /// begins.
    /// </summary>
    public MBRoulettePopup PushRoulettePopupFPReward(MB_GIFTBOX_TYPE type, MBRewardInfo resultInfo, List<MBRewardInfo> randoms, Action<GameObject, MBRewardInfo> onSet, Action onEndAni, Action onFinish)
    {
        MBUIStateMessage requestData;
        switch (type)
        {
            case MB_GIFTBOX_TYPE.BOX_HIGHER:
            case MB_GIFTBOX_TYPE.DIA_HIGHER:
                requestData = new MBUIStateMessage(MBRoulettePopup.StateName_01, null);
                break;
            default:
                requestData = new MBUIStateMessage(MBRoulettePopup.StateName, null);
                break;
        }

        MBRoulettePopup popup = (MBRoulettePopup)PushState(requestData);
        popup.roulette.m_onFinish = onFinish;
        popup.roulette.m_onEndAni = onEndAni;
        popup.m_onElementSet = onSet;
        popup.StartRoulette(resultInfo, randoms);
        return popup;
    }

    public MBRouletteCardPopup PushRouletteCardPopup(MBInfoCard objDestInfoCard, MBInfoCard objMaterial1, List<MBInfoCard> objMaterials, Action onEndAni, Action onFinish, int bonusPoint = 0, bool nationOnly = false)
    {
        MBUIStateMessage requestData = new MBUIStateMessage(MBRouletteCardPopup.StateName, null);
        MBRouletteCardPopup popup = (MBRouletteCardPopup)PushState(requestData);
        // Overrides the position PushState copied from the scene state with a fixed x of 14000.
        popup.transform.localPosition = new Vector3(14000f, 0f, 0f);
        popup.roulette.m_onFinish = onFinish;
        popup.roulette.m_onEndAni = onEndAni;
        popup.StartRoulette(objDestInfoCard, objMaterial1, objMaterials, bonusPoint, nationOnly);
        return popup;
    }

    public MBRouletteCharPopup PushRouletteCharPopup(MBInfoCharacterData objDestInfoCharacter, MB_CARD_GRADE minGrade, Action onEndAni, Action onFinish)
    {
        MBUIStateMessage requestData = new MBUIStateMessage(MBRouletteCharPopup.StateName, null);
        MBRouletteCharPopup popup = (MBRouletteCharPopup)PushState(requestData);
        popup.roulette.m_onFinish = onFinish;
        popup.roulette.m_onEndAni = onEndAni;
        popup.StartRoulette(objDestInfoCharacter, minGrade);
        return popup;
    }

    public MBSelectFriendCardPopup PushSelectFriendCardPopup(List<WaitRoomFriendInfo> listWaitRoomFriendInfo)
    {
        MBUIStateMessage requestData = new MBUIStateMessage(MBSelectFriendCardPopup.StateName, null);
        MBSelectFriendCardPopup popup = (MBSelectFriendCardPopup)PushState(requestData);
        popup.SetFriendListinfo(listWaitRoomFriendInfo);
        return popup;
    }

    public MBSelectMissionFriendPopup PushSelectMissionFriendPopup()
    {
        MBUIStateMessage requestData = new MBUIStateMessage(MBSelectMissionFriendPopup.StateName, null);
        MBSelectMissionFriendPopup popup = (MBSelectMissionFriendPopup)PushState(requestData);
        return popup;
    }

    /// <summary>
    /// Only works in the wait room scene; elsewhere it returns null. A gender type of 0 picks
    /// StateName and any other value picks StateName_Recommend.
    /// </summary>
    public MBSelectInviteFriendPopup PushInviteFriendFromWaitRoomPopup(int slotNum, int genderType, bool recommend = false)
    {
        if (MBSceneManager.Instance().GetCurrentSceneState().m_eScene == MB_SCENE._012_WAIT_ROOM)
        {
            MBUIStateMessage requestData = new MBUIStateMessage(genderType == 0 ? MBSelectInviteFriendPopup.StateName : MBSelectInviteFriendPopup.StateName_Recommend, null);
            MBSelectInviteFriendPopup popup = (MBSelectInviteFriendPopup)PushState(requestData);
            popup.InitSetting(genderType, recommend);
            popup.m_slotNum = slotNum;
            return popup;
        }
        return null;
    }

    /// <summary>
    /// name is used directly as the prefab path. CreateCamera then adds a UI-layer camera under the
    /// popup and moves it to the offset for the current stack count.
    /// </summary>
    public MBHelpScreenPopup PushHelp(string name)
    {
        MBUIStateMessage requestData = new MBUIStateMessage(name, null);
        MBHelpScreenPopup popup = (MBHelpScreenPopup)PushState(requestData);
        CreateCamera(MB_CAMERA_LAYER.MB_UI, popup.transform);
        return popup;
    }

    /// <summary>
    /// success picks between the StateName_04 and StateName_03 prefabs. Keys 4 and 5 carry extra
    /// content text and a sprite name. The popup is moved to z = -1, and the top menu is updated
    /// through TopMenuControl.
    /// </summary>
    public MBBasicBtn1Popup PushRefillMoney(bool success, string title, string content, Action onBackGroundClick = null, Action onClose = null, string content0 = "", string spriteName = "")
    {
        MBUIStateMessage requestData = new MBUIStateMessage(success ? MBBasicBtn1Popup.StateName_04 : MBBasicBtn1Popup.StateName_03, null);
        requestData.SetData(0, title);
        requestData.SetData(1, content);
        requestData.SetData(4, content0);
        requestData.SetData(5, spriteName);
        requestData.SetData(3, MBText.button_Confirm);

        MBBasicBtn1Popup popup = (MBBasicBtn1Popup)PushState(requestData);
        popup.transform.localPosition = new Vector3(0f, 0f, -1f);
        popup.onClose = onClose;
        popup.m_onClickBackground = onBackGroundClick;
        MBTopInfomation.Instance.TopMenuControl(true, false, 0, false, false);
        return popup;
    }

    /// <summary>
    /// Declared to return MBBasicBtn1Popup while building an MBBasicBtn2Popup, which compiles only
    /// because MBBasicBtn2Popup derives from MBBasicBtn1Popup. Key 7 carries a second content text,
    /// and the first button is labelled with the refill popup title.
    /// </summary>
    public MBBasicBtn1Popup PushRefillMoneySelect(string title, string content, Action onBackGroundClick = null, Action onClose = null, Action onBtn0 = null, Action onBtn1 = null,
        string content0 = "", string content1 = "", string spriteName = "")
    {
        MBUIStateMessage requestData = new MBUIStateMessage(MBBasicBtn2Popup.StateName_01, null);
        requestData.SetData(0, title);
        requestData.SetData(1, content);
        requestData.SetData(4, content0);
        requestData.SetData(7, content1);
        requestData.SetData(5, spriteName);
        requestData.SetData(3, MBText.refill_popup_title);
        requestData.SetData(6, MBText.button_No);

        MBBasicBtn2Popup popup = (MBBasicBtn2Popup)PushState(requestData);
        popup.transform.localPosition = new Vector3(0f, 0f, -1f);
        popup.m_onBtn0 = onBtn0;
        popup.m_onBtn1 = onBtn1;
        popup.onClose = onClose;
        popup.m_onClickBackground = onBackGroundClick;
        MBTopInfomation.Instance.TopMenuControl(true, false, 0, false, false);
        return popup;
    }

    /// <summary>
    /// Same as PushRefillMoneySelect, with keys 8 and 9 carrying two more content texts.
    /// </summary>
    public MBBasicBtn1Popup PushRefillMoneySelectNew(string title, string content, Action onBackGroundClick = null, Action onClose = null, Action onBtn0 = null, Action onBtn1 = null,
        string content0 = "", string content1 = "", string content2 = "", string content3 = "", string spriteName = "")
    {
        MBUIStateMessage requestData = new MBUIStateMessage(MBBasicBtn2Popup.StateName_01, null);
        requestData.SetData(0, title);
        requestData.SetData(1, content);
        requestData.SetData(4, content0);
        requestData.SetData(7, content1);
        requestData.SetData(8, content2);
        requestData.SetData(9, content3);
        requestData.SetData(5, spriteName);
        requestData.SetData(3, MBText.refill_popup_title);
        requestData.SetData(6, MBText.button_No);

        MBBasicBtn2Popup popup = (MBBasicBtn2Popup)PushState(requestData);
        popup.transform.localPosition = new Vector3(0f, 0f, -1f);
        popup.m_onBtn0 = onBtn0;
        popup.m_onBtn1 = onBtn1;
        popup.onClose = onClose;
        popup.m_onClickBackground = onBackGroundClick;
        MBTopInfomation.Instance.TopMenuControl(true, false, 0, false, false);
        return popup;
    }

    public MBBasicBtn2Popup PushReview(string title, string content, Action onBackGroundClick = null, Action onClose = null, Action onBtn0 = null, Action onBtn1 = null)
    {
        MBUIStateMessage requestData = new MBUIStateMessage(MBBasicBtn2Popup.StateName_02, null);
        requestData.SetData(0, title);
        requestData.SetData(1, content);
        requestData.SetData(3, MBText.popup_app_review_yes);
        requestData.SetData(6, MBText.popup_app_review_no);

        MBBasicBtn2Popup popup = (MBBasicBtn2Popup)PushState(requestData);
        popup.transform.localPosition = new Vector3(0f, 0f, -1f);
        popup.m_onBtn0 = onBtn0;
        popup.m_onBtn1 = onBtn1;
        popup.onClose = onClose;
        popup.m_onClickBackground = onBackGroundClick;
        // The review popup gets a fixed depth of 1300 after the push.
        popup.UpdatePanelDepth(1300, -1);
        return popup;
    }

    /// <summary>
    /// Only opens in the wait room scene; otherwise it returns null.
    /// </summary>
    public FMPopupBlockWR PushBlock(MBChessMan _targetChessman, string reportName)
    {
        if (MBSceneManager.Instance().GetCurrentSceneState().m_eScene == MB_SCENE._012_WAIT_ROOM)
        {
            MBUIStateMessage requestData = new MBUIStateMessage(FMPopupBlockWR.StateName, null);
            FMPopupBlockWR popup = (FMPopupBlockWR)PushState(requestData);
            popup.SetInfo(_targetChessman, reportName);
            return popup;
        }
        return null;
    }

    /// <summary>
    /// When the server data is null or has no design entry for its id, an error popup is shown
    /// instead and null is returned. Only the eDefault open area gets its own system camera and
    /// layer.
    /// </summary>
    public FMNationSkillInfoPopup PushNationSkillInfo(FMNationSkillServerData data, FMNationSkillInfoPopup.eOpenArea openType)
    {
        if (data == null)
        {
            Instance.PushPopupBasic1Btn(string.Empty, MBText.error_skill_info_popup, MBText.button_Confirm, 2, 34, false, true);
            return null;
        }

        FMNationSkillDesignData designData = MBDesignData.GetNationSkillData(data.id);
        if (designData == null)
        {
            Instance.PushPopupBasic1Btn(string.Empty, MBText.error_skill_info_popup, MBText.button_Confirm, 2, 34, false, true);
            return null;
        }

        MBUIStateMessage requestData = new MBUIStateMessage(FMNationSkillInfoPopup.StateName, null);
        FMNationSkillInfoPopup popup = (FMNationSkillInfoPopup)PushState(requestData);
        popup.SetData(data, openType);
        if (openType == FMNationSkillInfoPopup.eOpenArea.eDefault)
        {
            SetSystemPopup(popup);
        }
        return popup;
    }

    /// <summary>
    /// Both nation skill result popups only open in the nation skill manage scene and return null
    /// elsewhere.
    /// </summary>
    public FMNationSkillLevelUpPopup PushNationSkillLevelUp(FMNationSkillServerData data, bool bSuccess)
    {
        if (MBSceneManager.Instance().GetCurrentSceneState().m_eScene == MB_SCENE._300_NATION_SKILL_MANAGE)
        {
            MBUIStateMessage requestData = new MBUIStateMessage(FMNationSkillLevelUpPopup.StateName, null);
            FMNationSkillLevelUpPopup popup = (FMNationSkillLevelUpPopup)PushState(requestData);
            popup.SetData(data, bSuccess);
            return popup;
        }
        return null;
    }

    public FMNationSkillMergePopup PushNationSkillMerge(FMNationSkillServerData data)
    {
        if (MBSceneManager.Instance().GetCurrentSceneState().m_eScene == MB_SCENE._300_NATION_SKILL_MANAGE)
        {
            MBUIStateMessage requestData = new MBUIStateMessage(FMNationSkillMergePopup.StateName, null);
            FMNationSkillMergePopup popup = (FMNationSkillMergePopup)PushState(requestData);
            popup.SetData(data);
            return popup;
        }
        return null;
    }

    public FMNationSkillCollectionPopup PushNationSkillCollection()
    {
        MBUIStateMessage requestData = new MBUIStateMessage(FMNationSkillCollectionPopup.StateName, null);
        FMNationSkillCollectionPopup popup = (FMNationSkillCollectionPopup)PushState(requestData);
        popup.SetData();
        SetSystemPopup(popup);
        return popup;
    }

    public MBBasicBtn1Popup PushCredits()
    {
        MBUIStateMessage requestData = new MBUIStateMessage(MBBasicBtn1Popup.StateName_02, null);
        requestData.SetData(0, MBText.option_credit);
        requestData.SetData(1, MBText.credits);
        requestData.SetData(3, MBText.button_Confirm);

        MBBasicBtn1Popup popup = (MBBasicBtn1Popup)PushState(requestData);
        return popup;
    }

    public MBPackagePopup PushPackageShop()
    {
        MBUIStateMessage requestData = new MBUIStateMessage(MBPackagePopup.StateName, null);
        MBPackagePopup popup = (MBPackagePopup)PushState(requestData);
        return popup;
    }

    /// <summary>
    /// Returns null if this popup is already on top. The options go into both the message, at keys
    /// 0 to 4, and the popup's inventory fields directly. The inventory grid scroll is then reset
    /// with SetScroll(0, ...).
    /// </summary>
    public MBBuildingCardSellPopup PushBuildingCardSellPopup(MBUIBuildingCardInventory.InventoryType inventoryType, bool enableModeSell = false, bool enableButtonSellCancel = true, int preSelectionCount = 0, bool canUpgrade = false)
    {
        if (IsDuplicatePopup(MBBuildingCardSellPopup.StateName))
            return null;

        MBUIStateMessage requestData = new MBUIStateMessage(MBBuildingCardSellPopup.StateName, null);
        requestData.SetData(0, canUpgrade);
        requestData.SetData(1, (int)inventoryType);
        requestData.SetData(2, enableModeSell);
        requestData.SetData(3, enableButtonSellCancel);
        requestData.SetData(4, preSelectionCount);

        MBBuildingCardSellPopup popup = (MBBuildingCardSellPopup)PushState(requestData);
        popup.canUpgrade = canUpgrade;
        popup.visibleMoneyBar = true;
        popup.inventory.inventoryType = inventoryType;
        popup.inventory.enableModeSell = enableModeSell;
        popup.inventory.enableButtonSellCancel = enableButtonSellCancel;
        popup.inventory.preSelectionCountGradeLow = preSelectionCount;
        popup.inventory.visibleMaterialCard = true;
        popup.inventory.enableGroup = true;
        popup.inventory.inventoryGrid.SetScroll(0, false, false, 5f, null);
        return popup;
    }

    /// <summary>
    /// Overload that starts from a nation's deck with no main card and the main slot unlocked. The
    /// tab root is set to the same tab as the card deck type.
    /// </summary>
    public MBBuildingCardPowerUpPopup PushBuildingCardPowerUp(MB_NATION nationCode, MBBuildingCardPowerUpPopup.BUILDINGTAB_TYPE tabType = MBBuildingCardPowerUpPopup.BUILDINGTAB_TYPE.LEVEL_AND_GRADEUP, Action onClose = null)
    {
        if (IsDuplicatePopup(MBBuildingCardPowerUpPopup.StateName))
            return null;

        MBUIStateMessage requestData = new MBUIStateMessage(MBBuildingCardPowerUpPopup.StateName, null);
        MBBuildingCardPowerUpPopup popup = (MBBuildingCardPowerUpPopup)PushState(requestData);
        popup.onClose = onClose;
        popup.SetTargetDeckNation(nationCode);
        popup.SetMainCardSelection(null);
        popup.LockMainSlot(false);
        popup.ChangeCardDectType(tabType);
        popup.m_tabRoot.Set((int)tabType, false);
        popup.visibleMoneyBar = true;
        popup.transform.localPosition = new Vector3(12000f, 0f, 0f);

        // After the push, a count of 2 means only one other state is under this popup; in that
        // case the background widget's alpha is set to 0.9.
        if (Instance.m_sSceneState.Count == 2 && popup.m_objBG != null && popup.m_objBG.GetComponent<UIWidget>() != null)
        {
            popup.m_objBG.GetComponent<UIWidget>().alpha = 0.9f;
        }
        return popup;
    }

    /// <summary>
    /// Overload taking a card. The main slot is locked only when a card is given, so a pre-selected
    /// card cannot be swapped.
    /// </summary>
    public MBBuildingCardPowerUpPopup PushBuildingCardPowerUp(MBInfoCard mainBuildingCardInfo = null, MBBuildingCardPowerUpPopup.BUILDINGTAB_TYPE tabType = MBBuildingCardPowerUpPopup.BUILDINGTAB_TYPE.LEVEL_AND_GRADEUP, Action onClose = null)
    {
        if (IsDuplicatePopup(MBBuildingCardPowerUpPopup.StateName))
            return null;

        MBUIStateMessage requestData = new MBUIStateMessage(MBBuildingCardPowerUpPopup.StateName, null);
        MBBuildingCardPowerUpPopup popup = (MBBuildingCardPowerUpPopup)PushState(requestData);
        popup.onClose = onClose;
        popup.ChangeCardDectType(tabType);
        popup.visibleMoneyBar = true;
        popup.SetMainCardSelection(mainBuildingCardInfo);
        popup.transform.localPosition = new Vector3(12000f, 0f, 0f);
        popup.LockMainSlot(mainBuildingCardInfo != null);

        if (Instance.m_sSceneState.Count == 2 && popup.m_objBG != null && popup.m_objBG.GetComponent<UIWidget>() != null)
        {
            popup.m_objBG.GetComponent<UIWidget>().alpha = 0.9f;
        }
        return popup;
    }

    /// <summary>
    /// Each building card popup has a nation overload and a card overload; only the card overload
    /// accepts an onClose callback.
    /// </summary>
    public MBBuildingCardLevelUpPopup PushBuildingCardLevelUp(MB_NATION nationCode)
    {
        MBUIStateMessage requestData = new MBUIStateMessage(MBBuildingCardLevelUpPopup.StateName, null);
        MBBuildingCardLevelUpPopup popup = (MBBuildingCardLevelUpPopup)PushState(requestData);
        popup.SetMainCardSelection(nationCode);
        return popup;
    }

    public MBBuildingCardLevelUpPopup PushBuildingCardLevelUp(MBInfoCard mainBuildingCardInfo = null, Action onClose = null)
    {
        MBUIStateMessage requestData = new MBUIStateMessage(MBBuildingCardLevelUpPopup.StateName, null);
        MBBuildingCardLevelUpPopup popup = (MBBuildingCardLevelUpPopup)PushState(requestData);
        popup.onClose = onClose;
        popup.SetMainCardSelection(mainBuildingCardInfo);
        return popup;
    }

    public MBBuildingCardGradeUpPopup PushBuildingCardGradeUp(MB_NATION nationCode)
    {
        MBUIStateMessage requestData = new MBUIStateMessage(MBBuildingCardGradeUpPopup.StateName, null);
        MBBuildingCardGradeUpPopup popup = (MBBuildingCardGradeUpPopup)PushState(requestData);
        popup.SetMainCardSelection(nationCode);
        return popup;
    }

    public MBBuildingCardGradeUpPopup PushBuildingCardGradeUp(MBInfoCard mainBuildingCardInfo = null, Action onClose = null)
    {
        MBUIStateMessage requestData = new MBUIStateMessage(MBBuildingCardGradeUpPopup.StateName, null);
        MBBuildingCardGradeUpPopup popup = (MBBuildingCardGradeUpPopup)PushState(requestData);
        popup.onClose = onClose;
        popup.SetMainCardSelection(mainBuildingCardInfo);
        return popup;
    }

    public MBBuildingCardSkillUpPopup PushBuildingCardSkillUp(MB_NATION nationCode)
    {
        MBUIStateMessage requestData = new MBUIStateMessage(MBBuildingCardSkillUpPopup.StateName, null);
        MBBuildingCardSkillUpPopup popup = (MBBuildingCardSkillUpPopup)PushState(requestData);
        popup.SetMainCardSelection(nationCode);
        return popup;
    }

    public MBBuildingCardSkillUpPopup PushBuildingCardSkillUp(MBInfoCard mainBuildingCardInfo = null, Action onClose = null)
    {
        MBUIStateMessage requestData = new MBUIStateMessage(MBBuildingCardSkillUpPopup.StateName, null);
        MBBuildingCardSkillUpPopup popup = (MBBuildingCardSkillUpPopup)PushState(requestData);
        popup.onClose = onClose;
        popup.SetMainCardSelection(mainBuildingCardInfo);
        return popup;
    }

    public MBInviteFriendPopup PushInviteFriendPopup()
    {
        MBUIStateMessage requestData = new MBUIStateMessage(MBInviteFriendPopup.StateName, null);
        MBInviteFriendPopup popup = (MBInviteFriendPopup)PushState(requestData);
        return popup;
    }

    public Popup_Stat PushStatPopup(string title, List<int> listStat)
    {
        MBUIStateMessage requestData = new MBUIStateMessage(Popup_Stat.StateName, null);
        Popup_Stat popup = (Popup_Stat)PushState(requestData);
        popup.SetData(title, listStat);
        return popup;
    }

    public FMShopMonthPopup PushShopMonthPopup()
    {
        MBUIStateMessage requestData = new MBUIStateMessage(FMShopMonthPopup.StateName, null);
        FMShopMonthPopup popup = (FMShopMonthPopup)PushState(requestData);
        popup.SetData();
        popup.transform.parent = MBGlobal.Instance().m_MainFrame.transform.Find("GlobalUI");
        popup.transform.localScale = Vector3.one;
        return popup;
    }

    public FMShopPackagePopup PushShopPackagePopup(MBShopItem item, MBShopItem nextGroupItem)
    {
        MBUIStateMessage requestData = new MBUIStateMessage(FMShopPackagePopup.StateName, null);
        FMShopPackagePopup popup = (FMShopPackagePopup)PushState(requestData);
        popup.SetData(item, nextGroupItem);
        popup.transform.parent = MBGlobal.Instance().m_MainFrame.transform.Find("GlobalUI");
        popup.transform.localScale = Vector3.one;
        // The layer change to 10 is started as a coroutine on the main frame, not run at once, so
        // it happens at the end of the current frame.
        MBGlobal.Instance().m_MainFrame.StartCoroutine(co_SetLayerIncludeChild(popup.gameObject, 10));
        return popup;
    }

    /// <summary>
    /// Waits for the end of the frame, then sets the layer on go and its whole hierarchy as it is
    /// at that point.
    /// </summary>
    private IEnumerator co_SetLayerIncludeChild(GameObject go, int nLayer)
    {
        yield return new WaitForEndOfFrame();
        MBUtil.SetLayerIncludeChild(go, nLayer);
    }

    public FMShopPackagePopupView PushShopPackagePopupView(MBShopItem item)
    {
        MBUIStateMessage requestData = new MBUIStateMessage(FMShopPackagePopupView.StateName, null);
        FMShopPackagePopupView popup = (FMShopPackagePopupView)PushState(requestData);
        popup.SetData(item);
        popup.transform.parent = MBGlobal.Instance().m_MainFrame.transform.Find("GlobalUI");
        popup.transform.localScale = Vector3.one;
        return popup;
    }

    public FMShopSkillResultPopup PushShopSkillResultPopup(List<FMNationSkillServerData> listNationSkillBuyResult, string strEffectName, MBShopItem shopItem = null, bool isFreePack = false)
    {
        MBUIStateMessage requestData = new MBUIStateMessage(FMShopSkillResultPopup.StateName, null);
        FMShopSkillResultPopup popup = (FMShopSkillResultPopup)PushState(requestData);
        popup.SetData(listNationSkillBuyResult, strEffectName, shopItem, isFreePack);
        popup.transform.parent = MBGlobal.Instance().m_MainFrame.transform.Find("GlobalUI");
        popup.transform.localScale = Vector3.one;
        return popup;
    }

    /// <summary>
    /// Reuses an existing shop popup if possible. It tries the newest entry in
    /// MBShopPopup.listPopup first, then the shop kept by Scene400Store1, and pushes a new one only
    /// when neither exists. pushStack decides whether the store type is pushed onto the popup's own
    /// store history or replaces the current one.
    /// </summary>
    public MBShopPopup PushShopPopup(MBShopPopup.StorePopupType type, bool isSelfClosePopup = true, bool pushStack = false, bool bDeepLink = false)
    {
        MBShopPopup popup = null;
        if (MBShopPopup.listPopup.Count > 0)
        {
            popup = MBShopPopup.listPopup.Last();
        }

        if (popup == null)
        {
            if (Scene400Store1.m_shopPop != null)
            {
                // The store scene's shop is made visible and reused instead of being pushed onto
                // the stack again.
                Scene400Store1.SetVisibleShop(true, type, isSelfClosePopup);
                popup = Scene400Store1.m_shopPop;
            }
            else
            {
                MBUIStateMessage requestData = new MBUIStateMessage(MBShopPopup.StateName, null);
                popup = (MBShopPopup)PushState(requestData);
            }
        }

        popup.visibleMoneyBar = true;
        if (pushStack)
            popup.PushStore(type, isSelfClosePopup);
        else
            popup.ChangeStore(type, isSelfClosePopup);

        if (popup != null)
        {
            popup.transform.parent = MBGlobal.Instance().m_MainFrame.transform.Find("GlobalUI");
            popup.transform.localScale = Vector3.one;
            // The shop is moved under GlobalUI and its hierarchy to layer 10. Its depth is fixed
            // at 1200, or taken from the deep-link formula for deep-link opens.
            MBUtil.SetLayerIncludeChild(popup.gameObject, 10);
            if (!bDeepLink)
            {
                popup.UpdatePanelDepth(1200, -1);
            }
            else
            {
                int deepLinkCnt = popup.DeepLinkCnt;
                int setDepth = MBConst.DEFAULT_DEEP_LINK_PANEL_DEPTH + (deepLinkCnt * 100);
                popup.UpdatePanelDepth(setDepth, MBConst.DEFAULT_DEEP_LINK_SORTINGORDER);
            }
        }
        return popup;
    }

    public MBReceiveAllResultPopup PushReceiveAllResultPopup(List<MBRewardInfo> list, string textTitle)
    {
        if (IsDuplicatePopup(MBReceiveAllResultPopup.StateName))
            return null;

        // The number of reward types picks the layout. Above 4 uses StateName_02, 3 or 4 uses
        // StateName_01, and up to 2 uses the base prefab; e.g. 3 types give StateName_01 and 5
        // give StateName_02.
        int typeCount = MBUtil.GetMailRewardResultTypeCount(list);
        string strStateName = MBReceiveAllResultPopup.StateName;
        if (typeCount > 4)
            strStateName = MBReceiveAllResultPopup.StateName_02;
        else if (typeCount > 2)
            strStateName = MBReceiveAllResultPopup.StateName_01;

        MBUIStateMessage requestData = new MBUIStateMessage(strStateName, null);
        MBReceiveAllResultPopup popup = (MBReceiveAllResultPopup)PushState(requestData);
        popup.SetRewardInfo(list, textTitle);
        // The result popup gets a fixed depth of 4300 after the push.
        popup.UpdatePanelDepth(4300, -1);
        return popup;
    }

    public FMBadgePopup PushBadgeEventPopup(GameObject m_objIcon)
    {
        if (IsDuplicatePopup(FMPopupEvent.StateName))
            return null;

        MBUIStateMessage requestData = new MBUIStateMessage(FMBadgePopup.StateName, null);
        FMBadgePopup popup = (FMBadgePopup)PushState(requestData);
        popup.SetIcon(m_objIcon);
        return popup;
    }

    /// <summary>
    /// The event popup helpers below all return null without pushing when a popup of the same name
    /// is already on top, and otherwise push it with an empty message.
    /// </summary>
    public FMPopupEvent PushEventPopup()
    {
        if (IsDuplicatePopup(FMPopupEvent.StateName))
            return null;

        MBUIStateMessage requestData = new MBUIStateMessage(FMPopupEvent.StateName, null);
        FMPopupEvent popup = (FMPopupEvent)PushState(requestData);
        return popup;
    }

    public FMPopupEvent2 PushEvent2Popup()
    {
        if (IsDuplicatePopup(FMPopupEvent2.StateName_01))
            return null;

        MBUIStateMessage requestData = new MBUIStateMessage(FMPopupEvent2.StateName_01, null);
        FMPopupEvent2 popup = (FMPopupEvent2)PushState(requestData);
        return popup;
    }

    public FMGiftSlot PushSlotEventPopup()
    {
        if (IsDuplicatePopup(FMGiftSlot.StateName))
            return null;

        MBUIStateMessage requestData = new MBUIStateMessage(FMGiftSlot.StateName, null);
        FMGiftSlot popup = (FMGiftSlot)PushState(requestData);
        return popup;
    }

    public FMSlotEventResult PushSlotEventResultPopup()
    {
        if (IsDuplicatePopup(FMSlotEventResult.StateName))
            return null;

        MBUIStateMessage requestData = new MBUIStateMessage(FMSlotEventResult.StateName, null);
        FMSlotEventResult popup = (FMSlotEventResult)PushState(requestData);
        return popup;
    }

    public Popup_StarPoint_result PushStarPointResultPopup()
    {
        if (IsDuplicatePopup(Popup_StarPoint_result.StateName))
            return null;

        MBUIStateMessage requestData = new MBUIStateMessage(Popup_StarPoint_result.StateName, null);
        Popup_StarPoint_result popup = (Popup_StarPoint_result)PushState(requestData);
        return popup;
    }

    public FMReturnPopup PushReturnEventPopup()
    {
        if (IsDuplicatePopup(FMReturnPopup.StateName))
            return null;

        MBUIStateMessage requestData = new MBUIStateMessage(FMReturnPopup.StateName, null);
        FMReturnPopup popup = (FMReturnPopup)PushState(requestData);
        return popup;
    }

    public FMReturnAllPopup PushReturnAllEventPopup()
    {
        if (IsDuplicatePopup(FMReturnAllPopup.StateName))
            return null;

        MBUIStateMessage requestData = new MBUIStateMessage(FMReturnAllPopup.StateName, null);
        FMReturnAllPopup popup = (FMReturnAllPopup)PushState(requestData);
        return popup;
    }

    public Popup_StarPoint PushStarPointEventPopup()
    {
        if (IsDuplicatePopup(Popup_StarPoint.StateName))
            return null;

        MBUIStateMessage requestData = new MBUIStateMessage(Popup_StarPoint.StateName, null);
        Popup_StarPoint popup = (Popup_StarPoint)PushState(requestData);
        return popup;
    }

    public MBRankingRewardBoardPopup PushRankingRewardBoardPopup()
    {
        if (IsDuplicatePopup(MBRankingRewardBoardPopup.StateName))
            return null;

        MBUIStateMessage requestData = new MBUIStateMessage(MBRankingRewardBoardPopup.StateName, null);
        MBRankingRewardBoardPopup popup = (MBRankingRewardBoardPopup)PushState(requestData);
        return popup;
    }

    public MBWeeklyRankingResultPopup PushWeeklyRankingResultPopup()
    {
        if (IsDuplicatePopup(MBWeeklyRankingResultPopup.StateName))
            return null;

        MBUIStateMessage requestData = new MBUIStateMessage(MBWeeklyRankingResultPopup.StateName, null);
        MBWeeklyRankingResultPopup popup = (MBWeeklyRankingResultPopup)PushState(requestData);
        return popup;
    }

    public MBEventQueueInfoPopup PushEventQueueInfoPopup()
    {
        if (IsDuplicatePopup(MBEventQueueInfoPopup.StateName))
            return null;

        MBUIStateMessage requestData = new MBUIStateMessage(MBEventQueueInfoPopup.StateName, null);
        MBEventQueueInfoPopup popup = (MBEventQueueInfoPopup)PushState(requestData);
        return popup;
    }

    public MBInputCouponPopup PushInputCouponPopup()
    {
        MBUIStateMessage requestData = new MBUIStateMessage(MBInputCouponPopup.StateName, null);
        MBInputCouponPopup popup = (MBInputCouponPopup)PushState(requestData);
        return popup;
    }

    public MBSkillBookPopup PushSkillBookPopup()
    {
        MBUIStateMessage requestData = new MBUIStateMessage(MBSkillBookPopup.StateName, null);
        MBSkillBookPopup popup = (MBSkillBookPopup)PushState(requestData);
        CreateCamera(MB_CAMERA_LAYER.MB_UI, popup.transform);
        return popup;
    }

    public MBSearchFriendPopup PushSearchFriendPopup()
    {
        MBUIStateMessage requestData = new MBUIStateMessage(MBSearchFriendPopup.StateName, null);
        MBSearchFriendPopup popup = (MBSearchFriendPopup)PushState(requestData);
        return popup;
    }

    /// <summary>
    /// Loads the prefab under the given parent and returns its PopUpEventSet component, or null
    /// when loading fails. It does not use PushState, so this popup is not on the stack and is
    /// invisible to PopState and the name lookups. SaveOpenPopup is called whether or not the load
    /// succeeded.
    /// </summary>
    public PopUpEventSet PushPopUpEventSet(string name, GameObject parent)
    {
        string path = string.Format("{0}{1}", MBResConst.UI_POPUP_PATH, name);
        PopUpEventSet popup = null;
        GameObject popupObject = MBUtil.LoadPrefabOrigTransform(path, parent, true, 1);
        FMCharDiceEvent.SaveOpenPopup();
        if (popupObject != null)
        {
            popup = popupObject.GetComponent<PopUpEventSet>();
        }
        return popup;
    }

    /// <summary>
    /// The sell details go to SetData after the push, not into message keys. SetType(false) and the
    /// system popup setup run first.
    /// </summary>
    public MBBasicBtn2PopupSell PushPopupBasic2BtnSell(string sellTitle, string sellPrice, string sellWarning)
    {
        MBUIStateMessage requestData = new MBUIStateMessage(MBBasicBtn2PopupSell.StateName, null);
        requestData.SetData(3, MBText.button_Confirm);
        requestData.SetData(6, MBText.button_Cancel);

        MBBasicBtn2PopupSell popup = (MBBasicBtn2PopupSell)PushState(requestData);
        popup.SetType(false);
        SetSystemPopupForBasicN(popup);
        popup.SetData(sellTitle, sellPrice, sellWarning);
        return popup;
    }

    /// <summary>
    /// Skipped when the same popup is already on top; otherwise pushed and made a system popup with
    /// its own layer-31 camera.
    /// </summary>
    public FMCompetitionMatch PushCompetitionMatchPopup()
    {
        if (IsDuplicatePopup(FMCompetitionMatch.StateName))
            return null;

        MBUIStateMessage requestData = new MBUIStateMessage(FMCompetitionMatch.StateName, null);
        FMCompetitionMatch popup = (FMCompetitionMatch)PushState(requestData);
        SetSystemPopupForBasicN(popup);
        return popup;
    }

    public FMCompetitionBuyTicket PushCompetitionBuyTicketPopup(bool bIntentionToGamePlay = false)
    {
        if (IsDuplicatePopup(FMCompetitionBuyTicket.StateName))
            return null;

        MBUIStateMessage requestData = new MBUIStateMessage(FMCompetitionBuyTicket.StateName, null);
        FMCompetitionBuyTicket popup = (FMCompetitionBuyTicket)PushState(requestData);
        popup.IsIntentionToGamePlay = bIntentionToGamePlay;
        return popup;
    }

    public FMCompetitionWinStreake PushCompetitionWinStreakPopup()
    {
        if (IsDuplicatePopup(FMCompetitionWinStreake.StateName))
            return null;

        MBUIStateMessage requestData = new MBUIStateMessage(FMCompetitionWinStreake.StateName, null);
        FMCompetitionWinStreake popup = (FMCompetitionWinStreake)PushState(requestData);
        return popup;
    }

    /// <summary>
    /// Returns null while VIP is not open. An already-open VIP popup is told to start closing, and
    /// a new one is pushed at once. The new panel's sorting order (default 11) and depth 4201 are
    /// written directly on the UIPanel, not through UpdatePanelDepth.
    /// </summary>
    public Popup_VIP PushVIPPopup(bool bFirst = false, int nSortOrder = 11)
    {
        if (!MBGlobal.Instance().IsOpenVIP)
            return null;

        MBPopupLayer openPopup = GetLoadedPopup(Popup_VIP.StateName) as MBPopupLayer;
        if (openPopup != null)
        {
            openPopup.CloseStart();
        }

        MBUIStateMessage requestData = new MBUIStateMessage(Popup_VIP.StateName, null);
        Popup_VIP popup = (Popup_VIP)PushState(requestData);
        popup.SetVIPinfo(bFirst);
        popup.GetComponent<UIPanel>().sortingOrder = nSortOrder;
        popup.GetComponent<UIPanel>().depth = 4201;
        return popup;
    }
}
