/*
 * Runs the in-game board scene. Awake registers the instance as MBGamePlayManager's m_SceneGame,
 * which the pools, skill effects and reconnect code later reach through. Start picks one board by
 * MBConst.BOARD_SIZE, builds the effect pools, popups and the shared black background, then sets
 * bSceneLoading so Update calls PreLoadPopup once the scene manager reports the game scene. Each
 * frame Update runs the limit, reconnect and emoticon timers, ticks MBGamePlayManager and
 * MBAutoPlay once, and turns a one-finger drag into camera pan and zoom. Pausing the app leads
 * through PauseReConnectCheck and ReConnectGameStart into the ReconnectStart coroutine, then
 * ReConnectedAfter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Profiling;
using Random = UnityEngine.Random;


/// <summary>
/// Overrides Start, Update and OnDestroy of MBSceneUIState and calls the base version from each
/// one. Start runs base.Start before InitData and the board setup. Update runs base.Update after
/// the timers and before the once-per-frame game tick.
/// </summary>
public class Scene013Game : MBSceneUIState
{
    // = = == = =
    // 게임 보드
    // = = == = =
    [Header("[Scene013Game]")]
    public GameObject m_objGame                 = null;                     // 게임 최상단 보드
    public GameObject m_objTurnCnt              = null;                     // 남은 턴 수

    /// <summary>
    /// Start keeps only the board that matches MBConst.BOARD_SIZE (7, 8 or 9), scales it by the
    /// main root scale and destroys the other two. The one kept is stored in m_objCurrentBoard.
    /// </summary>
    public GameObject m_objBoard2               = null;                   // 7칸 보드
    public GameObject m_objBoard3               = null;                   // 8칸 보드
    public GameObject m_objBoard4               = null;                     // 9칸 보드
    public GameObject m_objBoardOver            = null;                  // 게임 보드

    public GameObject m_objGameChessMan         = null;                   // 게임 주사위 포함 말 최상단
    /// <summary>
    /// Parent for character and nation skill effects, the multiplier text and the black background,
    /// which SetParentChange gives depth 500 here.
    /// </summary>
    public GameObject m_objChessManOver         = null;                   // 게임 플레이어 주사위 최상단

    public GameObject m_objGame3D               = null;                     // 게임 보드 다니는 말들
    public GameObject m_objGameHighlight        = null;                   // 게임 하이라이트 게임 보드
    public GameObject m_objGameHighlightOver    = null;                   // 게임 하이라이트 최상단
    public GameObject m_objGameCard             = null;                     // 게임 카드
    public GameObject m_objGameUI               = null;                     // 게임 UI최상단
    public GameObject m_objGameUIPopup          = null;                     // 게임 UI최상단
    public GameObject m_objGameUIOver           = null;                     // 게임 UI최상단

    /// <summary>
    /// SetStartEffect keeps at most one of these two active: the competition effect in competition
    /// games, the plain one otherwise.
    /// </summary>
    public GameObject m_objStartEffect          = null;                      //시작 이펙트
    public GameObject m_objStartEffect_Competition = null;                      //대회시작 이펙트

    public GameObject m_objSideLight            = null;                      // 턴종료시 닿는 사이드 빛
    /// <summary>
    /// SetAutoStateButton shows this area and tweens it to local y 0 when auto play turns on.
    /// OnEnable hides it during the in-game and practice tutorials.
    /// </summary>
    public GameObject m_objAutoOn               = null;                      // 자동 유저 클릭 영역
    public GameObject m_objAutoOff              = null;                      // 수동 유저 클릭 영역

    public GameObject m_objCardBack             = null;                      // 카드 뒷면
    public GameObject m_objCheckBlue            = null;                      // 자유권얻기 선택카드 강조이미지
    public GameObject m_objBestNation           = null;                      // 카드선택 부족한 나라 알려줌

    public MBDeckRoulette m_objRoulette         = null;                      // 룰렛

    public UIButton m_buttonExit                = null;                      // 종료버튼

    public GameObject m_objCurrentBoard         = null;
    public GameObject m_objWarring              = null;                      // 점령경고
    /// <summary>
    /// Its "Text" and "bg" children are cached in the two private fields below, in Start or lazily
    /// in SetMoneyEffectDelay.
    /// </summary>
    public GameObject m_objMoneyText            = null;

    private UILabel m_labelMoneyTextChild       = null;
    private UISprite m_imglMoneyBgChild         = null;

    // = = == = =
    // 파티클 풀
    // = = == = =
    public GameObject m_ojbMemoryPool           = null;

    /// <summary>
    /// The four pools are built in CreateEffectPool with 24 instances each. Each one is reused if
    /// it already exists and rebuilt by InitEffect.
    /// </summary>
    public MBMemoryPool m_objDragonBall         = null;                     // 과속 모드
    public MBMemoryPool m_objLightWall          = null;
    public MBMemoryPool m_MoneyEffect3          = null;
    public MBMemoryPool m_MoneyEffect4          = null;

    /// <summary>
    /// Tags each pool. ToString of the value also becomes the prefix of each pooled object's name.
    /// </summary>
    public enum MB_POOL_TYPE
    {
        ConLandEffect = 0,
        LightWall = 1,
        MONEYEFFECT3 = 2,
        MONEYEFFECT4 = 3
    }

    /// <summary>
    /// Fixed-size pool keyed by slot index 0 to count-1. Callers must run SetEffectCount,
    /// SetEndTime and SetEffectType before InitEffect, because InitEffect reads the count and the
    /// type name. SetEffect lends the first free slot and hands it back automatically after the end
    /// time.
    /// </summary>
    public class MBMemoryPool
    {
        /// <summary>
        /// One pooled instance. m_bLife is true while the instance is lent out and false while it
        /// is free.
        /// </summary>
        public class PoolData
        {
            public int m_nIdx;
            public MB_POOL_TYPE e_type;
            public bool m_bLife;
            public GameObject m_objEffect;
        }

        /// <summary>
        /// Pool size, end time and type are set by the setters below and are read by InitEffect and
        /// SetEffect.
        /// </summary>
        private int nEffectMaxCount;
        private float fEndtime;
        private MB_POOL_TYPE eType;

        /// <summary>
        /// Stays null until InitEffect runs, so EmptyGetEffectKey and SetEffect need InitEffect to
        /// have been called first.
        /// </summary>
        public Dictionary<int, PoolData> dicObj = null;

        public void SetEffectCount(int nValue)
        {
            this.nEffectMaxCount = nValue;
        }

        public MB_POOL_TYPE GetEffectType()
        {
            return eType;
        }

        public void SetEndTime(float _fEndtime)
        {
            this.fEndtime = _fEndtime;
        }

        public void SetEffectType(MB_POOL_TYPE _eType)
        {
            this.eType = _eType;
        }

        /// <summary>
        /// Returns a slot to the pool: hides the instance, marks it free and reparents it under the
        /// scene's m_ojbMemoryPool. It reaches the scene through MBGamePlayManager, so Awake must
        /// already have registered it. The DelayFunc set in SetEffect calls this.
        /// </summary>
        public void SelectDelete(PoolData _data)
        {
            // The slot is freed only when the key is present and its instance still exists.
            // Otherwise nothing changes.
            if (this.dicObj.ContainsKey(_data.m_nIdx) && this.dicObj[_data.m_nIdx].m_objEffect != null)
            {
                this.dicObj[_data.m_nIdx].m_objEffect.SetActive(false);
                this.dicObj[_data.m_nIdx].m_bLife = false;
                this.dicObj[_data.m_nIdx].m_objEffect.transform.parent = MBGamePlayManager.Instance().m_SceneGame.m_ojbMemoryPool.transform;
            }
        }

        /// <summary>
        /// Scans slots in dictionary order and takes the first free one. It marks that slot live
        /// before returning, so two calls in the same frame get different slots. It returns -1 when
        /// all slots are lent out.
        /// </summary>
        public int EmptyGetEffectKey()
        {
            foreach (int key in this.dicObj.Keys)
            {
                if (this.dicObj[key].m_bLife == false)
                {
                    this.dicObj[key].m_bLife = true;
                    return key;
                }
            }
            return -1;
        }

        /// <summary>
        /// Fills the pool with nEffectMaxCount hidden instances of the prefab, created under _obj.
        /// For example, a LightWall pool of 24 makes objects named "LightWall i :0" through
        /// "LightWall i :23", with keys 0 to 23, all free.
        /// </summary>
        public void InitEffect(string _effectName, GameObject _obj)
        {
            if (this.dicObj == null)
            {
                this.dicObj = new Dictionary<int, Scene013Game.MBMemoryPool.PoolData>();
            }
            // Clearing first means a second InitEffect call replaces every dictionary entry
            // instead of adding to it.
            this.dicObj.Clear();

            for (int i = 0; i < this.nEffectMaxCount; i++)
            {
                PoolData data = new Scene013Game.MBMemoryPool.PoolData();
                data.m_objEffect = MBUtil.LoadPrefabInitTransform(_effectName, _obj, 2);
                data.m_objEffect.name = this.eType.ToString() + " i :" + i.ToString();
                data.m_objEffect.SetActive(false);
                data.m_nIdx = i;
                data.m_bLife = false;
                if (!this.dicObj.ContainsKey(data.m_nIdx))
                    this.dicObj.Add(data.m_nIdx, data);
            }
        }

        /// <summary>
        /// Lends one instance: reparents it under _parent, optionally sets its local position,
        /// shows it and schedules its return after fEndtime. When the pool is exhausted the key is
        /// -1, which is never present, so null comes back and callers must check for it.
        /// </summary>
        public GameObject SetEffect(GameObject _parent, Vector3 vPos)
        {
            int key = EmptyGetEffectKey();
            if (!this.dicObj.ContainsKey(key)) return null;

            PoolData _idxData = this.dicObj[key];

            MBUtil.ChangeParent(_parent, _idxData.m_objEffect, true);

            // Vector3.zero means "leave the position ChangeParent gave it", so an effect can never
            // be placed at exactly the local origin this way.
            if (vPos != Vector3.zero) _idxData.m_objEffect.transform.localPosition = vPos;

            _idxData.m_objEffect.SetActive(true);

            // The closure holds this slot's PoolData. For example, a ConLandEffect borrowed now is
            // hidden and freed after MBConst.CONLANDEFFECT + 0.5 seconds.
            MBGlobal.Instance().DelayFunc(this.fEndtime,
                                          delegate ()
                                          {
                                              this.SelectDelete(_idxData);
                                          });
            return _idxData.m_objEffect;
        }
    }

    // = = == = =
    // 채팅 관련 UI
    // = = == = =
    [Header("[채팅]")]
    public FMChat m_chat;

    /// <summary>
    /// Emoticon UI objects. Showing and closing emoticons goes through m_chat.
    /// </summary>
    public Dictionary<MB_CHESSMAN, GameObject> m_dicEmoticon = null;
    public GameObject m_objEmoticonScroll       = null;
    public GameObject m_objEmoticonTotal        = null;
    public GameObject m_objEmoBalloonIcon       = null;
    public GameObject m_objEmoBalloonBtn        = null;

    /// <summary>
    /// The EmoticonBalloon setter switches m_emoBtnBox when it is assigned and m_emoBox otherwise.
    /// Start turns m_emoBox off whenever m_emoBtnBox exists, so only one collider takes touches.
    /// </summary>
    public BoxCollider m_emoBox                 = null;
    public BoxCollider m_emoBtnBox              = null;

    // = = == = =
    // 실험 코드 변수 모음
    // = = == = =
    [Header("[==========]")]
    public GameObject m_objMiniRoulette         = null;
    public GameObject m_objBackGround           = null;
    public GameObject m_objSimpleSlot           = null;
    public GameObject m_objSimpleSlotMini       = null;
    public GameObject m_objPopupMission         = null;
    public GameObject m_objSPMission            = null;
    public GameObject m_objCompetitionMission   = null;

    public Animator m_AniTutoDice               = null;//튜토리얼 참조 오브젝트

    public bool m_bBustMode                     = false;
    public bool m_bBurstFirstPossible           = false;                    // 한번이라도 버스트 발생했는가?

    private Light m_lightGame                   = null;

    public GameObject m_objHighlightObject      = null;

    /// <summary>
    /// SendAutoChange sets this to true, and BtnDelay clears it 0.5 seconds later through Invoke.
    /// </summary>
    public bool m_bClickAuto                    = false;                        //자동 플레이 선택지연 

    /// <summary>
    /// OnChangeOutState flips this and sends the new state to the server as 1 or 0.
    /// </summary>
    public bool m_bOutBtn                       = false;                        // 자동종료 버튼 눌렸는지 체크
    public bool m_bGetReward                    = false;                        // 보상 받았는지 체크
    public int  m_nBuildPartsCount              = 0;

    /// <summary>
    /// Competition countdown length in seconds. UpdateLimitTime counts down from it.
    /// </summary>
    public int LimitTime
    {
        get { return m_nLimitTime; }
        set { m_nLimitTime = value; }
    }

    /// <summary>
    /// While true in a competition game, Update runs UpdateLimitTime. UpdateLimitTime sets it back
    /// to false when the countdown reaches zero.
    /// </summary>
    public bool IsLimitTime
    {
        get { return m_blimitTime; }
        set { m_blimitTime = value; }
    }

    public int m_nLimitTime = 120;

    public MBUIRenderTexture m_texRenderTexture = null;
    public Camera mbuiCamera;

    /// <summary>
    /// Write-only. It enables or disables whichever emoticon collider is in use; see the collider
    /// fields above.
    /// </summary>
    public bool EmoticonBalloon
    {
        set
        {
            if (m_emoBtnBox != null)
            {
                m_emoBtnBox.enabled = value;
            }
            else
            {
                m_emoBox.enabled = value;
            }
        }
    }

    /// <summary>
    /// Picks the background music. Regular games use the normal tracks and competitions use the
    /// challenge tracks. The warning variant plays once GetCurTurn is at or below that mode's
    /// threshold in MBConst. A track is started only when its name differs from the one playing, so
    /// calling this every turn does not restart the music.
    /// </summary>
    public void IngamePlayBgm()
    {
        if (!MBGlobal.Instance().IsCompetition)
        {
            if (MBGamePlayManager.Instance().GetCurTurn() <= MBConst.nNormalChangeSoundTurn)
            {
                if (MBSoundManager.Instance().CurPlayBGMSoundName != "BGM_ingame_normal_warning")
                    MBSoundManager.Instance().PlayBGM_N("BGM_ingame_normal_warning");
            }
            else
            {
                if (MBSoundManager.Instance().CurPlayBGMSoundName != "BGM_ingame_normal")
                    MBSoundManager.Instance().PlayBGM_N("BGM_ingame_normal");
            }
        }
        else
        {
            if (MBGamePlayManager.Instance().GetCurTurn() <= MBConst.nCompetitionChangeSoundTurn)
            {
                if (MBSoundManager.Instance().CurPlayBGMSoundName != "BGM_ingame_challenge_warning")
                    MBSoundManager.Instance().PlayBGM_N("BGM_ingame_challenge_warning");
            }
            else
            {
                if (MBSoundManager.Instance().CurPlayBGMSoundName != "BGM_ingame_challenge")
                    MBSoundManager.Instance().PlayBGM_N("BGM_ingame_challenge");
            }
        }
    }

    /// <summary>
    /// Finds "Light(Board)" under m_objGame on the first call and caches it. If that child is
    /// missing, the Find result is null and GetComponent throws.
    /// </summary>
    public Light GetGameLight()
    {
        if (m_lightGame == null)
        {
            m_lightGame = m_objGame.transform.Find("Light(Board)").GetComponent<Light>();
        }

        return m_lightGame;
    }


    [HideInInspector]
    public GameObject m_resultPop = null;
    /// <summary>
    /// In regular games PreLoadPopup fills m_scriptResult. In competitions it fills
    /// m_scriptComResult instead.
    /// </summary>
    public MBResultPopup m_scriptResult = null;
    public FMComResultPopup m_scriptComResult = null;

    /// <summary>
    /// Shared dimming sprite. Start loads it once. SetParentChange moves it between the chessman
    /// layer and the roulette frame as needed.
    /// </summary>
    private UISprite m_objBlackBg = null;

    /// <summary>
    /// Cached the first time a slot dim is requested on the local turn, and reused from then on.
    /// Awake resets it.
    /// </summary>
    private GameObject m_goRouletteFrame = null;

    // = = == = =
    // F & M
    // = = == = =
    public List<UILabel> m_labelCustomerlist             = null;
    public List<BoxCollider> m_boxCustomerlist           = null;

    /// <summary>
    /// While true, Update adds frame time to fReConnectTime and calls GoToTitle once
    /// MBConst.TCP_INGAME_RECONNECT_TIME is reached. ReConnectGameStart sets it, and
    /// InitReconnectTIme clears it.
    /// </summary>
    public bool m_bReConnectIng = false;
    public bool m_blimitTime = false;

    public class MultyTextMember
    {
        public GameObject objMultyTextParent = null;
        public UILabel labelText = null;
        public UILabel labelText_1 = null;
        public UILabel labelText_1_1 = null;
        public UILabel labelText_1_2 = null;
        public UILabel labelText_2 = null;
        public UILabel labelText_3 = null;
        public UILabel labelText_4 = null;
        public UISprite sprLeftTitle = null;
        public UISprite sprRightTitle = null;
        public Animator animArrow = null;
    }

    public FMMoneyProcess m_objMoneyProcess = null;

    [Header("[OpenCardPack]")]
    public GameObject m_objCardPackBg = null;
    public MBOpenPackPopup m_openPackPopup = null;

    [HideInInspector]
    public GameObject m_objWatingText = null;
    public UILabel m_LabelWatingText = null;

    [Header("[==========]")]
    public GameObject m_objBoardPriceRoot       = null;

    [Header("[피버주사위]")]
    public GameObject m_objDiceFeverRoot        = null;

    //< Begin UI 해상도 체크 전용
    private int mUpdateFrame = 0;
    public GameObject m_objUiLeftAnchors;
    public GameObject m_objUiRightAnchors;
    //> End

    [Header("[해상도 대응 전용!!]")]
    public GameObject m_objUiLeftTop = null;
    public GameObject m_objUiLeftBottom = null;
    public GameObject m_objUiRightTop = null;
    public GameObject m_objUiRightBottom = null;

    /// <summary>
    /// The multiplier banner is created on the first PlayMultyEffect call and reactivated on later
    /// calls.
    /// </summary>
    private GameObject m_objMultyText = null;
    private MultyTextMember multyTextUI = null;

    private float fReConnectTime    = 0f;
    /// <summary>
    /// Seconds elapsed in the competition countdown. Update adds frame time to it.
    /// </summary>
    public float fLimitTime = 0f;

    private string strCheatSpeed    = string.Empty;
    private string strTestSpeed     = "1";
    private string strTestLandId    = "1";
    private string strLandId        = string.Empty;

    /// <summary>
    /// Only while this is true does MainFrameUpDown change the main frame's time scale.
    /// </summary>
    private bool bSkipEffect        = false;

    /// <summary>
    /// Pan limits for the drag camera: ±400 on x and ±m_disY_max on y. Awake may shrink the y
    /// limit.
    /// </summary>
    private float m_disX_max = 400f;
    private float m_disY_max = 300f;

    /// <summary>
    /// m_nReconnectGame counts reconnect attempts actually made, and ReConnectGameStart gives up
    /// once it passes 3. m_nConnectTryCnt picks the popup and the thresholds (3, 5, 10) inside
    /// ReconnectStart.
    /// </summary>
    private int m_nReconnectGame    = 0;
    private int m_nConnectTryCnt    = 0;
    private bool bConnectTryStart   = false;

    /// <summary>
    /// When bServerDie is true, ReconnectStart shows the server-error popup instead of trying to
    /// connect. ReconnectStart waits on bReadyRespone for the server-time refresh until it is
    /// cleared or about two seconds pass.
    /// </summary>
    [HideInInspector] public bool bServerDie = false;
    [HideInInspector] public bool bReadyRespone = false;

    //< Begin 소환 말풍선
    private Dictionary<int, float> fDicEmoTime = null;
    private bool[] bEmoAni = new bool[4] { false, false, false, false };

    private GameObject objEmoTicon = null;

    /// <summary>
    /// ChangeEmoticonText writes the five saved chat lines into indices 4 to 8, so this list needs
    /// at least nine entries by then.
    /// </summary>
    private List<string> m_EmoStr = null;

    private Dictionary<int, List<string>> m_dicCharAniName = null;

    /// <summary>
    /// EmoTiconDelay blocks emoticon clicks. OnClickEmotiCon sets it, and Update clears it on the
    /// next frame whose Time.deltaTime is above zero, since fTime only has to exceed 0.
    /// </summary>
    private float  fTime = 0f;
    public bool EmoTiconDelay = false;

    /// <summary>
    /// Default texts for the saved chat slots. SettingEmoTiconText and ChangeEmoticonText use
    /// entries 0 to 4 as the fallback for each PlayerPrefs slot.
    /// </summary>
    string[] strBaseString = { MBText.chat_dummy_text1, MBText.chat_dummy_text2, MBText.chat_dummy_text3, MBText.chat_dummy_text4, MBText.chat_dummy_text5, MBText.chat_dummy_text6 };

    //> End

    private Vector2 touchPos = Vector2.zero;
    private bool isDraging = false;
    private Vector2 midleTouchPos = Vector2.zero;
    private Vector3 currCamPos = Vector3.zero;
    private float currZoomSize = 0;
    /// <summary>
    /// Smallest ortho size reached during the current drag. Zoom can only tighten while one drag
    /// lasts.
    /// </summary>
    private float minZoomSize = 0;
    public float ZoominTime     = 1.5f;
    public float ZoominXPos     = 180f;
    public float ZoomOutDelayTime = 1.5f;
    public float ZoomOutTime    = 1.5f;

    public UILabel m_labelAutoMain = null;
    public UILabel m_labelAutoSub = null;

    /// <summary>
    /// Time accumulated by UpdateDisConnectCheck while a reconnect is locked out.
    /// </summary>
    private float fDelayTime = 0f;

    private int nChannel = 1;

    private int nYpos = 20;
    private int nHeight = 20;

    /// <summary>
    /// Vertical step and height of each button in the cheat OnGUI column.
    /// </summary>
    private int nDeviceYPos = 40;
    private int nDeviceHeight = 40;

    /// <summary>
    /// Goes false right after a connection attempt. UpdateDisConnectCheck sets it true again after
    /// more than 5 seconds, and ReconnectStart waits on it, so attempts are spaced at least that
    /// far apart.
    /// </summary>
    private bool bReConnectPossible = true;

    /// <summary>
    /// DateTime ticks recorded when the app was paused. OnApplicationPause uses them on resume to
    /// measure the time away.
    /// </summary>
    private long lPauseTime = 0;

    /// <summary>
    /// True while the main frame runs at a raised time scale, either the resume catch-up or the
    /// skip-effect speed-up.
    /// </summary>
    public bool bSetTimeScale = false;

    /// <summary>
    /// Set at the end of Start. Update then polls SceneLoadCheck until the game scene is current,
    /// so PreLoadPopup runs once.
    /// </summary>
    private bool bSceneLoading = false;
    private double dBundleMoney = 0;
    public bool bCompulsionVisibleOff = false;
    /// <summary>
    /// True while an auto-play release is pending. OnChangeAutoStateOn ignores taps while it is
    /// set, and SendAutoChange(false) clears it.
    /// </summary>
    public bool bAutoReleasing = false;

    [Header("[아트라스]")]
    public UIAtlas m_atlasLine1 = null;
    public UIAtlas m_atlasLine2 = null;
    public UIAtlas m_atlasLine3 = null;
    public UIAtlas m_atlasLine4 = null;

    [Header("[유저정보창]")]
    public GameObject m_objLeftTop;
    public GameObject m_objRightTop;
    public GameObject m_objLeftBottom;
    public GameObject m_objRightBottom;

    /// <summary>
    /// Registers this scene with MBGamePlayManager before any Start runs, because the pools and
    /// effects look it up there. It also resets the roulette frame cache, hides the card pack
    /// background and sets the camera pan limits.
    /// </summary>
    void Awake()
    {
        MBGamePlayManager.Instance().m_SceneGame = this;

        m_goRouletteFrame = null;

        m_objCardPackBg.SetActive(false);

        m_disX_max = 400f;
        // The y pan limit shrinks only above this aspect ratio and when the camera gap is not near
        // zero. For example, a gap of 0.05 gives 300 × (1 − 0.15) = 255. A gap below 0.001 in size
        // leaves 300.
        if (MBCameraScale.AspectRatio > 0.5622189f)
        {
            if (Mathf.Abs(MBCameraScale.Gap) > 0.001f)
            {
                m_disY_max = 300f * (1f - (MBCameraScale.Gap * 3f));
            }
        }
    }

    protected override void OnDestroy()
    {
        Debug.Log("$$$ Game013Scene Destroy");

        base.OnDestroy();
    }

    /// <summary>
    /// Shows a nation skill on a land: a skill balloon for the chessman, the NationSkill_new effect
    /// under that land's board-over object 160 units up with the skill's icon, the skill_active
    /// sound, then the black background. The land must exist, since its ObjBoardOver is read
    /// without a check. Layer 14 is applied to the effect and all its children.
    /// </summary>
    public void PlayNationSkill(MBChessMan curChessman, int nSkillIdx, int nLandId)
    {
        Singleton<FMSKillBalloonManager>.Instance.MakeBalloon(curChessman, FMSKillBalloonManager.BalloonShowType.Building, FMSKillBalloonManager.BalloonSkillType.Null, nSkillIdx);

        MBLand land = MBLandManager.Instance().GetLandById(nLandId);
        GameObject objEffect = MBUtil.LoadPrefabOrigTransform(MBResConst.IN_GAME_PREFAB_PATH + "NationSkill_new",
                                                                                land.ObjBoardOver,
                                                                                true, 1);

        FMNationSkill nationSkill = objEffect.transform.GetComponent<FMNationSkill>();

        FMNationSkillDesignData nationSkillData = MBDesignData.GetNationSkillData(nSkillIdx);
        nationSkill.SetIcon(nationSkillData.img_num);
        MBSoundManager.Instance().PlayOneEffect("skill_active");
        MBUtil.SetLayerIncludeChild(objEffect, 14);

        nationSkill.Destroy(nSkillIdx);

        objEffect.transform.localPosition = new Vector3(0f, 160f, 0f);
        SetBlackBgView(true);

    }

    /// <summary>
    /// Shows only the skill balloon. The last argument is true here and false in PlayNationSkill,
    /// and no effect or dimming is added.
    /// </summary>
    public void PlayUseNationSkill(MBChessMan curChessman, int nSkillIdx, int nLandId)
    {
        Singleton<FMSKillBalloonManager>.Instance.MakeBalloon(curChessman, FMSKillBalloonManager.BalloonShowType.Building, FMSKillBalloonManager.BalloonSkillType.Null, nSkillIdx, true);
    }
    /// <summary>
    /// Shows a character skill: the sound, a character balloon, and the CharSkill_new effect under
    /// the chessman layer, placed over the chessman found by its order. The portrait icon is set
    /// only when the sprite, the chessman and its character data all exist.
    /// </summary>
    public void PlayCharSkill(MBChessMan curChessMan, FMSKillBalloonManager.BalloonSkillType eSkillType, int skillExp = 0)
    {
        MBSoundManager.Instance().PlayOneEffect("skill_active");
        Singleton<FMSKillBalloonManager>.Instance.MakeBalloon(curChessMan, FMSKillBalloonManager.BalloonShowType.Character, eSkillType, 0, false, skillExp);

        Vector3 characterPos = MBChessManManager.Instance().GetChessManByOrder(curChessMan.e_Order).transform.localPosition;
        GameObject objEffect = MBUtil.LoadPrefabOrigTransform(MBResConst.IN_GAME_PREFAB_PATH + "CharSkill_new",
                                                                MBGamePlayManager.Instance().m_SceneGame.m_objChessManOver,
                                                                true, 1);
        var charSkill = objEffect.transform.GetComponent<FMCharSkill>();

        if (charSkill.m_spriteIcon != null && curChessMan != null && curChessMan.CharacterData != null)
        {
            charSkill.m_spriteIcon.spriteName = curChessMan.CharacterData.m_strThumbFile;
        }

        charSkill.Destroy(eSkillType);

        // Every player except the local one (LOCAL) gets the effect at 1.2× scale.
        if (curChessMan != null)
        {
            if (curChessMan.e_UserType != MB_USER_TYPE.LOCAL)
            {
                objEffect.transform.localScale = new Vector3(1.2f, 1.2f, 1f);
            }
            else
            {
                objEffect.transform.localScale = Vector3.one;
            }
        }

        SetBlackBgView(true);

        // 캐릭터 머리 위에 이펙트 표시
        float yPos = Mathf.Min(480, characterPos.y + 111);
        objEffect.transform.localPosition = new Vector3(characterPos.x, yPos, characterPos.z);
    }

    /// <summary>
    /// Shows the multiplier banner for a land event. nType picks the title sprite and narration (0
    /// to 5, where 5 is the revisit of the player's own land), and nMultyValue picks the value
    /// sprite (0 to 5). Values outside 0 to 5 leave the sprite name empty. After a short delay the
    /// banner hides and the game state moves on, so this call advances play as well as drawing.
    /// </summary>
    public void PlayMultyEffect(int nType, int nMultyValue, MBLand curLand, MB_GAME_ACTION startType = MB_GAME_ACTION.NONE, bool bLinkAction = false)
    {
        // With skip-effect on, this raises the main frame time scale before the banner appears.
        MainFrameUpDown(true);

        if (m_objMultyText == null)
        {
            m_objMultyText = MBUtil.LoadPrefabOrigTransform(MBResConst.IN_GAME_PREFAB_PATH + "MultyTextChance", MBGamePlayManager.Instance().m_SceneGame.m_objChessManOver, true, 1);
        }
        else
        {
            m_objMultyText.SetActive(true);
        }

        SetBlackBgView(true);

        MBChessMan pCurChessman = MBGamePlayManager.Instance().GetCurrentChessMan();
        Vector3 characterPos = MBChessManManager.Instance().GetChessManByOrder(pCurChessman.e_Order).transform.localPosition;

        if (pCurChessman != null)
        {
            if (pCurChessman.e_UserType != MB_USER_TYPE.LOCAL)
            {
                m_objMultyText.transform.localScale = new Vector3(1.2f, 1.2f, 1f);
            }
            else
            {
                m_objMultyText.transform.localScale = Vector3.one;
            }
        }
        Vector3 localPos = Vector3.zero;
        float yPos = 0f;

        // For a link action the banner follows the land's character board position instead of the
        // current chessman. Either way, y becomes the smaller of 480 and y + 111.
        if (bLinkAction)
        {
            localPos = curLand.GetCharacterBoardPos();
            yPos = Mathf.Min(480, localPos.y + 111);
        }
        else
        {
            localPos = characterPos;
        }
        yPos = Mathf.Min(480, localPos.y + 111);
        m_objMultyText.transform.localPosition = new Vector3(localPos.x, yPos, localPos.z);

        string strMultyCnt = string.Empty;
        string strMultyValue = string.Empty;
        string strSoundName = string.Empty;
        bool bEnforceStop = false;

        switch (nType)
        {
            case 0: strMultyCnt = "multy_text_1"; strSoundName = "nar_festival_chance"; break;
            case 1: strMultyCnt = "multy_text_2"; strSoundName = "nar_combo_chance"; break;
            case 2: strMultyCnt = "multy_text_3"; strSoundName = "nar_triple_chance"; break;
            case 3: strMultyCnt = "multy_text_4"; strSoundName = "nar_big_chance"; break;
            case 4: strMultyCnt = "multy_text_5"; strSoundName = "nar_big_chance"; break;
            case 5: strMultyCnt = "multy_text_6"; strSoundName = "nar_my_land"; break;
        }

        switch (nMultyValue)
        {
            case 0: strMultyValue = "multy_value_1"; break;
            case 1: strMultyValue = "multy_value_2"; break;
            case 2: strMultyValue = "multy_value_3"; break;
            case 3: strMultyValue = "multy_value_4"; break;
            case 4: strMultyValue = "multy_value_5"; break;
            case 5: strMultyValue = "multy_value_6"; break;
        }

        //= = = = = = = = 배율 MAX값이 있을경우
        Transform trsMultyValue = m_objMultyText.transform.Find("MultyText_all/MultyValue");
        Transform trsMultyValueMax = m_objMultyText.transform.Find("MultyText_all/MultyValueMax");

        // The capped value sprite is shown only for type 5 when the land's visit count has reached
        // MaxMultyRevisit and that cap is above zero. For example, with a cap of 3 a third visit
        // shows it. With a cap of 0 the plain value is always shown.
        if (nType == 5 && curLand.VisitCnt >= MBGlobal.Instance().MaxMultyRevisit && MBGlobal.Instance().MaxMultyRevisit > 0)
        {
            //  최대값
            if (trsMultyValue != null)
            {
                trsMultyValue.gameObject.SetActive(false);
            }

            if (trsMultyValueMax != null)
            {
                trsMultyValueMax.gameObject.SetActive(true);
            }
        }
        else
        {
            //  일반 배율
            if (trsMultyValue != null)
            {
                trsMultyValue.gameObject.SetActive(true);
            }

            if (trsMultyValueMax != null)
            {
                trsMultyValueMax.gameObject.SetActive(false);
            }
        }

        // = = = = = = = = Info
        MBSoundManager.Instance().PlayOneVoice(strSoundName, bEnforceStop, pCurChessman);

        UISprite sprMulty_1 = m_objMultyText.transform.Find("MultyText_all/MultyText").GetComponent<UISprite>();
        sprMulty_1.spriteName = strMultyCnt;
        MBWidgetUtil.SetDimensionSizeSnap(sprMulty_1.gameObject);

        UISprite sprMultyValue_1 = m_objMultyText.transform.Find("MultyText_all/MultyValue/MultyValue_1").GetComponent<UISprite>();
        sprMultyValue_1.spriteName = strMultyValue;
        MBWidgetUtil.SetDimensionSizeSnap(sprMultyValue_1.gameObject);

        // For type 5, works out whether the player owns a card of the land's nation. Either
        // LandMark_Keep or LandMark_None is shown. All other types hide both.
        if (curLand != null && nType == 5)
        {
            bool isCountry = false;
            MBInGameOtherUserCardInfo curPlayInfo = null;

            // Finds the current player's in-game card info by matching its order. If several
            // entries match, the last one wins.
            for (int nUser = 0; nUser < MBUserInfo.Instance.listInGameUserCard.Count; nUser++)
            {
                if (MBUserInfo.Instance.listInGameUserCard[nUser].nOrder == (int)pCurChessman.e_Order)
                {
                    curPlayInfo = MBUserInfo.Instance.listInGameUserCard[nUser];
                }
            }

            // Each building card's nation is found by scanning MBCard.s_listCard for its id. One
            // match with the land's nation is enough.
            if (curPlayInfo != null)
            {
                for (int i = 0; i < curPlayInfo.listBdInfo.Count; i++)
                {
                    var cardId = curPlayInfo.listBdInfo[i].nCardID;
                    MB_NATION eNation = MB_NATION.NULL;

                    for (int x = 0; x < MBCard.s_listCard.Count; x++)
                    {
                        if (cardId == MBCard.s_listCard[x].m_nId && MBCard.s_listCard[x].m_objNation != null)
                        {
                            eNation = MBCard.s_listCard[x].m_objNation.m_eNation;
                        }
                    }

                    if (eNation != MB_NATION.NULL)
                    {
                        if (curLand.obj_LandData.m_objNation.m_eNation == eNation)
                        {
                            isCountry = true;
                        }
                    }
                }
            }
            else
            {
                // With no in-game info for that order, the local user's own card list is checked
                // instead.
                List<MBInfoCard> listCard = MBUserInfo.Instance.listCard;

                for (int i = 0; i < listCard.Count; i++)
                {
                    if (listCard[i].nationCode == curLand.obj_LandData.m_objNation.m_eNation)
                    {
                        isCountry = true;
                        break;
                    }
                }
            }

            m_objMultyText.transform.Find("MultyText_all/LandMark_Keep").gameObject.SetActive(isCountry);
            m_objMultyText.transform.Find("MultyText_all/LandMark_None").gameObject.SetActive(!isCountry);
        }
        else
        {
            m_objMultyText.transform.Find("MultyText_all/LandMark_Keep").gameObject.SetActive(false);
            m_objMultyText.transform.Find("MultyText_all/LandMark_None").gameObject.SetActive(false);
        }

        // The banner stays 1.3 seconds, or 0.8 seconds in speed mode or when delay popups are
        // skipped.
        float fTimeSet = 1.3f;
        if (MBGlobal.Instance().IsSpeed)
            fTimeSet = 0.8f;
        else if (MBGlobal.Instance().bSkipDelayPopup)
            fTimeSet = 0.8f;

        MBGlobal.Instance().DelayFunc(fTimeSet,
            delegate ()
            {
                m_objMultyText.SetActive(false);

                // Types 0 to 4 move the action state forward: the effect state for another
                // player's land goes to selecting, and for an unowned land goes to buying. Type 5
                // finishes a pending travel-select action when one is current, then ends the move.
                // Otherwise type 5 just ends the move.
                if (nType != 5)
                {
                    MB_ACTION_STATE state = MBGamePlayManager.Instance().GetActionState();
                    if (state == MB_ACTION_STATE.OTHER_LAND_EFFECT)
                    {
                        MBGamePlayManager.Instance().SetActionState(MB_ACTION_STATE.OTHER_LAND_SELECTING);
                    }
                    else if (state == MB_ACTION_STATE.NO_OWNER_LAND_EFFECT)
                    {
                        MBGamePlayManager.Instance().SetActionState(MB_ACTION_STATE.NO_OWNER_LAND_BUY);
                    }
                }
                else if(MBGamePlayManager.Instance().m_CurAction != null
                    && MBGamePlayManager.Instance().m_CurAction.e_Type == MB_GAME_ACTION.TRAVEL_SELECT_RESULT)
                {
                    MBGamePlayManager.Instance().m_CurAction.ActionFinished(startType);
                    MBGamePlayManager.Instance().ChangeGameState(MB_GAME_STATE.MOVE_FINISHED);
                }
                else
                {
                    MBGamePlayManager.Instance().ChangeGameState(MB_GAME_STATE.MOVE_FINISHED);
                }
            });
    }

    public void SetSkillUi()
    {

    }

    /// <summary>
    /// Builds the four effect pools with 24 instances each. Each pool gets its count, end time and
    /// type before InitEffect, which needs all three. Competition games load the competition
    /// versions of the rental and price-down effects.
    /// </summary>
    void CreateEffectPool()
    {
        int nCreateMaxCount = 24;

        if (null == m_objDragonBall)
            m_objDragonBall = new MBMemoryPool();

        m_objDragonBall.SetEffectCount(nCreateMaxCount);
        m_objDragonBall.SetEndTime(MBConst.CONLANDEFFECT + 0.5f);
        m_objDragonBall.SetEffectType(MB_POOL_TYPE.ConLandEffect);
        m_objDragonBall.InitEffect(MBResConst.CONLANDEFFECT, m_ojbMemoryPool);

        if (null == m_objLightWall)
            m_objLightWall = new MBMemoryPool();

        m_objLightWall.SetEffectCount(nCreateMaxCount);
        m_objLightWall.SetEndTime(4f);
        m_objLightWall.SetEffectType(MB_POOL_TYPE.LightWall);
        m_objLightWall.InitEffect(MBResConst.LIGHTWALL, m_ojbMemoryPool);

        if (null == m_MoneyEffect3)
            m_MoneyEffect3 = new MBMemoryPool();

        m_MoneyEffect3.SetEffectCount(nCreateMaxCount);
        m_MoneyEffect3.SetEndTime(3);
        m_MoneyEffect3.SetEffectType(MB_POOL_TYPE.MONEYEFFECT3);

		if (MBGlobal.Instance().IsCompetition)
		{
			m_MoneyEffect3.InitEffect(MBResConst.RENTAL_COMPETITION, m_ojbMemoryPool);
		}
		else
		{
			m_MoneyEffect3.InitEffect(MBResConst.RENTAL, m_ojbMemoryPool);
		}

        if (null == m_MoneyEffect4)
            m_MoneyEffect4 = new MBMemoryPool();

        m_MoneyEffect4.SetEffectCount(nCreateMaxCount);
        m_MoneyEffect4.SetEndTime(3);
        m_MoneyEffect4.SetEffectType(MB_POOL_TYPE.MONEYEFFECT4);

		if (MBGlobal.Instance().IsCompetition)
		{
			m_MoneyEffect4.InitEffect(MBResConst.DOWNPRICE_COMPETITION, m_ojbMemoryPool);
		}
		else
		{
			m_MoneyEffect4.InitEffect(MBResConst.DOWNPRICE, m_ojbMemoryPool);
		}
    }

    /// <summary>
    /// Returns nChannel, which nothing in this class changes from its starting value of 1.
    /// </summary>
    public int GetcurrentChaanelIdx()
    {
        return nChannel;
    }

    /// <summary>
    /// The channel image index from GetChannelImgIdx is cast to this enum to choose a background
    /// name.
    /// </summary>
    public enum MB_BACKGROUND_NAME
    {
        NULL = 0,
        CITY = 1,
        FOREST = 2,
        GHOST_TOWN = 3,
        ICE_CASTLE = 4,
        SPACE_STATION = 5,
        DARK_CITY = 6
    }

    /// <summary>
    /// Turns a background value into the suffix of a prefab name, for example FOREST gives
    /// "forest". NULL and any unlisted value give an empty string.
    /// </summary>
    public string GetBackGroudName(MB_BACKGROUND_NAME eBackGround)
    {
        string strName = string.Empty;

        switch (eBackGround)
        {
            case MB_BACKGROUND_NAME.CITY:
                strName = "city";
                break;

            case MB_BACKGROUND_NAME.FOREST:
                strName = "forest";
                break;

            case MB_BACKGROUND_NAME.GHOST_TOWN:
                strName = "ghost_town";
                break;

            case MB_BACKGROUND_NAME.ICE_CASTLE:
                strName = "ice_castle";
                break;

            case MB_BACKGROUND_NAME.SPACE_STATION:
                strName = "space_station";
                break;

            case MB_BACKGROUND_NAME.DARK_CITY:
                strName = "dark_city";
                break;
        }

        return strName;
    }

    /// <summary>
    /// Loads the background panel under m_objGame. Regular games use BGPanel_ plus the channel's
    /// name, couple games use BGPanel_couple, and speed or competition games use BGPanel_Speed.
    /// BGPanel_Speed wins when both that mode and couple apply.
    /// </summary>
    public void SetBackGround()
    {
        int nBackGroundIdx = MBGamePlayManager.Instance().GetChannelImgIdx();
        string backGroundName = GetBackGroudName((MB_BACKGROUND_NAME)nBackGroundIdx);

        string strPath = MBResConst.LOCAL_ASSET_BUNDLE_PATH + "Prefab/InGame/BGPanel_" + backGroundName;

		if (MBGlobal.Instance().IsSpeed || MBGlobal.Instance().IsCompetition)
		{
			strPath = MBResConst.LOCAL_ASSET_BUNDLE_PATH + "Prefab/InGame/BGPanel_Speed";
		}
		else if (MBGamePlayManager.Instance().IsCouple)
        {
            strPath = MBResConst.LOCAL_ASSET_BUNDLE_PATH + "Prefab/InGame/BGPanel_couple";
        }

        m_objBackGround = MBUtil.LoadPrefabOrigTransform(strPath, m_objGame, true);

        //< Start 대회 달라짐 처리
		if (MBGlobal.Instance().IsSpeed || MBGlobal.Instance().IsCompetition)
        {
            // The speed panel holds several variants. All children are hidden, then the
            // "Competititon" child (spelled as written) is shown for competitions, and "Couple" or
            // "Normal" for speed games.
            for(int i = 0; i < m_objBackGround.transform.childCount; ++i)
            {
                m_objBackGround.transform.GetChild(i).gameObject.SetActive(false);
            }

			if (!MBGlobal.Instance().IsCompetition)
			{
				if (MBGamePlayManager.Instance().IsCouple)
				{
					Transform _TrsSpeed = m_objBackGround.transform.Find("Couple");
					if (_TrsSpeed != null)
						_TrsSpeed.gameObject.SetActive(true);
				}
				else
				{
					Transform _TrsSpeed = m_objBackGround.transform.Find("Normal");
					if (_TrsSpeed != null)
						_TrsSpeed.gameObject.SetActive(true);
				}
			}
			else
			{
				Transform _TrsSpeed = m_objBackGround.transform.Find("Competititon");
				if (_TrsSpeed != null)
					_TrsSpeed.gameObject.SetActive(true);
			}
        }
        //> End

        if (null == m_objBackGround)
        {
            Debug.LogError("Scene013Game::SetBackGround(), null == m_objBackGround, FilePath: " + strPath);
            return;
        }
    }

    /// <summary>
    /// Outside the in-game tutorial, asks the server for the round key. When the travel event price
    /// reads 0, it marks the travel popup as skipped, selects the travel map type and requests
    /// event land info. The in-game invite queue is cleared in every case.
    /// </summary>
    public void InitData()
    {
        if (!MBTutorialManager.Instance().IsIngameTutorial)
        {
		    MBNetworkTCP.SendGetRoundKey();

            //* 여행권 체크
            double check = MBEventLand.Instance().GetPrice(eMAP_TYPE.TYPE_TRAVEL);
            if (check == 0)
            {
                MBGamePlayManager.Instance().m_bTravelPopupSkip = true;
                MBEventLand.Instance().MapType = eMAP_TYPE.TYPE_TRAVEL;
                MBNetworkTCP.SendEventLandInfo();
            }
        }

        MBEventQueueIngameInvite.ClearInviteQueue();
    }

    /// <summary>
    /// Called once from SceneLoadCheck. Regular games load Popup_Result_new only if it is not
    /// already loaded, hide it at the origin, and push the open-pack popup only once. Competitions
    /// always load Popup_Result_com and set m_resultPop and m_scriptComResult to it. The buy-land
    /// and transfer-select popups are then created ahead of use.
    /// </summary>
    public void PreLoadPopup()
    {
        if (!MBGlobal.Instance().IsCompetition)
        {
            if (m_resultPop == null)
            {
                m_resultPop = MBUtil.LoadPrefabOrigTransform(MBResConst.UI_POPUP_PATH + "Popup_Result_new", m_objGameUIPopup, true);
                m_scriptResult = m_resultPop.GetComponent<MBResultPopup>();
                m_resultPop.SetActive(false);
                m_resultPop.transform.localPosition = Vector3.zero;
            }
            else
            {
                m_resultPop.SetActive(false);
            }

            if (m_openPackPopup == null)
                m_openPackPopup = MBUIStateManager.Instance.PushOpenPackBuildingPopup(MBOpenPackPopup.receivePackType);
        }
        else
        {
            m_resultPop = MBUtil.LoadPrefabOrigTransform(MBResConst.UI_POPUP_PATH + "Popup_Result_com", m_objGameUIPopup, true);
            m_scriptComResult = m_resultPop.GetComponent<FMComResultPopup>();
            m_resultPop.SetActive(false);
            m_resultPop.transform.localPosition = Vector3.zero;
        }

        //* 미리 만들어 놓기
        MBPopupManager.Instance().AddGamePopupUi(MB_POPUP_TYPE.BUY_LAND, true, false, true);
        MBPopupManager.Instance().AddGamePopupUi(MB_POPUP_TYPE.TRANSFER_SELECT, true, false, true);
    }

    /// <summary>
    /// Sets up the scene in this order: the event tutorial flag, the anchor lookups, base.Start,
    /// InitData, the play counter, analytics and timers. Board, pool and popup setup runs only when
    /// MBGlobal's main frame exists. bSceneLoading is set last, which starts the per-frame
    /// scene-load check in Update.
    /// </summary>
    protected override void Start()
    {
        // Competition games turn the event tutorial off and clear the join-room flag. All other
        // games turn the event tutorial on.
        if (MBGlobal.Instance().IsCompetition)
        {
            MBConst.EVENT_TUTORIAL_ENABLE = false;
            MBGlobal.Instance().IsCompetitionJoinRoom = false;
        }
		else
		{
			MBConst.EVENT_TUTORIAL_ENABLE = true;
		}

        m_nReconnectGame = 0;
        m_chat.gameObject.SetActive(true);

        // Anchor objects not assigned in the inspector are found under UI_InGame by path.
        if (m_objUiLeftAnchors == null)
        {
            m_objUiLeftAnchors  = m_objGameUI.transform.Find("UI_InGame/LeftAnchors").gameObject;
        }

        if (m_objUiRightAnchors == null)
        {
            m_objUiRightAnchors = m_objGameUI.transform.Find("UI_InGame/RightAnchors").gameObject;
        }

        base.Start();

        InitData();

        MBUserInfo.Instance.nGamePlayCnt++;

        if (!MBTutorialManager.Instance().IsIngameTutorial)
        {
            // A per-user PlayerPrefs counter sends a Singular event for the first and second game
            // only. The first game stores 1 and sends GamePlay1. A later game that finds 1 stores
            // 2 and sends GamePlay2. Games after that find 2 and send nothing.
            if (FMMenuTutorialData.Instance().GetTutorialStep() == FM_Main_Tuto_Step.Ready)
            {// 첫 게임.
                PlayerPrefs.SetInt(MBUtil.GetLocalKey(MBUserInfo.Instance.strUID, "GamePlay_Number"), (int)(1));
                SingularSDK.Event("GamePlay1", new object[] { "NUMBER", 1 });
            }
            else
            {
                int nGamePlayNumber = PlayerPrefs.GetInt(MBUtil.GetLocalKey(MBUserInfo.Instance.strUID, "GamePlay_Number"), 0);
                if (nGamePlayNumber == 1)
                {// 두번째 게임
                    PlayerPrefs.SetInt(MBUtil.GetLocalKey(MBUserInfo.Instance.strUID, "GamePlay_Number"), (int)(2));
                    SingularSDK.Event("GamePlay2", new object[] { "NUMBER", 2 });
                }
            }
        }

        // If auto play is not acting, its action is ended so it starts this scene idle.
        if (!MBAutoPlay.Instance().IsAction())
            MBAutoPlay.Instance().ActionEnd();

        m_labelCustomerlist = new List<UILabel>();
        m_boxCustomerlist = new List<BoxCollider>();

        // One timer per seat 0 to 3, matching the four bEmoAni flags that Update walks.
        fDicEmoTime = new Dictionary<int, float>();
        fDicEmoTime.Add(0, 0f);
        fDicEmoTime.Add(1, 0f);
        fDicEmoTime.Add(2, 0f);
        fDicEmoTime.Add(3, 0f);

        if (MBGlobal.Instance().m_MainFrame != null)
        {
            strCheatSpeed = MBGlobal.Instance().m_MainFrame.f_TimeScale.ToString();

            if (MBGlobal.Instance().m_MainFrame.CameraUI != null)
                MBGlobal.Instance().m_MainFrame.CameraUI.enabled = false;

            // A BOARD_SIZE other than 7, 8 or 9 leaves all three boards as they are and
            // m_objCurrentBoard unset.
            switch (MBConst.BOARD_SIZE)
            {
                case 7:
                    m_objBoard2.SetActive(true);
                    m_objCurrentBoard = m_objBoard2;

                    MBUtil.DestroyObject(m_objBoard3);
                    MBUtil.DestroyObject(m_objBoard4);

                    m_objBoard2.transform.localScale = new Vector3(MBGlobal.Instance().v_MainRootScale.x, MBGlobal.Instance().v_MainRootScale.y, 1f);
                    break;

                case 8:
                    m_objBoard3.SetActive(true);
                    m_objCurrentBoard = m_objBoard3;

                    MBUtil.DestroyObject(m_objBoard2);
                    MBUtil.DestroyObject(m_objBoard4);

                    m_objBoard3.transform.localScale = new Vector3(MBGlobal.Instance().v_MainRootScale.x, MBGlobal.Instance().v_MainRootScale.y, 1f);
                    break;

                case 9:
                    m_objBoard4.SetActive(true);
                    m_objCurrentBoard = m_objBoard4;

                    MBUtil.DestroyObject(m_objBoard2);
                    MBUtil.DestroyObject(m_objBoard3);

                    m_objBoard4.transform.localScale = new Vector3(MBGlobal.Instance().v_MainRootScale.x, MBGlobal.Instance().v_MainRootScale.y, 1f);
                    // The simple roulette slots are created only for the 9-size board, so the
                    // reconnect cleanup checks them for null first.
                    m_objSimpleSlot = MBUtil.LoadPrefabOrigTransform(MBResConst.IN_GAME_PREFAB_PATH + "SimpleRoulette", m_objGameCard, true);
                    m_objSimpleSlotMini = MBUtil.LoadPrefabOrigTransform(MBResConst.IN_GAME_PREFAB_PATH + "SimpleRoulette_mini", m_objGameCard, true);
                    m_objSimpleSlot.SetActive(false);
                    m_objSimpleSlotMini.SetActive(false);
                    break;
            }

            // The overlay and both highlight layers get the same root scale as the board so they
            // stay lined up with it.
            m_objBoardOver.transform.localScale = new Vector3(MBGlobal.Instance().v_MainRootScale.x, MBGlobal.Instance().v_MainRootScale.y, 1f);
            m_objGameHighlight.transform.localScale = new Vector3(MBGlobal.Instance().v_MainRootScale.x, MBGlobal.Instance().v_MainRootScale.y, 1f);
            m_objGameHighlightOver.transform.localScale = new Vector3(MBGlobal.Instance().v_MainRootScale.x, MBGlobal.Instance().v_MainRootScale.y, 1f);

            // Enters the SCENE_LOAD state and stops the previous background music before the rest
            // of the UI is built.
            MBGamePlayManager.Instance().ChangeGameState(MB_GAME_STATE.SCENE_LOAD);

            MBSoundManager.Instance().StopBGM();

            if (MBTutorialManager.Instance().IsIngameTutorial && !MBGamePlayManager.Instance().bPracticeTutorial)
            {
            }
            else
            {
                MBCharacterInfoPopupUpdate.ClearData();
            }

            SetDefaultOutBtn();

            if (MBTutorialManager.Instance().IsIngameTutorial) HideOutBtn();

            m_bGetReward = false;
            m_nBuildPartsCount = 0;

            // The pools are built here, after m_ojbMemoryPool exists and before any effect can be
            // requested.
            CreateEffectPool();

            m_objMoneyText.SetActive(false);

            string strPopupMission = "Popup_Mission";
            if(MBGlobal.Instance().IsSpeed)
            {
                strPopupMission = "Popup_Mission_new";
            }

            // Regular games load Popup_Mission, or Popup_Mission_new in speed games, and take its
            // SPMission child only in speed games. Competitions load Popup_CompetitionMission and
            // hide its SPMission child.
            if (!MBGlobal.Instance().IsCompetition)
            {
                m_objPopupMission = MBUtil.LoadPrefabOrigTransform(MBResConst.UI_POPUP_PATH + strPopupMission, m_objGameUI, true);

                //< Start 대회 달라짐 처리
                if (MBGlobal.Instance().IsSpeed)
                    m_objSPMission = m_objPopupMission.transform.Find("SPMission").gameObject;
                //> End
            }
            else
            {
                strPopupMission = "Popup_CompetitionMission";
                m_objPopupMission = MBUtil.LoadPrefabOrigTransform(MBResConst.UI_POPUP_PATH + strPopupMission, m_objGameUI, true);

                if (m_objPopupMission != null)
                {
                    m_objCompetitionMission = m_objPopupMission.transform.Find("SPMission").gameObject;
                }

                m_objCompetitionMission.gameObject.SetActive(false);
            }

            m_labelMoneyTextChild = m_objMoneyText.transform.Find("Text").GetComponent<UILabel>();
            m_imglMoneyBgChild = m_objMoneyText.transform.Find("bg").GetComponent<UISprite>();

            // When the balloon button has its own collider, the plain emoticon collider is turned
            // off so only one of them takes touches.
            if (m_emoBtnBox != null)
            {
                m_emoBox.enabled = false;
            }

            //< Start 대회 달라짐 처리
            if (m_objEmoBalloonBtn != null)
            {
                m_objEmoBalloonBtn.SetActive(false);
                UIWidget _WitZtbSlot = m_objEmoBalloonBtn.gameObject.GetComponent<UIWidget>();
                if (MBGamePlayManager.Instance().ePlayType == MB_TYPE_PLAY.TEAM)
                {
                    _WitZtbSlot.topAnchor.absolute = 306;
                    _WitZtbSlot.bottomAnchor.absolute = 149;
                }
                else
                {
                    _WitZtbSlot.topAnchor.absolute = 306;
                    _WitZtbSlot.bottomAnchor.absolute = 149;
                }
            }
            //> End

            if (MBTutorialManager.Instance().IsIngameTutorial)
            {
                if (m_objEmoBalloonBtn != null)
                    m_objEmoBalloonBtn.SetActive(false);

                EmoticonBalloon = false;
            }

            // In the in-game or result tutorial, the tutorial prefab is loaded under this scene
            // and given the turn label, focus target and card deck tab found by path in this
            // hierarchy.
            if (MBTutorialManager.Instance().IsIngameTutorial || MBTutorialManager.Instance().IsResultTutorial)
            {
                string strTutorialInGamePath = string.Empty;

                strTutorialInGamePath = MBResConst.BUNDLE_INGAME_PATH + "Game_Tutorial_InGame_new";

                GameObject goTutorialInGame = MBUtil.LoadPrefabOrigTransform(strTutorialInGamePath, gameObject, false);

                if (null != goTutorialInGame)
                {
                    MBIngameTutorialManager pIngameTutorialManager = goTutorialInGame.GetComponent<MBIngameTutorialManager>();
                    if (null != pIngameTutorialManager)
                    {
                        pIngameTutorialManager.m_objRemainTurn          = transform.Find("Game_BoardOver/Turn_count/Remain_Turn").GetComponent<UILabel>();
                        pIngameTutorialManager.m_obj_TargetFocus        = transform.Find("Game_ScreenShot/targetFocus").gameObject;
                        pIngameTutorialManager.m_obj_CardBuilding       = transform.Find("Game_ScreenShot/CardDeck_Tab_Management").gameObject;
                    }
                }
                else
                {
                    Debug.LogError("Scene013Game::Start(), null == goTutorialInGame");
                }
            }

            MBUserInfo.Instance.m_BuffList_INGAME.Clear();

            // The black background is created only once, under the chessman layer, and starts
            // hidden.
            if (null == m_objBlackBg)
            {
                GameObject obj = MBUtil.LoadPrefabOrigTransform(MBResConst.BUNDLE_INGAME_PATH + "BlackBackGround", m_objChessManOver, true);
                m_objBlackBg = obj.transform.GetComponent<UISprite>();
            }

            SetBlackBgView(false);

            // Remaining refills are the design maximum minus the charges the user has used. For
            // example, a maximum of 3 with 1 used leaves 2, so the refill-popup-shown flag is
            // reset. At 0 or fewer the flag is left as it is.
            int nRefillRemainCnt = MBDesignData.refillMoneyResetData.game_money_max_charge_cnt - MBUserInfo.Instance.nGame_Money_Charge_Cnt;
            if (nRefillRemainCnt > 0)
            {
                MBGlobal.Instance().bViewRefillPopup = false;
            }

            MBGlobal.Instance().bViewRestorePopup = false;

            bSceneLoading = true;
        }
    }

    /// <summary>
    /// Moves the black background before it is shown. With bSlot it goes under the other-build
    /// popup's RouletteFrame at depth 0, but only when that popup exists and it is the local turn.
    /// Otherwise it goes under the chessman layer at depth 500. If there is no target, or it is
    /// already the parent, nothing moves.
    /// </summary>
    public void SetParentChange(bool bSlot=false)
    {
        GameObject objSetParent = null;
        int nDepth = 0;

        if(bSlot)
        {
            if(MBGamePlayManager.Instance().m_objOtherBuildPop != null &&
                MBGamePlayManager.Instance().IsMyTurn())
            {
                if (null == m_goRouletteFrame)
                    m_goRouletteFrame = MBGamePlayManager.Instance().m_objOtherBuildPop.transform.Find("RouletteFrame").gameObject;

                objSetParent = m_goRouletteFrame;
            }
        }
        else
        {
            objSetParent = m_objChessManOver;
            nDepth = 500;
        }

        if (objSetParent != null && objSetParent != m_objBlackBg.gameObject.transform.parent.gameObject)
        {
            MBUtil.ChangeParent(objSetParent, m_objBlackBg.gameObject, true);
            m_objBlackBg.transform.localPosition = Vector3.zero;
            m_objBlackBg.depth = nDepth;
        }
    }

    /// <summary>
    /// Does nothing until Start has created the background. The background is reparented only when
    /// it is being shown. Hiding leaves it under its last parent.
    /// </summary>
    public void SetBlackBgView(bool bVisible, bool bSlot=false)
    {
        if(m_objBlackBg != null)
        {
            if (bVisible)
            {
                SetParentChange(bSlot);
            }

            m_objBlackBg.gameObject.SetActive(bVisible);
        }
    }

    public void OnClickEmoTiconBalloon()
    {
        MBSoundManager.Instance().PlayOneShot("touch");
        EmoTiconView(true);
    }

    public void OnClickEmoCloseBtn()
    {
        MBSoundManager.Instance().PlayOneShot("touch");
        EmoTiconView(false);
    }

    /// <summary>
    /// Opens or closes the chat panel. It is ignored when no chat is assigned.
    /// </summary>
    public void EmoTiconView(bool _visible)
    {
        if (m_chat == null) return;
        m_chat.Open(_visible);
    }

    public void PlayEmoTicon(int nCharIdx, int nEmoType, int nIdx, MB_CHESSMAN eChessman, string strChat="", FM_Chat_Option _eChatOption = FM_Chat_Option.None)
    {
        if (m_chat == null) return;
        m_chat.PlayEmoTicon(nCharIdx, nEmoType, nIdx, eChessman, strChat, _eChatOption);
    }

    /// <summary>
    /// Arms seat idx's emoticon timer from zero. Update closes it after MBConst.CHATTINGVIEWTIME
    /// seconds. idx must be 0 to 3.
    /// </summary>
    private void ResetEmoticonTime(int idx)
    {
        bEmoAni[idx] = true;
        fDicEmoTime[idx] = 0f;
    }

    /// <summary>
    /// A seat index is cast straight to MB_CHESSMAN, so Update's seats 0 to 3 map to the first four
    /// chessman values.
    /// </summary>
    public void DestroyObjEmoticon(int idx = -1)
    {
        if (m_chat == null) return;
        // No index (the result popup's call) closes every player's emoticon.
        if (idx < 0) { for (int i = 0; i < (int)MB_CHESSMAN.MAX; i++) m_chat.CloseEmoTicon((MB_CHESSMAN)i); return; }
        m_chat.CloseEmoTicon((MB_CHESSMAN)idx);
    }

    /// <summary>
    /// Keeps five recent custom chat lines in PlayerPrefs, in slots named after FM_EMOTICONTEXT 0
    /// to 4, each falling back to strBaseString. A line already saved in any slot changes nothing.
    /// Otherwise it goes into the lowest slot still holding its default. If no slot holds its
    /// default, every line shifts down one slot and the oldest is dropped. The UI is then
    /// refreshed.
    /// </summary>
    public void SettingEmoTiconText(string strChat)
    {
        bool bSettingEnd = false;
        int nIdxSearch = -1;
        // The scan runs from 4 down to 0 and overwrites nIdxSearch each time, so it ends on the
        // lowest default slot. Example: slot 0 custom and slots 1 to 4 default gives 1.
        for(int i = 4; i >= 0; --i)
        {
            FM_EMOTICONTEXT eIdx = (FM_EMOTICONTEXT)i;
            string strEmoticon = PlayerPrefs.GetString(eIdx.ToString(), strBaseString[i]);

            if(strEmoticon == strChat)
            {
                bSettingEnd = true;
            }
            if(strEmoticon == strBaseString[i])
            {
                nIdxSearch = i;
            }
        }

        if (!bSettingEnd)
        {
            if(nIdxSearch == -1)
            {
                // Going from 4 down to 1, each slot copies the slot above it before that slot is
                // overwritten. Example: A,B,C,D,E plus new F becomes F,A,B,C,D.
                for (int i = 4; i >= 0; --i)
                {
                    if (i > 0)
                    {
                        string strEmoticon = PlayerPrefs.GetString(((FM_EMOTICONTEXT)(i - 1)).ToString(), strBaseString[i - 1]);
                        PlayerPrefs.SetString(((FM_EMOTICONTEXT)(i)).ToString(), strEmoticon);
                    }
                    else
                    {
                        PlayerPrefs.SetString(((FM_EMOTICONTEXT)(i)).ToString(), strChat);
                    }
                }
            }
            else
            {
                PlayerPrefs.SetString(((FM_EMOTICONTEXT)(nIdxSearch)).ToString(), strChat);
            }
            ChangeEmoticonText();
        }
    }

    /// <summary>
    /// Refreshes the five saved-chat buttons. A custom line gets black text and an enabled
    /// collider. A slot still holding its default gets gray text (100/255) and a disabled collider.
    /// Every text is also copied into m_EmoStr at index i + 4.
    /// </summary>
    public void ChangeEmoticonText()
    {
        for (int i = 0; i < 5 ; ++i )
        {
            FM_EMOTICONTEXT eIdx = (FM_EMOTICONTEXT)i;
            string strEmoticon = PlayerPrefs.GetString(eIdx.ToString(), strBaseString[i]);
            if(strEmoticon != strBaseString[i])
            {
                // 비활성 -> 활성.
                m_boxCustomerlist[i].enabled = true;
                m_labelCustomerlist[i].color = new Color(0f, 0f, 0f);
            }
            else
            {
                // 활성 -> 비활성.
                m_boxCustomerlist[i].enabled = false;
                m_labelCustomerlist[i].color = new Color(100f / 255f, 100f / 255f, 100f / 255f);
            }

            m_labelCustomerlist[i].text = PlayerPrefs.GetString(eIdx.ToString(), strBaseString[i]);

            m_EmoStr[i + 4] = PlayerPrefs.GetString(eIdx.ToString(), strBaseString[i]);
        }
    }

    public void EmoticonSet()
    {
        if (m_chat == null) return;
        m_chat.Set();
    }

    /// <summary>
    /// The clicked object's name holds three numbers joined by underscores, for example "2_1_5"
    /// gives 2, 1, 5, and they are sent with the local player's order. Fewer parts leave the
    /// missing values at 0. More than three parts overflow arrInt, and a non-number part makes
    /// Int32.Parse throw. The delay flag is set before parsing, so a failed click still blocks
    /// clicks for one frame.
    /// </summary>
    public void OnClickEmotiCon(GameObject _obj)
    {
        if (EmoTiconDelay)
        {
            return;
        }

        EmoTiconDelay = true;

        string strName = _obj.name;
        string[] strArray = strName.Split('_');
        int[] arrInt = new int[3];
        for (int i = 0; i < strArray.Length; ++i)
        {
            arrInt[i] = System.Int32.Parse(strArray[i]);
        }

        EmoTiconView(false);

        var allChessman = MBChessManManager.Instance().GetChessManList();
        MBChessMan localChessMan = null;

        for (int i = 0; i < allChessman.Count; i++)
        {
            // The local player is the chessman with type LOCAL. With no such chessman, nothing is
            // sent.
            if (allChessman[i].e_UserType == MB_USER_TYPE.LOCAL)
            {
                localChessMan = allChessman[i];
            }
        }

        if (localChessMan != null)
        {
            MBNetworkTCP.SendEmoticon(arrInt[0], arrInt[1], arrInt[2], (int)localChessMan.e_Order);
        }
    }

    /// <summary>
    /// Stops the reconnect timeout that Update runs and resets its elapsed time.
    /// </summary>
    public void InitReconnectTIme()
    {
        fReConnectTime = 0;
        m_bReConnectIng = false;
    }

    /// <summary>
    /// Abandons the game. The reconnect timer is cleared first so Update does not call this again.
    /// Then the disconnect popup is closed, the game state is set to NULL, TCP is disconnected and
    /// the game restarts.
    /// </summary>
    public void GoToTitle()
    {
        // 처음으로 이동할때는 재접속시도 시간을 초기화 해야한다.
        InitReconnectTIme();
        MBGlobal.Instance().m_MainFrame.DisConnectLoadingPopup(false, FMINGAME_PACKET_ERROR.NULL);

        MBGamePlayManager.Instance().ChangeGameState(MB_GAME_STATE.NULL);
        MBNetworkTcpManager.Instance().Disconnect();
        MBUtil.RestartGame();
    }

    /// <summary>
    /// Called from Update while m_bReConnectIng is set. The time keeps adding up across attempts
    /// until InitReconnectTIme resets it.
    /// </summary>
    public void UpdateReConnectTime()
    {
        fReConnectTime += Time.deltaTime;

        if (fReConnectTime >= MBConst.TCP_INGAME_RECONNECT_TIME)
        {
            GoToTitle();
        }
    }

    /// <summary>
    /// Polled by Update until the scene manager reports the game scene. Then it clears the flag and
    /// preloads popups, so PreLoadPopup runs once.
    /// </summary>
    void SceneLoadCheck()
    {
        if (MBSceneManager.Instance().GetCurrentScene() == MB_SCENE._013_GAME)
        {
            bSceneLoading = false;

            PreLoadPopup();
        }
    }

    /// <summary>
    /// Counts the competition clock down and writes it to the remaining-time label. Example:
    /// LimitTime 120 and 30.4 seconds elapsed give (int)89.6 = 89. When the result reaches 0 or
    /// below, IsLimitTime goes false and Update stops calling this.
    /// </summary>
    void UpdateLimitTime()
    {
        fLimitTime += Time.deltaTime;

        int nTime = (int)(LimitTime - fLimitTime);

        if (MBGamePlayManager.Instance().labelRemainTime != null)
        {
            MBGamePlayManager.Instance().labelRemainTime.text = MBUtil.TimeSecToString(nTime);
        }

        if (nTime <= 0)
        {
            nTime = 0;
            IsLimitTime = false;
        }
    }

    protected override void Update()
    {
        // Timers run first, each only when its flag is set: competition countdown, reconnect
        // timeout, scene-load check, then the reconnect lockout.
        if (IsLimitTime && MBGlobal.Instance().IsCompetition)
        {
            UpdateLimitTime();
        }

        if (m_bReConnectIng)
            UpdateReConnectTime();

        if(bSceneLoading)
            SceneLoadCheck();

        if(bReConnectPossible == false)
            UpdateDisConnectCheck();

        // Emoticon countdown per seat. When a seat's time reaches MBConst.CHATTINGVIEWTIME its
        // emoticon is closed, and the flag and time are reset.
        for (int i = 0; i < bEmoAni.Length; i++ )
        {
            if (bEmoAni[i])
            {
                fDicEmoTime[i] += Time.deltaTime;
                if (fDicEmoTime[i] >= MBConst.CHATTINGVIEWTIME)
                {
                    DestroyObjEmoticon(i);
                    bEmoAni[i] = false;
                    fDicEmoTime[i] = 0f;
                }
            }   
        }

        if (EmoTiconDelay)
        {
            // Any frame with Time.deltaTime above zero lifts the click delay, so it lasts about
            // one frame. With a zero time step it holds.
            fTime += Time.deltaTime;

            if (fTime > 0f)
            {
                EmoTiconDelay = false;
                fTime = 0f;
            }
        }

        // The base update runs before the game tick and touch handling, and after the timers.
        base.Update();

        //< Start UI Layer
        if (mUpdateFrame != Time.frameCount)
        {
            // The game flow and auto play are ticked here once per frame, not in their own Update.
            mUpdateFrame = Time.frameCount;
            // 현재게임 진행
            MBGamePlayManager.Instance().Update();
            MBAutoPlay.Instance().Update();
            //< End
            if (
                MBGamePlayManager.Instance().e_GameState > MB_GAME_STATE.ACTION_ROULETTE ||
                MBGamePlayManager.Instance().e_GameState == MB_GAME_STATE.NULL)
            {
                // While the dice button is held, popups and the mini slot return to full alpha,
                // the drag is dropped and the rest of the frame is skipped.
                if (MBGamePlayManager.Instance().obj_GameDiceButton != null && MBGamePlayManager.Instance().obj_GameDiceButton.m_bPressing)
                {
                    MBPopupManager.Instance().AlphaInGamePopup(1);

                    if (m_objSimpleSlotMini != null)
                        m_objSimpleSlotMini.GetComponent<MBSimpleRoulette>().SetAlpha(1f);

                    isDraging = false;
                    touchPos = Vector2.zero;

                    return;
                }

                // An open ladder game or user info popup stops camera control. So does a land info
                // popup whose land has more than three cards.
                var popupInfo = MBPopupManager.Instance().GetGamePopupUi(MB_POPUP_TYPE.LADDER_GAME);

                if(popupInfo != null && popupInfo.gameObject.activeInHierarchy == true)
                {
                    return;
                }

                popupInfo = MBPopupManager.Instance().GetGamePopupUi(MB_POPUP_TYPE.LAND_INFO);

                if (popupInfo != null && popupInfo.gameObject.activeInHierarchy == true)
                {
                    MBLand landInfo = MBLandManager.Instance().GetLandById(popupInfo.m_nLandId);

                    if (landInfo.l_CardList.Count > 3)
                    {
                        return;
                    }
                }

                popupInfo = MBPopupManager.Instance().GetGamePopupUi(MB_POPUP_TYPE.USER_INFO);
                if (popupInfo != null && popupInfo.gameObject.activeInHierarchy == true)
                {
                    return;
                }

                MBPopupManager.Instance().AlphaInGamePopup(1);

                //g<Start UI Layer 슬롯 포함
                if (m_objSimpleSlotMini != null)
                    m_objSimpleSlotMini.GetComponent<MBSimpleRoulette>().SetAlpha(1f);

                // Touch panning runs only while the game camera exists and is not returning. While
                // it returns, the else branch below restores full alpha and drops the drag.
                if (MBGamePlayManager.Instance().GetObjCameraGame() != null && MBGamePlayManager.Instance().GetObjCameraGame().IsComebackCamera() == false)
                {
                    float distanceMulti = 0.002f;
                    float touchDistance = 1.5f;
                    if (Input.touchCount > 0)
                    {
                        // Only the first touch is read. Other fingers are ignored.
                        for (int i = 0; i < Input.touchCount; ++i)
                        {
                            if (i == 0)
                            {
                                Touch touch = Input.GetTouch(i);

                                switch (touch.phase)
                                {
                                    case TouchPhase.Began:
                                        isDraging = false;
                                        touchPos = touch.position;
                                        break;

                                    // A drag begins once the finger is 30 pixels or more from
                                    // where it went down. At that point the anchor, camera
                                    // position and ortho size are captured, and each later move is
                                    // measured from that anchor.
                                    case TouchPhase.Moved:
                                        float moveTouchDistance = Vector2.Distance(touchPos, touch.position);
                                        if (isDraging || moveTouchDistance >= 30f)
                                        {
                                            if (!isDraging)
                                            {
                                                isDraging = true;

                                                midleTouchPos = touch.position;
                                                currCamPos = MBGamePlayManager.Instance().GetObjCameraGame().GetCameraPos();
                                                currZoomSize = MBGamePlayManager.Instance().GetObjCameraGame().GetCameraOrtho();
                                                minZoomSize = currZoomSize;
                                            }

                                            float distacneZoomMulti = Vector2.Distance(midleTouchPos, touch.position);
                                            // Zoom tightens by 0.002 per pixel dragged from the
                                            // anchor. For example, size 5 and 500 pixels gives 4.
                                            // minZoomSize keeps the smallest value this drag has
                                            // reached, never below
                                            // MBCameraGame.MIN_ORTHO_CAMERA_SIZE.
                                            float zoomSetting = currZoomSize - (distacneZoomMulti * distanceMulti);
                                            if (minZoomSize > zoomSetting)
                                            {
                                                minZoomSize = zoomSetting;
                                            }

                                            if (minZoomSize < MBCameraGame.MIN_ORTHO_CAMERA_SIZE)
                                            {
                                                minZoomSize = MBCameraGame.MIN_ORTHO_CAMERA_SIZE;
                                            }

                                            // The camera moves opposite the finger at 1.5 times
                                            // the distance. For example, dragging 100 pixels right
                                            // moves x 150 to the left. It is then clamped to
                                            // ±m_disX_max and ±m_disY_max.
                                            float calcX = (midleTouchPos.x - touch.position.x) * touchDistance + currCamPos.x;
                                            float calcY = (midleTouchPos.y - touch.position.y) * touchDistance + currCamPos.y;


                                            if (calcX < -m_disX_max)
                                                calcX = -m_disX_max;
                                            if (calcX > m_disX_max)
                                                calcX = m_disX_max;

                                            if (calcY < -m_disY_max)
                                                calcY = -m_disY_max;
                                            if (calcY > m_disY_max)
                                                calcY = m_disY_max;

                                            Vector3 calcPos = new Vector3(calcX, calcY, currCamPos.z);

                                            MBGamePlayManager.Instance().GetObjCameraGame().UpdateCameraMovePos(calcPos);
                                            MBGamePlayManager.Instance().GetObjCameraGame().UpdateCameraOrtho(minZoomSize, true);
                                        }
                                        break;

                                    // Lifting the finger after a real drag asks the game manager
                                    // to bring the camera back. A simple tap does not.
                                    case TouchPhase.Ended:
                                        if (isDraging)
                                        {
                                            MBGamePlayManager.Instance().SetCombackCamera();
                                        }

                                        isDraging = false;
                                        break;
                                }
                            }
                        }
                    }

                    // Popups and the mini slot fade to 0.2 alpha while a drag is active so the
                    // board shows through.
                    if (isDraging)
                    {
                        MBPopupManager.Instance().AlphaInGamePopup(0.2f);

                        if (m_objSimpleSlotMini != null)
                            m_objSimpleSlotMini.GetComponent<MBSimpleRoulette>().SetAlpha(0.2f);
                    }
                }
                else//g>End UI Layer 슬롯 포함
                {
                    MBPopupManager.Instance().AlphaInGamePopup(1);

                    //g<Start UI Layer 슬롯 포함
                    if (m_objSimpleSlotMini != null)
                        m_objSimpleSlotMini.GetComponent<MBSimpleRoulette>().SetAlpha(1f);

                    isDraging = false;
                    touchPos = Vector2.zero;
                    //g>End UI Layer 슬롯 포함
                }
            }
        }
    }

    IEnumerator UseMemoryLog()
    {
        while(true)
        {
            yield return new WaitForSeconds(1.0f);

            Debug.Log1(string.Format("Allocated Mem: {0}mb Reserved Mem: {1}mb UnUseRrv Mem: {2}mb",
                                     Profiler.GetTotalAllocatedMemory() / 1000000,
                Profiler.GetTotalReservedMemory() / 1000000, // total amount of memory reserved for use by Unity and its subsystems
                                     Profiler.GetTotalUnusedReservedMemory() / 1000000));

        }

    }

    /// <summary>
    /// The back key first closes an open user info popup. Failing that it closes a two-button popup
    /// on top of the UI state stack. Otherwise it shows a notice that closes itself after 2.5
    /// seconds.
    /// </summary>
    public override void OnClickedBackKey()
    {
        var popupInfo = MBPopupManager.Instance().GetGamePopupUi(MB_POPUP_TYPE.USER_INFO);
        if (popupInfo != null && popupInfo.gameObject.activeInHierarchy == true)
        {
            Popup_UserInfo leftPopup = popupInfo as Popup_UserInfo;
            if (leftPopup != null)
            {
                leftPopup.CloseStart();
                return;
            }
        }

        MBUIState curUiState = MBUIStateManager.Instance.m_sSceneState.Peek();
        if (curUiState is MBBasicBtn2Popup)
        {
            MBBasicBtn2Popup popupTmp = curUiState as MBBasicBtn2Popup;
            if (popupTmp != null)
            {
                popupTmp.CloseStart();
                return;
            }
        }

        MBUIStateManager.Instance.PushPopupBasic6BtnAutoClose_Ingame("", MBText.ingame_backbtn_error_text, true, 2.5f);
    }

    /// <summary>
    /// Runs after a long pause. It flags a reset in progress, clears network errors and
    /// reinitializes TCP. Then it restarts the game if the scene was still loading, starts a
    /// reconnect if the game is not at its result, or, at the result, turns off ReGameStart and
    /// sets the room-ban flag.
    /// </summary>
    private void PauseReConnectCheck()
    {
        // 현재 씬이 게임이 아니면 검사 무시함
        if (MBSceneManager.Instance().GetCurrentScene() != MB_SCENE._013_GAME)
            return;

        MBGlobal.Instance().m_IngameResetProcess = true;

        MBNetworkTcpManager.Instance().ClearErrorDic();
        MBNetworkTcpManager.Instance().Disconnect();
        MBNetworkTcpManager.Instance().Init();

        if (MBGamePlayManager.Instance().IngameSceneLoading)
        {// 씬 로딩 중이면 재시작
            MBGamePlayManager.Instance().IngameSceneLoading = false;

            MBGamePlayManager.Instance().ChangeGameState(MB_GAME_STATE.NULL);
            MBUtil.RestartGame();
        }
        else if (MBGamePlayManager.Instance().e_GameState != MB_GAME_STATE.RESULT)
        {
            // The disconnect popup is shown before ReConnectGameStart, which may go straight to
            // the title when it gives up.
            MBGlobal.Instance().m_MainFrame.DisConnectLoadingPopup(true, FMINGAME_PACKET_ERROR.DISCONNECT_CONNECT);
            MBGamePlayManager.Instance().m_SceneGame.ReConnectGameStart();
        }
        else
        {
            MBGlobal.Instance().ReGameStart = false;

            MBGamePlayManager.Instance().m_bRoomBan = true;
        }
    }

    /// <summary>
    /// Pausing records the time and sends a ping. On resume, a long absence triggers a reconnect. A
    /// short one speeds the main frame up for as many seconds as the app was away. Both are ignored
    /// when there is no main frame or during the in-game tutorial.
    /// </summary>
    void OnApplicationPause(bool bPause)
    {
        Debug.LogWarning("OnApplicationPause, GameScene : " + bPause);
        MBGlobal.Instance().AddScreenlog("OnApplicationPause : " + bPause);

		if (MBGlobal.Instance().m_MainFrame == null)
			return;

        // 튜토리얼 중에는 무시함.
        if (MBTutorialManager.Instance().IsIngameTutorial)
            return;

        if (bPause == false)
        {
            // 이전 시간과의 차이가 일정 시간 이상일 때는 자동으로 연결하지 않는다.
            long lCalcTick = DateTime.Now.Ticks - lPauseTime;

            // DateTime ticks are 100 ns, so dividing by 10,000,000 gives whole seconds, truncated.
            // For example, 2.9 seconds away gives 2.
            lCalcTick = lCalcTick / 10000000;

            float fPauseTime = Convert.ToSingle(lCalcTick);

            if (fPauseTime >= MBConst.PAUSE_SUSPENDTIME)
            {
                PauseReConnectCheck();
            }
            else
            {
                // Short pause: a ping is sent and the main frame runs at MBConst.PAUSE_MAX_SPEED
                // for fPauseTime seconds, then drops back to 1000 and clears bSetTimeScale. A
                // pause under one second gives 0 and restores at once.
                bSetTimeScale = true;

				MBNetworkTCP.SendPing();

                MBGlobal.Instance().m_MainFrame.f_TimeScale = MBConst.PAUSE_MAX_SPEED;

                MBGlobal.Instance().DelayFunc(fPauseTime,
                                              delegate ()
                                              {
                                                  MBGlobal.Instance().m_MainFrame.f_TimeScale = 1000;
                                                  bSetTimeScale = false;
                                              });
            }
        }
        else
        {
            // The time recorded here is what the next resume compares against.
            lPauseTime = DateTime.Now.Ticks;
			MBNetworkTCP.SendPing();
        }
    }

    public bool GetOutBtnState() { return m_bOutBtn; }
    public void SetDefaultOutBtn()
    {
        m_bOutBtn = false;
    }
    public void HideOutBtn()
    {
        m_bOutBtn = false;
    }

    /// <summary>
    /// Toggles the reserved exit and sends the new state: 1 when it is now reserved, 0 when it is
    /// cancelled.
    /// </summary>
    public void OnChangeOutState()
    {
        byte out_state = 0;

        if (m_bOutBtn)
        {
            m_bOutBtn = false;
            out_state = 0;
        }
        else
        {
            m_bOutBtn = true;
            out_state = 1;
        }

        MBNetworkTCP.SendResrvationExit(out_state);
    }

    /// <summary>
    /// Renders m_texRenderTexture into the given texture and returns true. It returns false without
    /// rendering when no source is assigned.
    /// </summary>
    public bool CopyRenderTexture(MBUIRenderTexture texture)
    {
        if (m_texRenderTexture != null)
        {
            texture.DoRender(m_texRenderTexture);
            return true;
        }

        return false;
    }

    public void RenderTextureActive(bool active)
    {
        active = false;
        if (m_texRenderTexture != null)
        {
            m_texRenderTexture.gameObject.SetActive(active);
        }
    }

    /// <summary>
    /// Points the UI chessman's own camera at the in-game view and renders it into the texture.
    /// Nothing happens when there is no UI chessman.
    /// </summary>
    public void SetUpRenderTexture(MBUIRenderTexture texture)
    {
        MBChessMan ui_chessMan = MBChessManManager.Instance().GetUIChessMan();
        if (ui_chessMan != null)
        {
            ui_chessMan.SetUpSelfCamera(MB_CHESSMAN_CAM.INGAME_MY_CAM);
            texture.DoRender(ui_chessMan.m_camSelfCamera);
        }
    }

    /// <summary>
    /// The local player is the first chessman of type LOCAL. Its camera renders into
    /// m_texRenderTexture, which must be assigned.
    /// </summary>
    public void SetUpMyRenderTexture()
    {
        List<MBChessMan> listChessMan = MBChessManManager.Instance().GetChessManList();
        MBChessMan my_chessMan = listChessMan.Find(x => x.e_UserType == MB_USER_TYPE.LOCAL);
        if (my_chessMan != null)
        {
            my_chessMan.SetUpSelfCamera(MB_CHESSMAN_CAM.INGAME_MY_CAM);
            m_texRenderTexture.DoRender(my_chessMan.m_camSelfCamera);
        }
    }

    /// <summary>
    /// Hides the render texture object and releases its texture when one is assigned.
    /// </summary>
    public void ReleaseRenderTexture()
    {
        if(m_texRenderTexture != null)
        {
            m_texRenderTexture.gameObject.SetActive(false);
            m_texRenderTexture.ReleaseTexture();
        }
    }

    public void SetUpMyBankrupt()
    {
        RenderTextureActive(false);
    }

    /// <summary>
    /// Drops the fraction before formatting. For example, 1234.9 shows as 1234. The label must
    /// already be cached, either by Start or by SetMoneyEffectDelay.
    /// </summary>
    public void SetMoneyTextNew(double _dMoney)
    {
        dBundleMoney = Math.Floor(_dMoney);
        m_labelMoneyTextChild.text = MBUtil.GetMoneyStringTwoLayer(dBundleMoney);
    }

    /// <summary>
    /// Delays the fade-in of the money text and its background by the same amount. Both children
    /// are found if they are not cached yet, and each must have a TweenAlpha.
    /// </summary>
    public void SetMoneyEffectDelay(float fDelay)
    {
        if(m_labelMoneyTextChild == null)
        {
            m_labelMoneyTextChild = m_objMoneyText.transform.Find("Text").GetComponent<UILabel>();
        }

        if(m_imglMoneyBgChild == null)
        {
            m_imglMoneyBgChild = m_objMoneyText.transform.Find("bg").GetComponent<UISprite>();
        }

        m_labelMoneyTextChild.transform.GetComponent<TweenAlpha>().delay = fDelay;
        m_imglMoneyBgChild.transform.GetComponent<TweenAlpha>().delay = fDelay;
    }

    public void SetMoneyTextVisible(bool _bVisible, float fDelayTime = 0)
    {
        m_objMoneyText.SetActive(_bVisible);
    }

    public void SetMoneyText(double _dMoney)
    {
    }

    public void MoneyTextVisible(bool _bVisible)
    {
    }

    /// <summary>
    /// Needs the main frame. During the in-game and practice tutorials it hides the auto-play area
    /// each time the scene object is enabled.
    /// </summary>
    void OnEnable()
    {
        if (MBGlobal.Instance().m_MainFrame == null)
            return;

        if (MBTutorialManager.Instance().IsIngameTutorial
            || MBTutorialManager.Instance().IsPraticeTutorial)
        {//< - AutoButton
            m_objAutoOn.SetActive(false);
        }
    }

    void OnDisable()
    {
    }

    public bool SkipEffect
    {
        get { return bSkipEffect; }
        set { bSkipEffect = value; }
    }
    public void MainFrameSpeedUp(bool bTimeScaleUp)
    {
        MBGlobal.Instance().m_MainFrame.IsTimeScaleUp = bTimeScaleUp;
    }

    /// <summary>
    /// Acts only when SkipEffect is on: up sets the time scale to 5000 and marks bSetTimeScale,
    /// down sets it back to 1000 and clears the flag.
    /// </summary>
    public void MainFrameUpDown(bool bUp)
    {
        if (bSkipEffect)
        {
            if (bUp)
            {
                MBGamePlayManager.Instance().m_SceneGame.bSetTimeScale = true;
                MBGlobal.Instance().m_MainFrame.f_TimeScale = 5000;
            }
            else
            {
                MBGamePlayManager.Instance().m_SceneGame.bSetTimeScale = false;
                MBGlobal.Instance().m_MainFrame.f_TimeScale = 1000;
            }
        }
    }

    /// <summary>
    /// Makes the two user info panels fully transparent and hides the emoticon balloon button.
    /// </summary>
    public void CHeatHideUserInfo()
    {
        bool bAlpha = false;

        GameObject obj = m_objGameUI.transform.Find("UI_InGame/UserInfo_left_top").gameObject;
        UIWidget widget = obj.GetComponent<UIWidget>();

        widget.alpha = 0f;

        GameObject obj2 = m_objGameUI.transform.Find("UI_InGame/UserInfo_right_bottom").gameObject;
        UIWidget widget2 = obj2.GetComponent<UIWidget>();

        widget2.alpha = 0f;

        if (m_objEmoBalloonBtn != null)
        {
            m_objEmoBalloonBtn.SetActive(bAlpha);
        }
    }

    /// <summary>
    /// Cheat buttons in one column, starting at y 160 and moving down 40 each. The first pair sends
    /// the skip-effect cheat as 1 or 0. The last three set the time scale to 1000, 0 or 20000, and
    /// first set the stop-check and wait-packet timestamps to now.
    /// </summary>
    public void OnGUI()
    {
        if (MBGlobal.Instance().m_bCheat)
        {
            Rect rect = new Rect(0f, 160f, 100f, 40);

            // skipEffect
            if (GUI.Button(rect, "SkipEffectOn"))
            {
                MBNetworkTCP.SendEtc(PACKET_TYPE.CHEAT, 1);
            }

            rect.y  += nDeviceYPos;
            rect.height = nDeviceHeight;
            if (GUI.Button(rect, "SkipEffectOff"))
            {
                MBNetworkTCP.SendEtc(PACKET_TYPE.CHEAT, 0);
            }

            rect.y += nDeviceYPos;
            rect.height = nDeviceHeight;
            if (GUI.Button(rect, "SaveFile"))
            {
                if (MBBuildSetting.IS_DEBUG_LOG_MODE_SAVE)
                    MBLogFileManager.Instance().SaveList(false);
            }

            rect.y += nDeviceYPos;
            rect.height = nDeviceHeight;
            if (GUI.Button(rect, "GameDestroy"))
            {
                MBNetworkTCP.SendGameDestroy();
            }

            rect.y += nDeviceYPos;
            rect.height = nDeviceHeight;
            if (GUI.Button(rect, "Normal"))
            {
                MBGamePlayManager.Instance().m_lStopCheckDelayTime = System.DateTime.Now.Ticks;
                MBGamePlayManager.Instance().m_lWaitPacketTime = System.DateTime.Now.Ticks;
                MBGlobal.Instance().m_MainFrame.f_TimeScale = 1000f;
            }

            rect.y += nDeviceYPos;
            rect.height = nDeviceHeight;
            if (GUI.Button(rect, "Stop"))
            {
                MBGamePlayManager.Instance().m_lStopCheckDelayTime = System.DateTime.Now.Ticks;
                MBGamePlayManager.Instance().m_lWaitPacketTime = System.DateTime.Now.Ticks;
                MBGlobal.Instance().m_MainFrame.f_TimeScale = 0f;
            }

            rect.y += nDeviceYPos;
            rect.height = nDeviceHeight;
            if (GUI.Button(rect, "VeryFast"))
            {
                MBGamePlayManager.Instance().m_lStopCheckDelayTime = System.DateTime.Now.Ticks;
                MBGamePlayManager.Instance().m_lWaitPacketTime = System.DateTime.Now.Ticks;
                MBGlobal.Instance().m_MainFrame.f_TimeScale = 20000f;
            }
        }
    }

    //< - AutoInGame
    void DirectAutoPlay()
    {
        if (MBChessManManager.Instance().GetLocalUser() != null)
        {
            MB_CHESSMAN localUserOrder = MBChessManManager.Instance().GetLocalUser().e_Order;

            if (MBGamePlayManager.Instance().obj_GameDiceButton.gameObject.activeInHierarchy)
            {
                //< - 주사위
                MBGamePlayManager.Instance().obj_GameDiceButton.DicePress(false, true);
            }
            else
            {
                if (localUserOrder == MBGamePlayManager.Instance().GetCurrentChessMan().e_Order)
                {
                    MBAutoPlay.Instance().SendEchoTimeOverSelect();
                }
            }
        }
    }

    /// <summary>
    /// Invoked 0.5 seconds after an auto-play tap to allow the next tap.
    /// </summary>
    public void BtnDelay()
    {
        m_bClickAuto = false;
    }

    /// <summary>
    /// Sends the new auto-play state and blocks taps for 0.5 seconds. Turning auto off also ends a
    /// pending release.
    /// </summary>
    public void SendAutoChange(bool bAuto)
    {
        if(!bAuto)
            bAutoReleasing = false;

        m_bClickAuto = true;
        Invoke("BtnDelay", 0.5f);
        MBNetworkTCP.SendOnlineAutoPlayStatus(bAuto);
    }

    public int ReconnectGame
    {
        get { return m_nReconnectGame; }
        set { m_nReconnectGame = value; }
    }

    public int nConnectTyCnt
    {
        get { return m_nConnectTryCnt; }
        set { m_nConnectTryCnt = value; }
    }

    /// <summary>
    /// Runs from Update while reconnects are locked out. After more than 5 seconds it allows the
    /// next attempt and resets the time.
    /// </summary>
    public void UpdateDisConnectCheck()
    {
        fDelayTime += Time.deltaTime;

        if (fDelayTime > 5f)
        {
            bReConnectPossible = true;
            fDelayTime = 0f;
        }
    }

    /// <summary>
    /// One reconnect attempt. It chooses a popup from the try count, refreshes server time on the
    /// fifth try, and restarts the game on the tenth. Otherwise it waits for the lockout to lift,
    /// clears the board state, disconnects and reconnects. complet runs one frame later on every
    /// path, including a failure or server error.
    /// </summary>
    IEnumerator ReconnectStart(System.Action complet)
    {
        // = = = =
        // 접속 시도시 가이드팝업 띄우기
        // = = = =
        if (nConnectTyCnt < 3)
        {
            // For the first three tries the popup says reconnecting, or game data reset when that
            // flag was set. The flag is cleared here. From the third try on, the RECONNECT_3 popup
            // is shown instead.
            if (MBGlobal.Instance().bReelDataReset)
                MBGlobal.Instance().m_MainFrame.DisConnectLoadingPopup(true, FMINGAME_PACKET_ERROR.GAME_DATA_RESET);
            else
                MBGlobal.Instance().m_MainFrame.DisConnectLoadingPopup(true, FMINGAME_PACKET_ERROR.RECONNECT);

            MBGlobal.Instance().bReelDataReset = false;
        }

        MBGlobal.Instance().AddScreenlog("Reconnect Step1 : " + bReConnectPossible);

        if (nConnectTyCnt >= 3)
        {
            MBGlobal.Instance().m_MainFrame.DisConnectLoadingPopup(true, FMINGAME_PACKET_ERROR.RECONNECT_3);
        }

        // On exactly the fifth try, requests the server time and waits in 0.1-second steps until
        // bReadyRespone is cleared or about two seconds pass.
        if (nConnectTyCnt == 5)
        {//< Start 시간 서버 갱신
            MBGlobal.Instance().m_MainFrame.StartCoroutine(MBNetworkHTTP.Instance().RequestFuncServerTime(null));
            bReadyRespone = true;
            float fReadyTime = 0f;

            while (bReadyRespone)
            {
                fReadyTime += 0.1f;

                yield return new WaitForSeconds(0.1f);

                if (fReadyTime > 2f)
                {// 2초 체크
                    bReadyRespone = false;
                }
            }
        }//> End

        // 재접속 10번 시도 실패
        if (nConnectTyCnt == 10)
        {
            // The tenth try gives up: the popup is closed, the state is set to NULL and the game
            // restarts.
            MBGlobal.Instance().m_MainFrame.DisConnectLoadingPopup(false, FMINGAME_PACKET_ERROR.NULL);

            MBGlobal.Instance().AddScreenlog("Reconnect 10 Fail");
            MBGamePlayManager.Instance().ChangeGameState(MB_GAME_STATE.NULL);
            MBUtil.RestartGame();
        }
        else
        {
            // Waits for UpdateDisConnectCheck to lift the lockout from the previous attempt.
            while (!bReConnectPossible)
            {
                yield return new WaitForSeconds(0.1f);
            }

            // = = == = =
            // 접속 시도
            // = = == = =
            if (!bServerDie)
            {
                //< Start 링크 관련 처리
                MBGamePlayManager.Instance().LinkBuyLand = false;
                // Clears link, travel, random item, skill balloon and dice-count state so the
                // board can be rebuilt from the server after reconnecting.
                MBGamePlayManager.Instance().m_bLinkAction = false;
                MBGamePlayManager.Instance().IsTravelSelect = false;
                //< End;

                MBChessManManager.Instance().AllDestroyRandomItem();
                Singleton<FMSKillBalloonManager>.Instance.AllDestoryObj();
                MBGlobal.Instance().m_bReconnectingImg = true;

                MBGamePlayManager.Instance().obj_GameDiceButton.ShowLandMoveCount(false);

                //< Start 이동권 관련 처리
                MBLandManager.Instance().RemoveTravelBuff();
                //< End

                if (!MBGlobal.Instance().IsSpeed)
                    MBGamePlayManager.Instance().ReconnectMission = true;

                // Stops all main frame coroutines, then removes leftover effects, chessman objects
                // and roulette pools.
                MBGlobal.Instance().m_MainFrame.StopAllCoroutines();
                StopMainFrameCorouine_Stabilization();

                ////< Start UI Layer
                SetBlackBgView(false);

                MBLandManager.Instance().ChangeBlockToNormal();
                if (m_objSimpleSlot != null) m_objSimpleSlot.SetActive(false);
                if (m_objSimpleSlotMini != null) m_objSimpleSlotMini.SetActive(false);
                m_objSideLight.SetActive(false);
                ////< End

                MBLandManager.Instance().ChangeBlockToNormal();

                MBPopupManager.Instance().RemainBuildInfo();

                MBAutoPlay.Instance().ActionEnd();

                MBGamePlayManager.Instance().bTest = true;

                // Resets the TCP manager and clears queued network actions before the state is
                // changed.
                MBNetworkTcpManager.Instance().Disconnect();
                MBNetworkTcpManager.Instance().Init();

                MBGamePlayManager.Instance().m_ActionListNetwork.ClearAction();

                // If the current action has not finished, this waits one frame. The action is
                // dropped either way.
                if (MBGamePlayManager.Instance().m_CurAction != null && MBGamePlayManager.Instance().m_CurAction.IsFinished() == false)
                {
                    yield return new WaitForEndOfFrame();
                }

                MBGamePlayManager.Instance().m_CurAction = null;
                MBGlobal.Instance().ReGameStart = true;

                MBGamePlayManager.Instance().bHaveSlot = false;

                if (MBGamePlayManager.Instance().m_MissionClass != null)
                {
                    MBGamePlayManager.Instance().m_MissionClass.nEndCnt = 0;
                    MBGamePlayManager.Instance().m_MissionClass.IsMissionEffecting = false;
                    MBGamePlayManager.Instance().m_MissionClass.OnclickedMissionOff();
                }

                List<MBLand> l_listLand = MBLandManager.Instance().GetLandList();

                // Removes every land's links and sets every land's skill turns to zero.
                for (int i = 0; i < l_listLand.Count; i++)
                    l_listLand[i].DirectDestroyLink();

                List<MBLand> l_listTotalLand = MBLandManager.Instance().GetLandList();

                // 여행권에 걸린 버프상태도 날린다.
                for (int i = 0; i < l_listTotalLand.Count; i++)
                    l_listTotalLand[i].m_nSkillRemainTurn = 0;

                // Resets each chessman: clicked land, balloon, turn arrow, name, turn gauge, lock
                // icon, land item icon and mission marks.
                for (int chessIndex = 0; chessIndex < MBChessManManager.Instance().GetChessManCnt(); chessIndex++)
                {
                    MBChessMan cm = MBChessManManager.Instance().GetChessManList()[chessIndex];
                    cm.n_ClickLandId = 0;
                    cm.BalloonDisApear();
                    cm.SetTurnArrowVisible(false);
                    cm.SetNameVisible(true);

                    cm.obj_UserInfo.SetTurnGaugeStart(false);

                    cm.IsLockVisibleIcon = false;

                    cm.DestoryLandItemIcon();

                    cm.obj_UserInfo.SetActiveMissionAllOff();
                }

                // Resets the camera, moves to RECONNECT_READY, removes game popups and finishes
                // the current action, then waits one second before connecting.
                MBGamePlayManager.Instance().GetObjCameraGame().ResetCompulsionCamera(1.6f);
                MBGamePlayManager.Instance().ChangeGameState(MB_GAME_STATE.RECONNECT_READY);

                MBPopupManager.Instance().AllRemoveGamePopupUI(false);
                MBGamePlayManager.Instance().ActionFinish();
                //< End

                yield return new WaitForSeconds(1f);

                // Counts the try, locks out the next one for 5 seconds and opens connection 0.
                // ReconnectGame also goes up here, and ReConnectGameStart checks it against 3.
                nConnectTyCnt++;
                bConnectTryStart = true;
                bReConnectPossible = false;
                MBGamePlayManager.Instance().bTest = false;
                MBNetworkTcpManager.Instance().Connection(0);
                ReconnectGame++;
            }
            else
            {
                // When the server is marked down, only the server-error popup is shown and no
                // connection is tried.
                MBGlobal.Instance().m_MainFrame.DisConnectLoadingPopup(true, FMINGAME_PACKET_ERROR.SERVERERROR);
            }
        }

        // The one-frame yield keeps complet from running in the same frame as the connection call.
        yield return null;
        if (complet != null)
        {
            complet();
        }
    }

    /// <summary>
    /// Starts a reconnect unless a duplicate login was flagged. More than three attempts already
    /// made, or order selection not finished, sends the player to the title instead. Otherwise it
    /// resumes the action controller, starts the overall timeout and runs ReconnectStart, then
    /// ReConnectedAfter.
    /// </summary>
    public void ReConnectGameStart()
    {
        // 중복 로그인에 걸렸을때는 접속 안되게
        if (MBGamePlayManager.Instance().m_bDuplecate)
            return;

        if (ReconnectGame > 3 || MBGamePlayManager.Instance().IsOrderSelectFinished == false)
        {
            // 재접속 3번 실패시 게임 종료
            GoToTitle();
        }
        else
        {
            MBGamePlayManager.Instance().GetActionControler().Resume();

            MBGlobal.Instance().m_IngameResetProcess = false;

            m_bReConnectIng = true;
            StartCoroutine(ReconnectStart(delegate ()
            {
                StartCoroutine(ReConnectedAfter());
            }));
        }
    }

    /// <summary>
    /// Waits frame by frame until TCP reports connected, then asks the server for the game's user
    /// list.
    /// </summary>
    public IEnumerator ReConnectedAfter()
    {
        while(MBNetworkTcpManager.Instance().IsConnected() == false)
        {
            yield return null;
        }

        MBNetworkTCP.SendGameUserDBList();
    }

    /// <summary>
    /// Clears anything still on screen from the interrupted game: start effects, chessman objects
    /// and scale, the multiplier banner, emoticons, roulette and mission building lists, the
    /// roulette card pool and the slot result card.
    /// </summary>
    void StopMainFrameCorouine_Stabilization()
    {
        // 화면에 남아 있는게 있으면 제거 해야함
        SetStartEffect(false);

        List<MBChessMan> plList = MBChessManManager.Instance().GetChessManList();

        if (plList != null)
        {
            foreach (var pl in plList)
            {
                pl.RestartGameDestroyObj();
                pl.PlayScaleAni(1f, 0.1f);
            }
        }

        if (m_objMultyText != null)
            m_objMultyText.SetActive(false);

        if (m_chat != null)
            m_chat.CloseEmoticonAll();

        if (MBGamePlayManager.Instance().listRouletteResultCard != null)
            MBGamePlayManager.Instance().listRouletteResultCard.Clear();

        if (MBGamePlayManager.Instance().m_listMissionBuilding != null)
            MBGamePlayManager.Instance().m_listMissionBuilding.Clear();

        if (MBGamePlayManager.Instance().IsRouletteCardPool())
        {
            MBGamePlayManager.Instance().GetRouletteCardPool().Release();
            MBGamePlayManager.Instance().m_poolRouletteCard = null;
        }

        if (MBGamePlayManager.Instance().m_objSlotResultCard != null)
        {
            MBGamePlayManager.Instance().m_objSlotResultCard.CardDestory();
        }
    }

    //< Start UI Layer
    public void OnChangeAutoStateOn()
    {
        // Taps are ignored while a release is pending.
        if(bAutoReleasing)
            return;

        if(CheckAutoDelayActionCheck())
        {
            Invoke("BtnDelay", 0.5f);
            m_bClickAuto = true;
            bAutoReleasing = true;
            m_labelAutoMain.fontSize = 35;
            m_labelAutoMain.text = MBText.Auto_release_progress;
            m_labelAutoSub.fontSize = 25;
            m_labelAutoSub.text = MBText.Auto_release_nextturn;
        }
        else
        {
            SendAutoChange(false);
        }
    }

    public void OnChangeAutoStateOff()
    {
        SendAutoChange(true);
    }

    /// <summary>
    /// Updates the auto-play area. Nothing happens in tutorials or when there is no local user. Any
    /// running tween on the area is stopped first. Turning on sets the labels and slides the area
    /// to local y 0 over 0.7 seconds. Popup buttons are disabled while auto is on.
    /// </summary>
    public void SetAutoStateButton(bool bOn)
    {
        if (MBTutorialManager.Instance().IsIngameTutorial || MBTutorialManager.Instance().IsPraticeTutorial)
        {
            return;
        }

        if (MBChessManManager.Instance().GetLocalUser() == null)
            return;

        iTween.Stop(m_objAutoOn);

        if (bOn)
        {
            m_labelAutoMain.fontSize = 45;
            m_labelAutoMain.text = MBText.ingame_autoplaying;
            m_labelAutoSub.fontSize = 25;
            m_labelAutoSub.text = MBText.ingame_autoplay_stop;
            m_objAutoOn.SetActive(bOn);
            iTween.MoveTo(m_objAutoOn, iTween.Hash("y", 0, "islocal", true, "time", 0.7f, "easytype", iTween.EaseType.linear));
        }
        else
        {
            m_objAutoOn.SetActive(bOn);
        }

        MBPopupManager.Instance().BtnActivation(!bOn);
    }

    public void HideAutoOffButton(bool bHide)
    {
        if (MBTutorialManager.Instance().IsIngameTutorial)
        {
            return;
        }
    }

    /// <summary>
    /// Shows or hides the start effect for the current mode and always hides the other mode's
    /// effect.
    /// </summary>
    public void SetStartEffect(bool bActive)
    {
        //< Start 대회 이펙트 처리
        if (MBGlobal.Instance().IsCompetition)
        {
            if (m_objStartEffect_Competition != null)
                m_objStartEffect_Competition.SetActive(bActive);

            if (m_objStartEffect != null)
                m_objStartEffect.SetActive(false);
        }
        else
        {
            if (m_objStartEffect_Competition != null)
                m_objStartEffect_Competition.SetActive(false);

            if (m_objStartEffect != null)
                m_objStartEffect.SetActive(bActive);
        }
        //< End
    }
    //> End

    private bool CheckAutoDelayActionCheck()
    {
        bool bResult = false;

        if(MBGamePlayManager.Instance().m_CurAction != null)
        {
            MB_GAME_ACTION actionType = MBGamePlayManager.Instance().m_CurAction.e_Type;

            switch(actionType)
            {
                case MB_GAME_ACTION.GOLDKEY_EXCHANGE_SELECT:
                    break;
            }
        }

        return bResult;
    }

    /// <summary>
    /// Editor context-menu helper: opens the character info popup for a random grade-1 character at
    /// its maximum level.
    /// </summary>
    [ContextMenu("Debug_ShowIngameEventQueue")]
    private void Debug_ShowIngameEventQueue()
    {
        MBInfoCharacterData infoTemp;

        infoTemp = new MBInfoCharacterData(MBCharacterData.GetRandomChar(MB_CARD_GRADE.LV_1).m_nId);
        infoTemp.m_nLevel = infoTemp.maxLevel;

        MBCharacterInfoPopupAdded castedPopup = MBUIStateManager.Instance.PushCharacterInfoPopupAdded(infoTemp, infoTemp, true);
    }
}
