/*
 * Keeps a stack of loaded UI scenes and runs every move between them through one pipeline. A
 * public entry point picks a change type and calls SwitchScene. SwitchScene checks the target,
 * runs an external preprocess coroutine, and lets the current scene refuse the change or delay it.
 * StartSwitchScene then either fades out or goes straight to OnFadeOutCompleted, which runs the
 * midprocess step and pushes, pops or replaces entries, loading Unity scenes through
 * LoadSceneAsync. OnSceneStart records the new top scene, hands over the saved request and
 * response messages, updates the top bar and common UI, and starts a countdown that LateUpdate
 * turns into an OnLevelWasActivated broadcast.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// A plain C# class, not a MonoBehaviour, so LateUpdate runs only when some owner calls it, and
/// every coroutine here is started on MBGlobal's main frame.
/// </summary>
public class MBSceneManager
{
    /// <summary>
    /// Created on the first Instance() call; SceneInitData resets the fields but keeps this same
    /// object.
    /// </summary>
    private static MBSceneManager _instance;

    public Action m_CB;
    const int levelActiveDelayCount = 3;	// 씬 변경후 레벨이 활성화 되었다는 전달하기 위한 지연 카운트
    /// <summary>
    /// OnSceneStart sets this to levelActiveDelayCount and LateUpdate takes one off per call, so
    /// with 3 the broadcast goes out on the third LateUpdate after the scene starts.
    /// </summary>
    int levelWasActived;

    /// <summary>
    /// OnSceneStart copies m_eCurrentScene here just before overwriting it.
    /// </summary>
    public MB_SCENE m_ePrevScene = MB_SCENE.NULL;
    /// <summary>
    /// Only OnSceneStart and SceneInitData assign this, so during a transition it still names the
    /// outgoing scene.
    /// </summary>
    public MB_SCENE m_eCurrentScene;
    /// <summary>
    /// Target of the accepted transition, set by SwitchScene after the current scene agrees;
    /// SwitchScene refuses a new request for this same id, so a repeated request during a
    /// transition is dropped. It is not cleared after the scene starts.
    /// </summary>
    public MB_SCENE m_eSceneToChange = MB_SCENE.NULL;
    public bool m_bChannelChange;
    /// <summary>
    /// -1 is the cleared value that SceneInitData restores, as it also does for the other public
    /// fields here.
    /// </summary>
    public int m_nOldChannel = -1;
    public int m_nOldLevel = -1;
    public MB_SCENE m_eSceneMoveResultToOther = MB_SCENE.NULL;
    public int m_nBanReason;
 
    /// <summary>
    /// Change type of the last accepted request; StartSwitchScene, OnFadeOutCompleted and
    /// OnSceneStart all read it later instead of taking it as a parameter.
    /// </summary>
    MB_SCENE_CHANGE_TYPE m_eSceneType;
    /// <summary>
    /// Set in StartSwitchScene from the target scene and sometimes forced to NONE there; FadeIn
    /// reads it after its delay to choose between a fade-in, SetBgAlpha(1f) and SceneIn.
    /// </summary>
    MB_SCENE_START_TYPE m_eSceneStartType;

    /// <summary>
    /// The response comes from the popped scene's m_msgResponse on POP and POP_TO_TOP; the request
    /// is stored by SwitchScene. OnSceneStart delivers each to the new top scene once and then
    /// clears it.
    /// </summary>
    private MBUIStateMessage _tempResponseData;
    private MBUIStateMessage _tempRequestData;

    /// <summary>
    /// Scene stack with index 0 as the active top and the last index as the bottom; OnSceneStart
    /// inserts at 0 and the pop paths remove from 0.
    /// </summary>
    public List<MBSceneUIState> m_lScene = new List<MBSceneUIState>();

    /// <summary>
    /// When true, SwitchScene pushes a waiting indicator before the change, and OnSceneStart pops
    /// it on arrival unless the scene reached is the game scene.
    /// </summary>
    public bool m_isPopWaiting;
 
    public MBSceneManager()
    { }
 
    public static MBSceneManager Instance()
    {
        if (_instance == null)
        {
            _instance = new MBSceneManager();
        }
        
        return _instance;
    }

    public MB_SCENE GetCurrentScene()
    {
        return m_eCurrentScene;
    }
    /// <summary>
    /// Empties the stack list without destroying the scene objects it held, and sets the current
    /// scene to _000_COMMON rather than NULL, so a later request for _000_COMMON is refused as a
    /// same-scene change.
    /// </summary>
    public void SceneInitData()
    {
        m_CB = null;
        levelWasActived = 0;

        m_eCurrentScene = MB_SCENE._000_COMMON;
        
        m_ePrevScene = MB_SCENE.NULL;
        m_eSceneToChange = MB_SCENE.NULL;
        m_bChannelChange = false;
        m_nOldChannel = -1;
        m_nOldLevel = -1;
        m_eSceneMoveResultToOther = MB_SCENE.NULL;

        m_nBanReason = 0;
        m_eSceneType = MB_SCENE_CHANGE_TYPE.NULL;
        m_eSceneStartType = MB_SCENE_START_TYPE.NONE;
        _tempResponseData = null;
        _tempRequestData = null;
        m_isPopWaiting = false;
        m_onSceneLoadStart = null;
        m_blnSceneChangeCompleted = false;
        if (m_lScene != null)
            m_lScene.Clear();

        _eCacheSceneToChange = MB_SCENE.NULL;
        _eCacheSceneType = MB_SCENE_CHANGE_TYPE.NULL;
        _CachetempRequestData = null;
    }

    #region 데이터처리
    public void AllListSceneClear()
    {
        m_lScene.Clear();
    }

    /// <summary>
    /// GetComponent returns the first MBSceneUIState on the top entry's object; with an empty stack
    /// the result is null.
    /// </summary>
    public MBSceneUIState GetCurrentSceneState()
    {
        if (m_lScene.Count > 0)
        {
            return m_lScene[0].GetComponent<MBSceneUIState>();
        }
        return null;
    }

    /// <summary>
    /// Searches from the top down, so if one id is on the stack twice the topmost entry wins;
    /// returns null when the id is absent or the stack is empty.
    /// </summary>
    public MBSceneUIState GetSceneState(MB_SCENE scene)
    {
        if (m_lScene.Count > 0)
        {
            for (int i = 0; i < m_lScene.Count; ++i)
            {
                if (m_lScene[i].m_eScene == scene)
                {
                    return m_lScene[i];
                }
            }
        }
        return null;
    }

    #endregion

    public MB_SCENE_START_TYPE IsCurrentSceneStartingType()
    {
        return IsStartingType(m_eCurrentScene);
    }

    /// <summary>
    /// Gives how each scene is entered: NONE skips the fade, FADEIN fades out and back in, and
    /// BLACK fades out but on arrival only calls SetBgAlpha(1f). Any id not listed, such as
    /// _010_MAIN_MENU_RANKING, falls back to FADEIN.
    /// </summary>
    public MB_SCENE_START_TYPE IsStartingType(MB_SCENE eScene)
    {
        switch (eScene)
        {
            case MB_SCENE._000_COMMON: return MB_SCENE_START_TYPE.NONE;
            case MB_SCENE._002_TITLE: return MB_SCENE_START_TYPE.FADEIN;
            case MB_SCENE._010_MAIN_MENU: return MB_SCENE_START_TYPE.FADEIN;
            case MB_SCENE._012_WAIT_ROOM: return MB_SCENE_START_TYPE.FADEIN;
            case MB_SCENE._013_GAME: return MB_SCENE_START_TYPE.BLACK;
            case MB_SCENE._014_CARD_VIEW: return MB_SCENE_START_TYPE.FADEIN;
            case MB_SCENE._016_CARD_INFO: return MB_SCENE_START_TYPE.FADEIN;
            case MB_SCENE._021_CARD_DECK: return MB_SCENE_START_TYPE.FADEIN;
            case MB_SCENE._100_CHARACTER_MANAGE: return MB_SCENE_START_TYPE.FADEIN;
            case MB_SCENE._200_DICE_MANAGE: return MB_SCENE_START_TYPE.FADEIN;
            case MB_SCENE._401_STORE_CHARACTER: return MB_SCENE_START_TYPE.NONE;
            case MB_SCENE._402_STORE_BUILDING: return MB_SCENE_START_TYPE.NONE;
            case MB_SCENE._403_STORE_ENERGY: return MB_SCENE_START_TYPE.NONE;
            case MB_SCENE._404_STORE_GOLD: return MB_SCENE_START_TYPE.NONE;
            case MB_SCENE._405_STORE_GEM: return MB_SCENE_START_TYPE.NONE;
            case MB_SCENE._500_MAILBOX: return MB_SCENE_START_TYPE.NONE;
            case MB_SCENE._510_INVITE_FRIENDS: return MB_SCENE_START_TYPE.NONE;
            case MB_SCENE._520_MISSION_TODAY: return MB_SCENE_START_TYPE.NONE;
            case MB_SCENE._530_SYSTEM_SETTING: return MB_SCENE_START_TYPE.NONE;
            case MB_SCENE._540_MISSION_FRIEND: return MB_SCENE_START_TYPE.NONE;
            case MB_SCENE._LOADING: return MB_SCENE_START_TYPE.FADEIN;
            case MB_SCENE._017_RESULT: return MB_SCENE_START_TYPE.NONE;
            case MB_SCENE._300_NATION_SKILL_MANAGE: return MB_SCENE_START_TYPE.FADEIN;
            case MB_SCENE._030_COMPETITION: return MB_SCENE_START_TYPE.FADEIN;
        }
        return MB_SCENE_START_TYPE.FADEIN;
    }
    
    /// <summary>
    /// Scene 이름 받기
    /// </summary>
    public string GetSceneName(MB_SCENE eScene)
    {
        // The name is used both to load the Unity scene and, in OnSceneStart, to find the root
        // object that carries its MBSceneUIState; any unlisted id gives null, which
        // OnFadeOutCompleted treats as an error.
        switch (eScene)
        {
            case MB_SCENE._000_COMMON: return "Scene_000_Common";
            case MB_SCENE._002_TITLE: return "Scene_002_Title";
            case MB_SCENE._010_MAIN_MENU: return "Scene_010_MainMenu";
            case MB_SCENE._012_WAIT_ROOM: return "Scene_012_WaitRoom";
            case MB_SCENE._013_GAME: return "Scene_013_Game";
            case MB_SCENE._014_CARD_VIEW: return "Scene_014_CardView";
            case MB_SCENE._016_CARD_INFO: return "Scene_016_CardInfo";
            // The name depends on the static isTestCardDeckScene flag, so GetSceneByName maps back
            // to _021_CARD_DECK only the name that is selected at the time of the call.
            case MB_SCENE._021_CARD_DECK: return isTestCardDeckScene?"Scene_021_CardDeck6":"Scene_021_CardDeck"; //덱업
            case MB_SCENE._100_CHARACTER_MANAGE: return "Scene_100_CharacterManage_new";
            case MB_SCENE._200_DICE_MANAGE: return "Scene_200_DiceManage";
            case MB_SCENE._401_STORE_CHARACTER: return "Scene_401_StoreCharacter1";
            case MB_SCENE._402_STORE_BUILDING: return "Scene_402_StoreBuilding1";
            case MB_SCENE._403_STORE_ENERGY:
                return "Scene_403_StoreEnergy";
            case MB_SCENE._404_STORE_GOLD:
                return "Scene_404_StoreGold";
            case MB_SCENE._405_STORE_GEM:
                return "Scene_405_StoreGem";
            case MB_SCENE._500_MAILBOX: return "Scene_500_MailBox";
            case MB_SCENE._510_INVITE_FRIENDS: return "Scene_510_InviteFriends";
            case MB_SCENE._520_MISSION_TODAY: return "Scene_520_MissionToday";
            case MB_SCENE._530_SYSTEM_SETTING: return "Scene_530_SystemSetting";
            case MB_SCENE._540_MISSION_FRIEND: return "Scene_540_MissionFriend";
            case MB_SCENE._LOADING: return "Scene_Loading";
            case MB_SCENE._017_RESULT: return "Scene_017_Result";
            case MB_SCENE._300_NATION_SKILL_MANAGE: return "Scene_300_SkillManage";
            case MB_SCENE._030_COMPETITION: return "Scene_030_Competition";
        }
        return null;
    }

    public MB_SCENE GetSceneByName(string strName)
    {
        if (strName == null)
            return MB_SCENE.NULL;

        // Scans every id from 0 up to MAX_COUNT and compares it with GetSceneName using a
        // case-sensitive string.Compare; the first match wins, and an unknown name gives NULL.
        for (int i = 0; i < (int)MB_SCENE.MAX_COUNT; ++i)
        {
            MB_SCENE eScene = (MB_SCENE)i;
            if (string.Compare(GetSceneName(eScene), strName) == 0)
            {
                return eScene;
            }
        }
        return MB_SCENE.NULL;
    }

    /// <summary>
    /// The entry points differ only in what they pass to SwitchScene. Loading replaces the stack
    /// with no wait indicator and no fade-out, WithoutWaiting replaces it without the indicator,
    /// and ChangeScene uses the defaults.
    /// </summary>
    public void ChangeSceneByLoading(MB_SCENE eScene, MBUIStateMessage requestMsg = null)
    {
        SwitchScene(eScene, MB_SCENE_CHANGE_TYPE.CHANGE, requestMsg, false, true);
    }
    public void ChangeSceneWithoutWaiting(MB_SCENE eScene, MBUIStateMessage requestMsg = null)
    {
        SwitchScene(eScene, MB_SCENE_CHANGE_TYPE.CHANGE, requestMsg, false);
    }
    public void ChangeScene(MB_SCENE eScene, MBUIStateMessage requestMsg = null)
    {
        SwitchScene(eScene, MB_SCENE_CHANGE_TYPE.CHANGE, requestMsg);
    }
    /// <summary>
    /// Pushes onto the stack; skipFadeOut is passed as isByLoading, so StartSwitchScene goes
    /// straight to OnFadeOutCompleted.
    /// </summary>
    public void AddScene(MB_SCENE eScene, MBUIStateMessage requestMsg = null, bool skipFadeOut = false)
    {
        SwitchScene(eScene, MB_SCENE_CHANGE_TYPE.ADD, requestMsg, true, skipFadeOut);
    }
    /// <summary>
    /// Loads like AddScene, but OnSceneStart keeps the covered scene active with its touch block
    /// shown underneath.
    /// </summary>
    public void AddScenePopup(MB_SCENE eScene, MBUIStateMessage requestMsg = null, bool skipFadeOut = false)
    {
        SwitchScene(eScene, MB_SCENE_CHANGE_TYPE.POPUP_ADD, requestMsg, true, skipFadeOut);
    }
    /// <summary>
    /// The new scene loads additively and the current one is destroyed and unloaded only after that
    /// load ends, so the replaced scene stays in place while loading.
    /// </summary>
    public void TopChangeScene(MB_SCENE eScene, MBUIStateMessage requestMsg = null)
    {
        SwitchScene(eScene, MB_SCENE_CHANGE_TYPE.POP_AND_ADD, requestMsg);
    }
    /// <summary>
    /// Needs at least two entries; the target is the entry just below the top. It returns true once
    /// the request is handed to SwitchScene, even if it is rejected or preprocessing fails later.
    /// </summary>
    public bool PopScene(MBUIStateMessage requestMsg = null)
    {
        if (m_lScene.Count <= 1)
        {
            Debug.Log("Scene Count Error(0):" + m_lScene.Count);
            return false;
        }

        SwitchScene(m_lScene[1].m_eScene, MB_SCENE_CHANGE_TYPE.POP, requestMsg);

        return true;
    }
    /// <summary>
    /// Loads eScene additively, then destroys every entry except the bottom one before OnSceneStart
    /// pushes eScene above it.
    /// </summary>
    public void PopSceneToTopAndAddScene(MB_SCENE eScene, MBUIStateMessage requestMsg = null)
    {
        if (m_lScene.Count <= 1)
        {
            Debug.Log("Scene Count Error(1):" + m_lScene.Count);
            return;
        }
        SwitchScene(eScene, MB_SCENE_CHANGE_TYPE.POP_TO_TOP_AND_ADD, requestMsg);
    }
    //stack추가시 stack전체를 홈화면으로 돌려준 후 추가
    public void PopSceneToTop(MBUIStateMessage requestMsg = null)
    {
        if (m_lScene.Count <= 1)
        {
            Debug.Log("Scene Count Error(2):" + m_lScene.Count);
            return;
        }
        // The target is the bottom entry. For example, a stack of [C, B, A] (top first) targets A,
        // and the POP_TO_TOP branch later destroys C and B so that A is on top again.
        SwitchScene(m_lScene[m_lScene.Count - 1].m_eScene, MB_SCENE_CHANGE_TYPE.POP_TO_TOP, requestMsg);
    }

    /// <summary>
    /// Holds the last request that passed preprocessing while the current scene's CanFinishScene
    /// refuses it; it is cleared once a scene change goes ahead.
    /// </summary>
    private MB_SCENE _eCacheSceneToChange;
    private MB_SCENE_CHANGE_TYPE _eCacheSceneType;
    private MBUIStateMessage _CachetempRequestData;
    /// <summary>
    /// Replays the cached request with the default flags (wait indicator on, fade not skipped),
    /// whatever the original call used; with nothing cached the id is NULL and SwitchScene rejects
    /// it.
    /// </summary>
    public void PushCachedScene()
    {
        SwitchScene(_eCacheSceneToChange, _eCacheSceneType, _CachetempRequestData);
    }

    /// <summary>
    /// Checks the request, then continues only inside the PreprocessScene callback; the request is
    /// dropped without an error if preprocessing fails or the current scene's CanFinishScene
    /// returns false.
    /// </summary>
    private void SwitchScene(MB_SCENE eScene, MB_SCENE_CHANGE_TYPE eType, MBUIStateMessage requestMsg, bool isPopWait = true, bool isByLoading = false)
    {
        m_isPopWaiting = isPopWait;
        // Moving from the wait room or competition into the game, and any move out of the result
        // scene, turns the wait indicator off whatever isPopWait says.
        if (((m_eCurrentScene == MB_SCENE._012_WAIT_ROOM || m_eCurrentScene == MB_SCENE._030_COMPETITION) && eScene == MB_SCENE._013_GAME) || m_eCurrentScene == MB_SCENE._017_RESULT)
        {
            m_isPopWaiting = false;
        }

         
        // Ids outside the enum's valid range, the current scene and the target already in progress
        // are each only logged and ignored.
        if(eScene <= MB_SCENE.NULL || eScene >= MB_SCENE.MAX_COUNT)
        {
            Debug.LogError("SwitchSceneCheckPossible Error:" + eScene);
            return;
        }

        if (eScene == GetCurrentScene())
        {
            Debug.LogError("SwitchSceneCheckPossible Error : changeSameScene" + eScene);
            return;
        }
        if (eScene == m_eSceneToChange)
        {
            Debug.LogError("SwitchSceneCheckPossible Error:changeSameSceneTo" + eScene);
            return;
        }

        
        if (MBGlobal.Instance().m_MainFrame != null)
        {
            // The achievement object on the main frame is hidden before any transition begins.
            MBGlobal.Instance().m_MainFrame.m_goGoAchievement.SetActive(false);
        }

        MBGlobal.Instance().m_MainFrame.StartCoroutine(MBSceneProcess.PreprocessScene(eScene, m_eCurrentScene, isPreprocessSuccess =>
            {
                if (!isPreprocessSuccess) return;

                // The request is cached before the CanFinishScene check, so that if the check
                // refuses, PushCachedScene can retry it later.
                _eCacheSceneToChange = eScene;
                _eCacheSceneType = eType;
                _CachetempRequestData = requestMsg;

                float delay = 0f;

                // 씬 변경시 현재 씬아 유효한지 체크
                if (GetCurrentSceneState() != null)
                {
                    // Returning here leaves m_eSceneToChange and m_eSceneType as they were, and
                    // the cache keeps the request.
                    if (!GetCurrentSceneState().CanFinishScene()) return;

                    if (m_isPopWaiting)
                    {
                        MBGlobal.Instance().m_MainFrame.PushWaiting();
                    }
                    // The outgoing scene returns how many seconds its exit needs, and
                    // StartSwitchScene waits that long; with no current scene the delay stays 0.
                    delay = GetCurrentSceneState().ChangeSceneUiState(m_eCurrentScene, eScene, eType);
                }

                _eCacheSceneToChange = MB_SCENE.NULL;
                _eCacheSceneType = MB_SCENE_CHANGE_TYPE.NULL;
                _CachetempRequestData = null;

                // Commits the transition; the later steps read these fields, not the parameters.
                m_eSceneToChange = eScene;
                m_eSceneType = eType;
                _tempRequestData = requestMsg;

                MBGlobal.Instance().m_MainFrame.StartCoroutine(StartSwitchScene(delay, isByLoading));
            }));
    }

    /// <summary>
    /// After the outgoing scene's delay, either skips the fade-out (skipFadeOut or a NONE target)
    /// or fades out first, unless one of the shortcuts below applies.
    /// </summary>
    private IEnumerator StartSwitchScene(float delay, bool skipFadeOut)
    {
        yield return new WaitForSeconds(delay);

        m_eSceneStartType = IsStartingType(m_eSceneToChange);
        
        if (skipFadeOut)
        {
            OnFadeOutCompleted();
            yield break;
        }

        switch (m_eSceneStartType)
        {
            case MB_SCENE_START_TYPE.FADEIN:
            case MB_SCENE_START_TYPE.BLACK:

                // Popping back from a scene whose own type is NONE skips the fade-out and also the
                // later fade-in. For example, a POP from _500_MAILBOX (NONE) to _010_MAIN_MENU
                // (FADEIN) goes in with no fade.
                if (m_eSceneType == MB_SCENE_CHANGE_TYPE.POP || m_eSceneType == MB_SCENE_CHANGE_TYPE.POP_TO_TOP)
                {
                    if (IsStartingType(m_eCurrentScene) == MB_SCENE_START_TYPE.NONE)
                    {
                        m_eSceneStartType = MB_SCENE_START_TYPE.NONE;
                        OnFadeOutCompleted();
                        break;
                    }
                }

                // Leaving the game scene while MBGlobal's IsDirectLogin is set also skips both
                // fades.
                if (m_eCurrentScene == MB_SCENE._013_GAME && MBGlobal.Instance().IsDirectLogin)
                {
                    m_eSceneStartType = MB_SCENE_START_TYPE.NONE;
                    OnFadeOutCompleted();
                }
                else
                {
                    // The fade-out shows the waiting animation when moving into the game from the
                    // wait room, competition or title; for the title, the regular waiting
                    // indicator is hidden first.
                    bool showWaitingAnimation = ((m_eCurrentScene == MB_SCENE._012_WAIT_ROOM || m_eCurrentScene == MB_SCENE._030_COMPETITION) && m_eSceneToChange == MB_SCENE._013_GAME);

                    if (m_eCurrentScene == MB_SCENE._002_TITLE && m_eSceneToChange == MB_SCENE._013_GAME)
                    {
                        showWaitingAnimation = true;
                        MBGlobal.Instance().m_MainFrame.HideWaiting();
                    }

                    // OnFadeOutCompleted is the callback, so loading starts only after the
                    // fade-out has finished.
                    MBGlobal.Instance().m_MainFrame.StartFadeOut(OnFadeOutCompleted, showWaitingAnimation);
                }
                break;
            case MB_SCENE_START_TYPE.NONE:
                OnFadeOutCompleted();
                break;
        }
    }

    public void LateUpdate()
    {
        // Nothing happens while the counter is 0; when it reaches 0 the current scene id is
        // broadcast to the top scene's object tree and to the common UI, and an empty stack at
        // that moment drops the broadcast.
        if (levelWasActived > 0)
        {
            levelWasActived--;
            if (levelWasActived == 0)
            {
                if (m_lScene.Count > 0)
                {
                    m_lScene[0].BroadcastMessage("OnLevelWasActivated", GetCurrentScene(), SendMessageOptions.DontRequireReceiver);
                    if (MBCommonUIManager.Instance != null)
                    {
                        MBCommonUIManager.Instance.BroadcastMessage("OnLevelWasActivated", GetCurrentScene(), SendMessageOptions.DontRequireReceiver);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Second half of a transition: it checks the target again, works out the loading settings, and
    /// inside the midprocess callback applies the stack change for m_eSceneType.
    /// </summary>
    void OnFadeOutCompleted()
    {
        String strSceneName = GetSceneName(m_eSceneToChange);
        // Also catches ids that pass the range check but have no scene name.
        if (m_eSceneToChange <= MB_SCENE.NULL || m_eSceneToChange >= MB_SCENE.MAX_COUNT || strSceneName == null)
        {
            Debug.Log("SwitchScene Error:" + m_eSceneToChange);
            return;
        }

        // Pop types need an entry below the top, and the stack may have changed since the request
        // was accepted.
        if (m_eSceneType == MB_SCENE_CHANGE_TYPE.POP || m_eSceneType == MB_SCENE_CHANGE_TYPE.POP_AND_ADD || m_eSceneType == MB_SCENE_CHANGE_TYPE.POP_TO_TOP)
        {
            if (m_lScene.Count <= 1)
            {
                Debug.Log("Scene Count Error(3):" + m_lScene.Count);
                return;
            }
        }

        //waitroom 이나 게임씬 일땐 게임으로갈때 로딩화면 무조건
        float minimumLoadingTime = 0f;
        // Only a move from the wait room or competition into the game sets
        // MBConst.MINIMUM_SCENE_LOADING_TIME. Leaving the game sets bFirstRemoveInGame, which only
        // the CHANGE branch passes on, so the game scene is unloaded before the next one loads.
        bool bFirstRemoveInGame = false;
        if (m_eCurrentScene == MB_SCENE._012_WAIT_ROOM || m_eCurrentScene == MB_SCENE._030_COMPETITION)
        {
            if (m_eSceneToChange == MB_SCENE._013_GAME)
            {
                minimumLoadingTime = MBConst.MINIMUM_SCENE_LOADING_TIME;
            }
        }
        if (m_eCurrentScene == MB_SCENE._013_GAME)
        {
            bFirstRemoveInGame = true;
        }

        // Called for every transition that gets this far, before midprocessing starts.
        MBEventQueueIngameInvite.Reset2();

        MBGlobal.Instance().m_MainFrame.StartCoroutine(MBSceneProcess.midprocessScene(m_eSceneToChange, m_eCurrentScene, isPreprocessSuccess =>
        {
            // Stays false until OnSceneStart finishes the change and sets it back to true.
            m_blnSceneChangeCompleted = false;
            MBUIStateManager.Instance.ClearState();
            switch (m_eSceneType)
            {
                case MB_SCENE_CHANGE_TYPE.CHANGE:
                    {
                        // A single-mode load replaces every loaded scene, so the list is emptied
                        // and the new scene becomes its only entry.
                        m_lScene.Clear();
                        MBGlobal.Instance().m_MainFrame.StartCoroutine(LoadSceneAsync(strSceneName, false, null, minimumLoadingTime, null, bFirstRemoveInGame));

                        break;
                    }
                case MB_SCENE_CHANGE_TYPE.ADD:
                    {
                        // ADD and POPUP_ADD load the same way; they differ only in OnSceneStart,
                        // which keeps the covered scene active for POPUP_ADD.
                        MBGlobal.Instance().m_MainFrame.StartCoroutine(LoadSceneAsync(strSceneName, true, null, minimumLoadingTime));
                        break;
                    }
                case MB_SCENE_CHANGE_TYPE.POPUP_ADD:
                    {
                        MBGlobal.Instance().m_MainFrame.StartCoroutine(LoadSceneAsync(strSceneName, true, null, minimumLoadingTime));
                        break;
                    }
                case MB_SCENE_CHANGE_TYPE.POP_AND_ADD:
                    {
                        Action AD = delegate()
                        {
                            DestroyScene(m_eCurrentScene);
                        };
                        MBGlobal.Instance().m_MainFrame.StartCoroutine(LoadSceneAsync(strSceneName, true, AD, minimumLoadingTime));
                        break;
                    }
                case MB_SCENE_CHANGE_TYPE.POP:
                    {
                        // Loads nothing, because the scene below is already loaded: the top's
                        // response is saved for it, the top is destroyed and unloaded by id, and
                        // OnSceneStart and FadeIn run at once.
                        _tempResponseData = m_lScene[0].m_msgResponse;
                        DestroyScene(m_eCurrentScene);
                        OnSceneStart(m_eSceneToChange);
                        FadeIn();
                        break;
                    }
                case MB_SCENE_CHANGE_TYPE.POP_TO_TOP:
                    {
                        // stack 전체를 강제로 home 화면으로 돌려주는 상태 변경.
                        _tempResponseData = m_lScene[0].m_msgResponse;
                        // Destroys entries from index 0 until only the bottom one is left;
                        // DestroyScene(int) removes the objects but leaves their Unity scenes
                        // loaded.
                        while (m_lScene.Count > 1)
                        {
                            DestroyScene(0);
                        }
                        OnSceneStart(m_eSceneToChange);
                        FadeIn();
                        break;
                    }
                case MB_SCENE_CHANGE_TYPE.POP_TO_TOP_AND_ADD:
                    {
                        // Same clearing as POP_TO_TOP, but deferred until the additive load ends,
                        // so the old stack stays in place while the new scene loads.
                        Action AD = delegate()
                        {
                            while (m_lScene.Count > 1)
                            {
                                DestroyScene(0);
                            }
                        };
                        MBGlobal.Instance().m_MainFrame.StartCoroutine(LoadSceneAsync(strSceneName, true, AD, minimumLoadingTime));
                        break;
                    }
            }
        }));
    }

    /// <summary>
    /// Object.Destroy takes effect at the end of the frame, but the list entry is removed at once;
    /// the Unity scene that held the object stays loaded. The new top entry and the common UI then
    /// refresh their appear effect if they have one.
    /// </summary>
    void DestroyScene(int index)
    {
        UnityEngine.Object.Destroy(m_lScene[index].gameObject);
        m_lScene.RemoveAt(index);
        if (m_lScene.Count > 0)
        {
            if (m_lScene[0].GetComponent<MBUIStateEffectAppear>())
            {
                m_lScene[0].GetComponent<MBUIStateEffectAppear>().UpdateAppear();
            }
            if (MBCommonUIManager.Instance != null && MBCommonUIManager.Instance.GetComponent<MBUIStateEffectAppear>() != null)
            {
                MBCommonUIManager.Instance.GetComponent<MBUIStateEffectAppear>().UpdateAppear();
            }
        }
    }

    /// <summary>
    /// Removes the first entry with this id, counting from the top, and unloads its Unity scene by
    /// name; it does nothing if the id is not on the stack.
    /// </summary>
    void DestroyScene(MB_SCENE eSceneType)
    {
        for (int i = 0; i < m_lScene.Count; ++i)
        {
            if (m_lScene[i].m_eScene == eSceneType)
            {
                DestroyScene(i);
                SceneManager.UnloadScene(GetSceneName(eSceneType));
                return;
            }
        }
    }

    /// <summary>
    /// Loads a scene and finishes the transition in this order: an optional game-scene unload, the
    /// load, a pause up to minimumLoadingTime, onLoaded, OnSceneStart and FadeIn. For example, with
    /// a 2.0 s minimum and a 0.5 s load it waits 1.5 s more, and after a 3 s load it does not wait.
    /// </summary>
    public System.Collections.IEnumerator LoadSceneAsync(string strSceneName, bool bAdditive = false, Action onLoaded = null, float minimumLoadingTime= 0.0f, Action onComplet = null, bool inGameToOther = false)
    {
        if (strSceneName == null) yield break;

        float currentTime = Time.unscaledTime; 


        if (inGameToOther)
        {
            //인게임 제거
            AsyncOperation operGameScene = SceneManager.UnloadSceneAsync(GetSceneName(MB_SCENE._013_GAME));
            // A null operation is skipped instead of being waited on.
            if (operGameScene != null)
            {
                Debug.Log("### LoadSceneAsync: InGame Unloading...");
                yield return operGameScene;
            }            
            // Asset cleanup and GC run here, before the load, when leaving the game, and after the
            // load in all other cases.
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
        }

        AsyncOperation operation = null;

        if (bAdditive)
        {
            operation = SceneManager.LoadSceneAsync(strSceneName, LoadSceneMode.Additive);   
        }
        else
        {
            operation = SceneManager.LoadSceneAsync(strSceneName);
        }

        if (m_onSceneLoadStart != null)
        {
            // The hook gets the pending operation before it is waited on.
            m_onSceneLoadStart.Invoke(operation);
        }

        yield return operation;

        float loadingTime = Time.unscaledTime - currentTime;
        float delayAfterLoadLevel = (minimumLoadingTime) - (loadingTime);
        if (delayAfterLoadLevel > 0)
        {
            yield return new WaitForSeconds(delayAfterLoadLevel);
        }
        if (onLoaded != null)
        {
            onLoaded.Invoke();
        }
        
        // The id is recovered from the name, which works only while GetSceneByName maps the name
        // back, including the card deck name chosen by isTestCardDeckScene.
        OnSceneStart(GetSceneByName(strSceneName));

        // FadeIn passes onComplet on only for FADEIN; with BLACK, NONE or a top scene that skips
        // fade-in it is never called.
        FadeIn(onComplet);

        if (!inGameToOther)
        {
            Resources.UnloadUnusedAssets();
            GC.Collect();
        }
    }

    /// <summary>
    /// Makes eScene current. It hides the old top and pushes the new scene's component found by
    /// name. It then activates it, delivers the pending messages, updates the top bar and common
    /// UI, and restarts the activation countdown.
    /// </summary>
    public void OnSceneStart(MB_SCENE eScene)
    {
        Resources.UnloadUnusedAssets();

        Debug.Log("eScene" + eScene) ;

        String strSceneName = GetSceneName(eScene);

        if (m_lScene.Count > 0 && m_lScene[0] != null)
        {
            // The old top is hidden first; for POPUP_ADD it is switched back on with its touch
            // block shown, so it stays visible under the popup.
            m_lScene[0].gameObject.SetActive(false);

            if (MBTopInfomation.Instance != null)
            {
                // When leaving the main menu, the top bar layout depends on the target: kAll for
                // the main menu, wait room and competition, kAddBuilding for the card deck, and
                // kDefault otherwise.
                if (m_lScene[0] is Scene010MainMenu)
                {
                    switch (eScene)
                    {
                        case MB_SCENE._010_MAIN_MENU:
                        case MB_SCENE._012_WAIT_ROOM:
                        case MB_SCENE._030_COMPETITION:
                            {
                                MBTopInfomation.Instance.SetType(MBTopInfomation.eType.kAll);
                            }
                            break;
                        case MB_SCENE._021_CARD_DECK:
                            {
                                MBTopInfomation.Instance.SetType(MBTopInfomation.eType.kAddBuilding);
                            }
                            break;
                        default:
                            {
                                MBTopInfomation.Instance.SetType(MBTopInfomation.eType.kDefault);
                            }
                            break;
                    }
                }
            }

            if (m_eSceneType == MB_SCENE_CHANGE_TYPE.POPUP_ADD)
            {
                m_lScene[0].gameObject.SetActive(true);
                m_lScene[0].m_touchBlock.gameObject.SetActive(true);
            }
        }

        if (m_eSceneType != MB_SCENE_CHANGE_TYPE.POP || m_eSceneType != MB_SCENE_CHANGE_TYPE.POP_TO_TOP)
        {
            //씬 캐싱
            MBSceneUIState scene = null;
            // The root object must have the same name as the Unity scene; if it is not found or
            // has no MBSceneUIState, nothing is pushed, and the steps below act on whatever entry
            // is at index 0.
            GameObject objParent = GameObject.Find(strSceneName);
            if (objParent != null)
            {
                scene = objParent.GetComponent<MBSceneUIState>();
            }

            if (scene != null)
            {
                // Writing the id onto the component lets GetSceneState and DestroyScene find this
                // entry by id later.
                scene.m_eScene = eScene;
                m_lScene.Insert(0, scene);
                if (m_lScene.Count > 1 && m_lScene[1] != null)
                {
                    Debug.Log(string.Format("OnSceneStart {0}", m_lScene[1].name));

                    // The newly covered scene and the common UI refresh their appear effect.
                    MBUIStateEffectAppear appear = m_lScene[1].GetComponent<MBUIStateEffectAppear>();
                    if (appear != null)
                    {
                        //최상단의 1단계의 상태가 바뀔수 있는 경우(ex:주차한 녀석들 체크 여부)
                        if (m_lScene[1].GetComponent<MBUIStateEffectAppear>())
                        {
                            m_lScene[1].GetComponent<MBUIStateEffectAppear>().UpdateAppear();
                        }
                    }

                    if (MBCommonUIManager.Instance != null && MBCommonUIManager.Instance.GetComponent<MBUIStateEffectAppear>() != null)
                    {
                        MBCommonUIManager.Instance.GetComponent<MBUIStateEffectAppear>().UpdateAppear();
                    }
                }
            }
        }

        if (m_lScene.Count > 0 && m_lScene[0] != null)
        {
            // Puts the scene name on the top scene's response message; on a later POP this is the
            // message the revealed scene gets.
            m_lScene[0].m_msgResponse.m_stateName = strSceneName;
            m_lScene[0].gameObject.SetActive(true);

            if (m_lScene[0].m_touchBlock != null)
            {
                m_lScene[0].m_touchBlock.gameObject.SetActive(false);
            }

            // Restarts the countdown, so a second scene start within three LateUpdate calls delays
            // the broadcast instead of sending two.
            levelWasActived = levelActiveDelayCount;

            if (m_lScene[0] is Scene010MainMenu || eScene == MB_SCENE._012_WAIT_ROOM || eScene == MB_SCENE._030_COMPETITION)
            {
                // The second argument is true only when arriving from the title or the game scene.
                MBTopInfomation.Instance.SetType(MBTopInfomation.eType.kAll, m_eCurrentScene == MB_SCENE._002_TITLE || m_eCurrentScene == MB_SCENE._013_GAME);
            }
            // 게임에서 들어올 때는 본 씬에 바구 버튼도 일단 숨기고 GameCon에서 기권유무에 따라 다시 true로 바꿔줌
            else if(m_lScene[0] is Scene013Game)
            {
                MBTopInfomation.Instance.SetBackButton(false);
            }

            // The card deck is given kAddBuilding after the checks above.
            if (m_lScene[0] is Scene021CardDeck)
            {
                MBTopInfomation.Instance.SetType(MBTopInfomation.eType.kAddBuilding);
            }

            // The request is delivered before the response, and each is cleared so it reaches only
            // this scene start.
            if (_tempRequestData != null)
            {
                m_lScene[0].OnStateRequest(_tempRequestData);
            }
            _tempRequestData = null;
            if (_tempResponseData != null)
            {
                m_lScene[0].OnStateResponse(_tempResponseData);
            }
            _tempResponseData = null;
        }

        // The current scene changes only here; m_ePrevScene keeps the outgoing one for the top-bar
        // check below.
        m_ePrevScene = m_eCurrentScene;
        m_eCurrentScene = eScene;
        m_blnSceneChangeCompleted = true;

        MBGlobal.Instance().SetScreenMessage(null);

        if (MBCommonUIManager.Instance != null)
        {
            MBCommonUIManager.Instance.OnCommonUI(eScene);
        }

        
        // The top bar is hidden for common, game and loading, and for the title unless arriving
        // from common.
        if (eScene == MB_SCENE._000_COMMON || 
            (m_ePrevScene != MB_SCENE._000_COMMON && eScene == MB_SCENE._002_TITLE) ||
            eScene == MB_SCENE._013_GAME || eScene == MB_SCENE._LOADING)
        {
            MBTopInfomation.Instance.SetType(MBTopInfomation.eType.kNone);
        }


        // Pops the indicator pushed in SwitchScene; it is not popped here when arriving in the
        // game scene.
        if (m_isPopWaiting && eScene != MB_SCENE._013_GAME)
        {
            MBGlobal.Instance().m_MainFrame.PopWaiting();
        }

        //다른 씬 진입시 이벤트 배경 캐릭터를 유지 할 것인지 체크
        if (MBCommonUIManager.Instance != null)
        {
            // On the normal path m_eSceneToChange equals eScene here.
            MBCommonUIManager.Instance.ChangeEventBgCharacter(m_eSceneToChange);
        }
    }

    /// <summary>
    /// Does nothing with an empty stack or when the top scene asks to skip; otherwise it applies
    /// m_eSceneStartType as read when MBGlobal.DelayFunc runs its 0.1 s delayed call.
    /// </summary>
    void FadeIn(System.Action onComplet=null)
    {
        if (m_lScene.Count == 0) return;

        if(m_lScene[0].IsSkipFadeInOnSceneEnable() == true)
        {
            return;
        }

        MBGlobal.Instance().DelayFunc(delay: 0.1f, func: () =>
        {
            switch (m_eSceneStartType)
            {
                case MB_SCENE_START_TYPE.FADEIN:
                    MBGlobal.Instance().m_MainFrame.StartFadeIn(onComplet);
                    break;
                case MB_SCENE_START_TYPE.BLACK:
                    MBGlobal.Instance().m_MainFrame.SetBgAlpha(1f);
                    break;
                case MB_SCENE_START_TYPE.NONE:
                    MBGlobal.Instance().m_MainFrame.SceneIn();
                    break;
            }
        });
    }

    public void ChangeSceneBySceneServer(MB_SCENE_SERVER sceneServer)
    {
        Debug.DeviceLog("ChangeSceneBySceneServer: " + sceneServer + "\n");

        MB_SCENE curScene = GetCurrentScene();
        // Server ids with no mapping become NULL, take the last branch, and end up rejected.
        MB_SCENE dstScene = ToClientScene(sceneServer);

        if (curScene == dstScene) return; // 같은 씬이면 부른 이유가 의미가 없다.

        // 덱 씬에서 건물 랭킹을 열 경우 덱 씬을 닫지 않고 추가로 App 시키면 까맣던 건물이 밝아지는 문제 발생해서, 우선 홈 씬으로 보낸 다음에 다음 씬으로 넘기게끔  맞춤.
        if (dstScene == MB_SCENE._010_MAIN_MENU)
        {
            // Returns to the bottom entry of the stack rather than pushing the main menu.
            PopSceneToTop();
        }
        else if (dstScene == MB_SCENE._402_STORE_BUILDING)
        {
            AddScene(MB_SCENE._021_CARD_DECK);
        }
        else if (dstScene == MB_SCENE._002_TITLE //자리비움 -> 나가기처리의 경우 타이틀 이동 씬 처리
            || dstScene == MB_SCENE._021_CARD_DECK
            || dstScene == MB_SCENE._100_CHARACTER_MANAGE
            || dstScene == MB_SCENE._200_DICE_MANAGE
            || dstScene == MB_SCENE._500_MAILBOX
            || dstScene == MB_SCENE._510_INVITE_FRIENDS
            || dstScene == MB_SCENE._520_MISSION_TODAY
            || dstScene == MB_SCENE._300_NATION_SKILL_MANAGE
            )
        {
            AddScene(dstScene);
        }
        else if (dstScene == MB_SCENE._010_MAIN_MENU_RANKING)
        {
            // If the main menu is not current it is pushed first, and OpenRanking waits until it
            // is on top.
            if (curScene == MB_SCENE._010_MAIN_MENU)
            {
                MBGlobal.Instance().m_MainFrame.StartCoroutine(OpenRanking());
            }
            else
            {
                AddScene(MB_SCENE._010_MAIN_MENU);
                MBGlobal.Instance().m_MainFrame.StartCoroutine(OpenRanking());
            }
        }
        else
        {
            //Note. 일단 이전에 보고 있던 씬에 AddScene 이 된다. 예전 해상도 변경 전에는 ClientScene도 모두 Additive 해서 썼나본데 그대로 놔뒀음.
            PopSceneToTopAndAddScene(dstScene);
        }
    }

    System.Collections.IEnumerator OpenRanking()
    {
        // Polls once per frame until the top scene is a Scene010MainMenu with m_viewRank set, with
        // no time limit, and then opens the rank list.
        Scene010MainMenu scene = Instance().GetCurrentSceneState() as Scene010MainMenu;

        while (scene == null || scene.m_viewRank == null)
        {
            yield return null;
            scene = Instance().GetCurrentSceneState() as Scene010MainMenu;
        }

        scene.OpenRankList();
    }

    Scene400Store1.MBStoreTab GetPreTab(MB_SCENE sceneTo)
    {
        // Maps a store scene to its tab; any other id gives Building.
        switch (sceneTo)
        {
            case MB_SCENE._401_STORE_CHARACTER: return Scene400Store1.MBStoreTab.Character;
            case MB_SCENE._403_STORE_ENERGY: return Scene400Store1.MBStoreTab.Energy;
            case MB_SCENE._404_STORE_GOLD: return Scene400Store1.MBStoreTab.Gold;
            case MB_SCENE._405_STORE_GEM: return Scene400Store1.MBStoreTab.Gem;
            default: return Scene400Store1.MBStoreTab.Building;
        }
    }

    public static MB_SCENE ToClientScene(MB_SCENE_SERVER sceneServer)
    {
        // Mostly one id to the same-named id; server _402_STORE_BUILDING maps to client
        // _021_CARD_DECK, and any unlisted id stays NULL.
        MB_SCENE scene = MB_SCENE.NULL;
        switch (sceneServer)
        {
            case MB_SCENE_SERVER._002_TITLE: scene = MB_SCENE._002_TITLE; break;
            case MB_SCENE_SERVER._010_MAIN_MENU: scene = MB_SCENE._010_MAIN_MENU; break;
            case MB_SCENE_SERVER._021_CARD_DECK: scene = MB_SCENE._021_CARD_DECK; break;
            case MB_SCENE_SERVER._100_CHARACTER_MANAGE: scene = MB_SCENE._100_CHARACTER_MANAGE; break;
            case MB_SCENE_SERVER._200_DICE_MANAGE: scene = MB_SCENE._200_DICE_MANAGE; break;
            case MB_SCENE_SERVER._401_STORE_CHARACTER: scene = MB_SCENE._401_STORE_CHARACTER; break;
            case MB_SCENE_SERVER._402_STORE_BUILDING: scene = MB_SCENE._021_CARD_DECK; break;
            case MB_SCENE_SERVER._403_STORE_ENERGY: scene = MB_SCENE._403_STORE_ENERGY; break;
            case MB_SCENE_SERVER._404_STORE_GOLD: scene = MB_SCENE._404_STORE_GOLD; break;
            case MB_SCENE_SERVER._405_STORE_GEM: scene = MB_SCENE._405_STORE_GEM; break;
            case MB_SCENE_SERVER._500_MAILBOX: scene = MB_SCENE._500_MAILBOX; break;
            case MB_SCENE_SERVER._510_INVITE_FRIENDS: scene = MB_SCENE._510_INVITE_FRIENDS; break;
            case MB_SCENE_SERVER._520_MISSION_TODAY: scene = MB_SCENE._520_MISSION_TODAY; break;
            case MB_SCENE_SERVER._010_MAIN_MENU_RANKING: scene = MB_SCENE._010_MAIN_MENU_RANKING; break;
            case MB_SCENE_SERVER._300_NATION_SKILL_MANAGE: scene = MB_SCENE._300_NATION_SKILL_MANAGE; break;
            case MB_SCENE_SERVER._030_COMPETITION: scene = MB_SCENE._030_COMPETITION; break;
        }

        return scene;
    }

    /// <summary>
    /// Called by LoadSceneAsync with each load operation just after it starts; SceneInitData clears
    /// it.
    /// </summary>
    public Action<AsyncOperation> m_onSceneLoadStart;
    /// <summary>
    /// Set false when the midprocess callback starts changing the stack and true at the end of
    /// OnSceneStart.
    /// </summary>
    public bool m_blnSceneChangeCompleted = false;

    /// <summary>
    /// Static, so SceneInitData does not reset it, and it decides the card deck name for both
    /// loading and name lookups.
    /// </summary>
    public static bool isTestCardDeckScene = true; // 덱업씬비교를 위해
}
