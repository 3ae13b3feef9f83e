using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


/// <summary>
/// 캐릭터 획득 연출을 하는 팝업 창
/// </summary>
public class MBOpenPackCharacterPopup : MBPopupLayer
{
    /// <summary>
    /// 리소스 경로
    /// </summary>
    public static string StateName = MBResConst.UI_POPUP_PATH + "Popup_OpenPackCharacter3";

    /// <summary>
    /// 캐릭터 정보
    /// </summary>
    public MBInfoCharacterData infoCharacterDataMain;
    /// <summary>
    /// 서브 캐릭터일때 서브 캐릭터의 정보
    /// </summary>
    public MBInfoCharacterData infoCharacterDataSub;
    /// <summary>
    /// 외부에서 코드 로직으로 캐릭터 정보 설정한 경우
    /// </summary>
    [HideInInspector]
    public MBInfoCharacterData infoCharacterData;

    /// <summary>
    /// 캐릭터 획득 화면의 타입
    /// </summary>
    [Header("[MBOpenPackCharacterPopup]")]
    public CharacterPopupType characterPopupType = CharacterPopupType.CharacterPackDetail;
    /// <summary>
    /// 캐릭터 팩 클릭 이펙트
    /// </summary>
    [Tooltip("캐릭터 팩 클릭 이펙트")]
    public float delayCharacterPackOpenEffect = 0.5f;
    /// <summary>
    /// 배경 이펙트 재생 시간
    /// </summary>
    [Tooltip("반짝이는 이펙트 시작 시간")]
    public float delayOpenEffectBackground = 2.3f;
    /// <summary>
    /// 캐릭터 화면 열리면 재생하는 효과음
    /// </summary>
    [Tooltip("케릭터 이펙트 사운드")]
    public float delayPlayCharacterSound = 2.0f;
    /// <summary>
    /// 캐릭터 모델이 로딩되는 시간
    /// </summary>
    [Tooltip("캐릭터 모델 생성 시간")]
    public float delayCharacterModel = 2.0f;
    /// <summary>
    /// 캐릭터 모델 이펙트가 로딩되는 시간
    /// </summary>
    [Tooltip("캐릭터 모델 뒤에 나오는 이펙트 생성 시간")]
    public float delayCharacterModelEffect = 2.0f;
    /// <summary>
    /// 캐릭터 화면의 보상 UI 연출
    /// </summary>
    [Tooltip("버튼 생성 시간")]
    public float delayCameraMovement = 5f;
    /// <summary>
    /// 캐릭터 정보 연출 시작 시간
    /// </summary>
    [Tooltip("캐릭터 정보 연출 시작 시간")]
    public float delayCharacterInfo = 6.0f;
    /// <summary>
    /// 캐릭터 정보 생성 시간
    /// </summary>
    [Tooltip("캐릭터 정보 생성 시간")]
    public float delayCharacterNameUI = 2.0f;
    /// <summary>
    /// 버튼 생성 시간
    /// </summary>
    [Tooltip("버튼 생성 시간")]
    public float delayOpenButton = 2.0f;
    /// <summary>
    /// 캐릭터 등급이 업그레이드 됐을 때 연출 스크롤 시작 시간
    /// </summary>
    [Tooltip("캐릭터 등급 스크롤 시작 시간")]
    public float delayGradeScroll = 4.0f;
    /// <summary>
    /// 캐릭터 등급이 업그레이드 됐을 때 연출 스크롤 시간
    /// </summary>
    [Tooltip("캐릭터 등급 스크롤 시간")]
    public float durationGradeScroll = 0.5f;

    public float durationCharacterPackOpen = 2.0f;
    public float eventQueue_durationCharacterGradeUpOpen = 2.0f;

    #region Private Variable
    /// <summary>
    /// 뽑기 종류
    /// </summary>
    [HideInInspector]
    public MBOpenPackPopup.PACK_TYPE packType = MBOpenPackPopup.PACK_TYPE.CHARACTER;
    /// <summary>
    /// 캐릭터 팩 클릭 했는지 여부
    /// </summary>
    bool clickedCharacterPack = false;
    /// <summary>
    /// 캐릭터 정보 리스트
    /// </summary>
    [HideInInspector]
    public List<MBInfoCharacterData> listInfoCharacterData = new List<MBInfoCharacterData>();
    /// <summary>
    /// 번호 리스트의 인덱스
    /// </summary>
    [HideInInspector]
    public int currentIndex = 1;
    /// <summary>
    /// 옵션 버튼이 켜져 있는지
    /// </summary>
    bool m_isOptionOn = false;
    #endregion

    #region 본체
    /// <summary>
    /// 버튼들의 부모
    /// </summary>
    public GameObject objButtonRoot;
    /// <summary>
    /// 팩 본체 오브젝트가 들어가는 부모
    /// </summary>
    public GameObject objPackbodyRoot;
    /// <summary>
    /// 캐릭터 팩 버튼
    /// </summary>
    public GameObject objCharacterPack;
    /// <summary>
    /// 팩 본체 오브젝트
    /// </summary>
    [HideInInspector]
    public GameObject objPackbody;
    /// <summary>
    /// 팩 본체의 트윈 애니메이션 배열
    /// </summary>
    UITweener[] listTweenPackbody;

    /// <summary>
    /// 캐릭터 모델이 들어가는 부모
    /// </summary>
    public GameObject objRootCharacter;
    /// <summary>
    /// 캐릭터 모델
    /// </summary>
    [HideInInspector]
    public GameObject objCharacter;

    /// <summary>
    /// 단계 이미지
    /// </summary>
    public UITexture m_foorBg;

    public GameObject m_shadowImg;

    /// <summary>
    /// 고급 등급 캐릭터 이펙트
    /// </summary>
    public GameObject m_premiumEFF;
    /// <summary>
    /// 일반 등급 캐릭터 이펙트
    /// </summary>
    public GameObject m_nomalEff;

    /// <summary>
    /// 구매 결과를 받았을 때 호출
    /// </summary>
    public Action<BuyItemResponse> onBuyItem;
    #endregion

    #region 상점 관련
    [Header("[정보 팝업]")]
    [SerializeField] MBCharacterInfoViewNew m_charInfoView; // 캐릭터 획득 정보
    public GameObject objOkButtonCenter;    // 확인 버튼 위치가 중앙
    public GameObject objEquipBtnOn;        // 이 국가 친구들과 함께 하겠어요. 토글 on 버튼
    public GameObject objEquipBtnOff;       // 이 국가 친구들과 함께 하겠어요. 토글 off 버튼
    public GameObject objEquipBtnOnBT;      // 이 국가 친구들과 함께 하겠어요. 토글 on 버튼 버블 BT

    // 상점 모음
    [Header("[상점 모음]")]
    public MBShopInfomation shopInfomation;         // 구입 정보 모음
    Popup_ChannelRestore m_channelRestorePop;       // 채널링 재연동 팝업

    // 뽑기 포인트
    [Header("[뽑기 마일리지(가제: 스타포인트)]")]
    public GameObject m_starPoint;
    public GameObject m_starPointTag;
    public GameObject m_starPointLabel;

    public UILabel m_starPointTagLabel;

    /// <summary>
    /// 캐릭터 친구 이벤트 재구매 완료 팝업
    /// </summary>
    MBBasicBtn2Popup popup;
    #endregion

    #region 연출
    /// <summary>
    /// 단계 이미지
    /// </summary>
    public UISprite[] m_floor = new UISprite[2];
    #endregion

    Dictionary<string, GameObject> dicObjCharacter = new Dictionary<string, GameObject>();

    /// <summary>
    /// 캐릭터 획득 화면의 타입
    ///  - 뽑기
    ///  - 캐릭터 팩 상세 보기
    /// </summary>
    public enum CharacterPopupType
    {
        CharacterPack,          // 뽑기
        CharacterPackDetail,    // 캐릭터 팩 상세
    }

    #region MBPopupLayer Override
    /// <summary>
    /// 팝업이 열릴 때
    /// </summary>
    private void OnEnable()
    {
        MBTopInfomation.Instance.m_isOpenPackCharacterPopup = true;

        switch (MBSceneManager.Instance().GetCurrentScene())
        {
            case MB_SCENE._010_MAIN_MENU:
                MBCommonUIManager.Instance.SetActiveUI(MB_COMMONUI.OPTION, false);
                break;
            case MB_SCENE._013_GAME:
                break;
            default:
                MBCommonUIManager.Instance.SetActiveUI(MB_COMMONUI.TOPBACK2, false);
                break;
        }
    }

    /// <summary>
    /// 팝업이 닫힐 때
    /// </summary>
    private void OnDisable()
    {
        MBTopInfomation.Instance.m_isOpenPackCharacterPopup = false;

        switch (MBSceneManager.Instance().GetCurrentScene())
        {
            case MB_SCENE._010_MAIN_MENU:
                MBCommonUIManager.Instance.SetActiveUI(MB_COMMONUI.OPTION, true);
                break;
            case MB_SCENE._013_GAME:
                break;
            default:
                MBCommonUIManager.Instance.SetActiveUI(MB_COMMONUI.TOPBACK2, true);
                break;
        }
    }

    /// <summary>
    /// 스타트 시점
    /// </summary>
    protected override void Start()
    {
        base.Start();
        currentIndex = 1;

        m_starPoint.SetActive(false);       // 획득한 스타포인트( 가제: 뽑기 마일리지 )
        m_starPointTag.SetActive(false);    // 다수의 캐릭터를 획득한 경우 표시하는 태그

        // A pack type of NONE means the reveal starts with no pack prefab, so the model, info card
        // and buttons appear without the opening animation.
        SetupShop();
        SetupCharacterPack(packType == MBOpenPackPopup.PACK_TYPE.NONE);
        AnimateOpenPack();

        // Touch under the popup is turned on here, and Update turns it back on whenever something
        // else turns it off while this popup is on top.
        MBGlobal.Instance().m_MainFrame.EnableTouchUnderPopup(true);

        // ~캐릭터 확보하기~ 버튼을 눌러서 옵션 버튼이 활성화됨.옵션이 켜진 상태였다면 꺼지기 해줘야 함.
        m_isOptionOn = MBTopInfomation.Instance.GetOptionButton().activeInHierarchy;

        // 채널링 팝업을 받아온다
        for (int i = 0; i < MBUIStateManager.Instance.m_sSceneState.Count; i++)
        {
            var uiState = MBUIStateManager.Instance.m_sSceneState.ElementAt(i);

            if (uiState is Popup_ChannelRestore)
            {
                m_channelRestorePop = uiState as Popup_ChannelRestore;
            }
        }
        
        // 팝업 닫힐 때 채널링 재연동 체크를 하지 않는다
        if(m_channelRestorePop != null)
        {
            // The channel-restore popup is hidden without animation while this popup is open.
            // OnClickCharacterScene shows it again.
            m_channelRestorePop.SetActiveWithoutAnimator(false);
        }
    }

    protected override void Update()
    {
        base.Update();
        // This runs every frame. It only acts when this popup is the top popup and touch under it
        // has been turned off.
        if (MBPopupLayer.GetTopPopup() as MBOpenPackCharacterPopup && !MBGlobal.Instance().m_MainFrame.IsEnableTouchUnderPopup())
            MBGlobal.Instance().m_MainFrame.EnableTouchUnderPopup(true);
    }

    /// <summary>
    /// 캐릭터 팝업 종료 시점
    /// </summary>
    public override void CloseStart()
    {
        // The shared star point info is cleared on close so the next reveal popup does not show
        // points from this one.
        MBGlobal.m_starPointInfo = null;

        // 팝업 창이 닫히는 시점이다.
        base.CloseStart();
    }
    #endregion

    #region 캐릭터 획득
    /// <summary>
    /// 캐릭터 획득 준비
    /// </summary>
    void SetupCharacterPack(bool noPackImage = false /* 이미지를 사용하지 않는 경우 */)
    {
        if (objCharacter != null)
            objCharacter.SetActive(false);

        m_starPoint.SetActive(false);
        m_starPointTag.SetActive(false);

        objButtonRoot.SetActive(false);

        objCharacterPack.SetActive(!noPackImage);
        if (objOkButtonCenter != null)
        {
            objOkButtonCenter.SetActive(characterPopupType == CharacterPopupType.CharacterPackDetail);
            // When the buy button is hidden, the centred OK button is moved to x = 328. Only x
            // changes; y and z are kept.
            if (!shopInfomation.visibleBuyButton)
            {
                // 각 상점 구매 클릭=>광고 요구=>거부=>광고 재요구=>거부를 할 경우에 생기는 포켓 백이 바탕을 닫는 버튼이 되어버림
                Vector3 temp = objOkButtonCenter.transform.localPosition;
                temp.x = 328;
                objOkButtonCenter.transform.localPosition = temp;
            }
        }

        // The info card and floor are hidden only when character data was set from code. They come
        // back on later in PlayCharacterInfo and SetFloor.
        if (infoCharacterData != null)
        {
            m_charInfoView.gameObject.SetActive(false);
            m_floor[0].gameObject.SetActive(false);
        }

        LoadCharPackBox(noPackImage);
    }

    /// <summary>
    /// 캐릭터 획득 창을 로딩한다
    ///  - 임시 캐릭터 보상 연출 미취득, 취득 시
    /// </summary>
    void LoadCharPackBox(bool noPackImage = false)
    {
        // Any earlier pack body is destroyed first, so a restart or the next character never
        // leaves two pack prefabs under the root.
        MBUtil.DestroyImmediateObject(objPackbody);
        objPackbody = null;

        if (!noPackImage)
        {
            objCharacterPack.SetActive(true);
            var resPath = MBUtil.GetOpenPackResName(packType);
            objPackbody = MBUtil.LoadPrefabInitTransform(resPath, objPackbodyRoot);

            objPackbody.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            objPackbody.transform.localPosition = new Vector3(0, -30, 0);

            // Every tween under the pack root is set back to its start and disabled. The pack then
            // holds its first pose until PlayOpenCharacterPack enables the tweens. Alpha tweens
            // also get their value set to "from" so the final alpha does not show for a frame.
            listTweenPackbody = objPackbodyRoot.transform.GetComponentsInChildren<UITweener>();
            for (int i = 0; i < listTweenPackbody.Length; ++i)
            {
                if (listTweenPackbody[i] is TweenAlpha)
                {
                    TweenAlpha tween = listTweenPackbody[i] as TweenAlpha;
                    tween.value = tween.from;
                }
                listTweenPackbody[i].tweenFactor = 0f;
                listTweenPackbody[i].enabled = false;
            }
        }
    }
    #endregion
    #region 상점 코드
    /// <summary>
    /// 취소 버튼
    /// </summary>
    public override void OnClickedBackKey()
    {
        // 친구 이벤트
        if (MBMainFrame.s_bRebuy_Friends)
        {
            // 취소 확인 버튼을 눌렀을 경우
            Action btnCallBack = () =>
            {
                // The flag is cleared before the base close runs, so the back key taken again
                // during the close does not open the cancel prompt a second time.
                MBMainFrame.s_bRebuy_Friends = false;

                // 친구 캐릭터 획득 취소 처리
                base.OnClickedBackKey();

                _OnClickedBackKey();

                // 카드 장착화면을 갱신 한다.
                if (MBSceneManager.Instance().GetCurrentSceneState().m_eScene == MB_SCENE._100_CHARACTER_MANAGE)
                {
                    Scene100CharacterManageNew scene100 = MBSceneManager.Instance().GetCurrentSceneState() as Scene100CharacterManageNew;
                    if (scene100 != null)
                        scene100.RefreshUserCharacterElement();
                }
            };

            // 친구 캐릭터 획득
            if (popup == null)
            {
                // 친구 획득 이벤트 종료 팝업이 있는 경우 : 뒤로가기 버튼을 누른 경우 획득하고 친구 이벤트 종료 팝업을 연다.
                if (shopInfomation.m_RebuyEventFinishPopup)
                {
                    // When the event-finish popup exists, the character is kept and the popup
                    // closes without asking.
                    MBMainFrame.s_bRebuy_Friends = false;
                    shopInfomation.m_RebuyEventFinishPopup.CloseStart();
                    _OnClickedBackKey();
                }
                else
                {
                    // The confirm popup is stored in a field. A second back key while it is open
                    // closes that popup instead of opening another one.
                    popup = MBUIStateManager.Instance.PushPopupBasic2BtnOkOrCancel(string.Empty, MBText.shop_friends_alert_close, true);
                    popup.m_onBtn0 = btnCallBack;
                }
            }
            else
            {
                // 카카오에서 뒤로 가기 하는 경우...
                popup.CloseStart();
            }
        }
        else
        {
            _OnClickedBackKey();
        }
    }

    /// <summary>
    /// 확인 버튼
    /// </summary>
    private void _OnClickedBackKey()
    {
        // 캐릭터 확보 취소안내 팝업 => 확인 누를 시 상점으로 바로 팝업이 뜨지 않도록 코드 추가
        if (MBUIStateManager.Instance.m_sSceneState.Peek() is MBBasicBtn2Popup)
        {
            // If a two-button popup is on top of the stack, the back key is passed to it and this
            // popup stays open.
            MBUIStateManager.Instance.m_sSceneState.Peek().OnClickedBackKey();
        }
        else
        {
            if (MBSceneManager.Instance().GetCurrentSceneState().m_eScene == MB_SCENE._100_CHARACTER_MANAGE)
            {
                Scene100CharacterManageNew scene100 = MBSceneManager.Instance().GetCurrentSceneState() as Scene100CharacterManageNew;
                if (scene100 != null)
                    scene100.RefreshUserCharacterElement();
            }

            // The character screen is refreshed before the base close, so the list already shows
            // the new character when this popup goes away.
            base.OnClickedBackKey();

            // 옵션 버튼이 켜져 있었다면 다시 켜준다
            if (m_isOptionOn)
            {
                MBCommonUIManager.Instance.SetActiveUI(MB_COMMONUI.OPTION, true);
            }
        }
    }
    #endregion

    #region 획득 관련
    /// <summary>
    /// 팩이 열리는 이펙트 연출
    /// </summary>
    private void AnimateOpenPack()
    {
        m_premiumEFF.SetActive(false);
        m_nomalEff.SetActive(false);
        SetEquipFriendBT(true);

        // The flag makes the reveal start only once. EventQueueRestart clears it so a repeat
        // purchase can play the reveal again.
        if (!clickedCharacterPack)
        {
            clickedCharacterPack = true;
            StartCoroutine(Play());
        }
    }
    #endregion

    #region 캐릭터 획득 이벤트 버튼 Event
    /// <summary>
    /// 선물함을 통해서 중복 캐릭터를 획득한 경우
    ///  - 획득한 캐릭터가 1개가 아닌경우 다음 캐릭터 정보 표시
    ///  - 획득한 캐릭터가 더는 없으면 팝업 종료
    /// </summary>
    public void OnClickDone()
    {
        // 다음 캐릭터 카드 보여주기
        if (currentIndex < listInfoCharacterData.Count)
        {
            EventQueueOpenNextCharacter();
        }
        else
        {
            CloseStart();
        }
    }

    /// <summary>
    /// 캐릭터 확보하기 버튼
    /// </summary>
    public void OnClickCharacterScene()
    {
        Debug.LogRed(" # 확인 버튼 클릭");
        OnClickedBackKey();

        if(m_channelRestorePop != null)
        {
            m_channelRestorePop.SetActiveWithoutAnimator(true);
        }
    }

    /// <summary>
    /// 캐릭터 확보 화면과 캐릭터 확보하기 팝업을 한번에 닫아준다. 
    /// 버튼 네비게이션이 안되는 Flip-Board, Flip-Vase 수정용 
    /// </summary>
    public void ClosePopupWithSystemPopup()
    {
        // The system popup on top is closed first through the base close. After that, the normal
        // confirm path closes this popup.
        base.OnClickedBackKey();
        OnClickCharacterScene();
    }
    #endregion

    #region 이벤트 큐
    /// <summary>
    /// 획득하는 캐릭터가 2개 이상인 경우 연출 - 큐이벤트 사용중
    /// </summary>
    public void EventQueueOpenNextCharacter()
    {
        if (currentIndex < listInfoCharacterData.Count)
        {
            infoCharacterData = listInfoCharacterData[currentIndex];
            // The index moves forward before the coroutine starts, so a quick second click cannot
            // show the same entry twice.
            currentIndex++;
            StartCoroutine(PlayNext());
        }
    }

    [ContextMenu("연출 재시작")]
    public void EventQueueRestart()
    {
        SetupCharacterPack();
        clickedCharacterPack = false;
    }
    #endregion

    public void OnClickCardPack()
    {

    }

    #region 연출

    #region 캐릭터 획득
    private IEnumerator Play()
    {
        yield return new WaitForSeconds(0.0f);

        // In CharacterPack mode the steps are awaited one after another, so each delay counts from
        // the end of the step before it. In detail mode every step starts at once and each delay
        // counts from the same moment.
        if (characterPopupType == CharacterPopupType.CharacterPack)
        {
            if (packType != MBOpenPackPopup.PACK_TYPE.NONE)
                yield return StartCoroutine(PlayOpenCharacterPack(delayCharacterPackOpenEffect));
            StartCoroutine(PlaySoundCharacter(delayPlayCharacterSound));
            yield return StartCoroutine(PlayOpenCharacterModel(delayCharacterModel));
            StartCoroutine(PlayOpenCharacterModelEffect(delayCharacterModelEffect));
            StartCoroutine(PlayOpenButton(delayOpenButton));
        }
        else if (characterPopupType == CharacterPopupType.CharacterPackDetail)
        {
            // 캐릭터 획득 화면
            if (packType == MBOpenPackPopup.PACK_TYPE.NONE)
            {
                StartCoroutine(PlaySoundCharacter(delayPlayCharacterSound));
                StartCoroutine(PlayOpenCharacterModel(delayCharacterModel));
                StartCoroutine(PlayOpenCharacterModelEffect(delayCharacterModelEffect));
                StartCoroutine(PlayCharacterInfo(infoCharacterData, infoCharacterData, delayCharacterInfo));
                StartCoroutine(PlayOpenButton(delayOpenButton));
            }
            else
            {
                StartCoroutine(PlayOpenCharacterPack(delayCharacterPackOpenEffect));
                StartCoroutine(PlaySoundCharacter(delayPlayCharacterSound));
                StartCoroutine(PlayOpenCharacterModel(delayCharacterModel));
                StartCoroutine(PlayOpenCharacterModelEffect(delayCharacterModelEffect));
                StartCoroutine(PlayCharacterInfo(infoCharacterData, infoCharacterData, delayCharacterInfo));
                StartCoroutine(PlayOpenButton(delayOpenButton));
            }
        }
    }

    private IEnumerator PlayNext()
    {
        yield return new WaitForSeconds(0.0f);

        // The pack image is skipped for every character after the first, and every delay is
        // shortened by the pack-opening time. With the defaults, the model and buttons wait 2.0 -
        // 2.0 = 0 s and the info card waits 6.0 - 2.0 = 4 s.
        SetupCharacterPack(true);

        if (characterPopupType == CharacterPopupType.CharacterPack)
        {
            StartCoroutine(PlaySoundCharacter(delayPlayCharacterSound - durationCharacterPackOpen));
            yield return StartCoroutine(PlayOpenCharacterModel(delayCharacterModel - durationCharacterPackOpen));
            StartCoroutine(PlayOpenCharacterModelEffect(delayCharacterModelEffect - durationCharacterPackOpen));
            StartCoroutine(PlayOpenButton(delayOpenButton - durationCharacterPackOpen));
        }
        else if (characterPopupType == CharacterPopupType.CharacterPackDetail)
        {
            StartCoroutine(PlaySoundCharacter(delayPlayCharacterSound - durationCharacterPackOpen));
            StartCoroutine(PlayOpenCharacterModel(delayCharacterModel - durationCharacterPackOpen));
            StartCoroutine(PlayOpenCharacterModelEffect(delayCharacterModelEffect - durationCharacterPackOpen));
            StartCoroutine(PlayCharacterInfo(infoCharacterData, infoCharacterData, delayCharacterInfo - durationCharacterPackOpen));
            StartCoroutine(PlayOpenButton(delayOpenButton - durationCharacterPackOpen));
        }
        else
        {
            StartCoroutine(PlaySoundCharacter(delayPlayCharacterSound - durationCharacterPackOpen));
            StartCoroutine(PlayOpenCharacterModel(delayCharacterModel - durationCharacterPackOpen));
            StartCoroutine(PlayOpenCharacterModelEffect(delayCharacterModelEffect - durationCharacterPackOpen));
            StartCoroutine(PlayOpenButton(delayOpenButton - durationCharacterPackOpen));
        }
    }

    // 캐릭터 획득 : 캐릭터 팩이 열리는 연출
    private IEnumerator PlayOpenCharacterPack(float delay)
    {
        // listTweenPackbody is filled only by LoadCharPackBox when a pack image is loaded. This
        // coroutine relies on that having happened.
        for (int i = 0; i < listTweenPackbody.Length; ++i)
        {
            listTweenPackbody[i].tweenFactor = 0f;
            listTweenPackbody[i].enabled = true;
            listTweenPackbody[i].PlayForward();
        }

        MBSoundManager.Instance().PlayOneShot("open_card2");

        yield return new WaitForSeconds(delay);
    }

    // 캐릭터 획득 : 연출 효과음
    private IEnumerator PlaySoundCharacter(float delay = 0f)
    {
        yield return new WaitForSeconds(delay);

        if (characterPopupType == CharacterPopupType.CharacterPack ||
            characterPopupType == CharacterPopupType.CharacterPackDetail)
        {
            string sound = "get_character2";
        }
    }

    // 캐릭터 획득 : 연출 모델 생성
    private IEnumerator PlayOpenCharacterModel(float delay)
    {
        // 임시 캐릭터 보상 연출
        yield return new WaitForSeconds(delay);

        // The root is moved to the same position, rotation and scale before every model is shown,
        // so a reused model does not carry over an earlier pose.
        objRootCharacter.transform.localPosition = new Vector3(0, 0, -300f);
        objRootCharacter.transform.localRotation = Quaternion.Euler(new Vector3(0, -10, 0));
        objRootCharacter.transform.localScale = new Vector3(1f, 1f, 1f);

        SetFloor(infoCharacterData.GetCharacterData().m_eGrade);
        objCharacterPack.SetActive(false);

        // 기존 모델이 생성된 것이 있는지 확인
        MBChessMan _chessMan = null;
        // Models are cached under their lower-cased name, so names that differ only in case share
        // one instance and a repeat character is not loaded again.
        string modelName = infoCharacterData.GetCharacterData().m_strModel.ToLower();
        if (this.dicObjCharacter.ContainsKey(modelName))
        {
            _chessMan = this.dicObjCharacter[modelName].GetComponent<MBChessMan>();
        }
        else
        {
            yield return StartCoroutine(MBUtil.LoadChessmanObject(infoCharacterData.GetCharacterData(), objRootCharacter, (chessMan) =>
            {
                _chessMan = chessMan;
                // A freshly loaded model is kept inactive and disabled until the common setup
                // below turns it on.
                _chessMan.gameObject.SetActive(false);
                _chessMan.enabled = false;
            }, true));

            if (!this.dicObjCharacter.ContainsKey(modelName))
            {
                this.dicObjCharacter.Add(modelName, _chessMan.gameObject);
            }
        }

        // 아군 캐릭터 스케일 조정
        float fScale = 1000f;	// 기본 값 
        // A scale of zero or less keeps the default. A scale of 1.2 gives 1000 × 1.2 = 1200.
        if (infoCharacterData.GetCharacterData().m_fCharScale > 0)
        {
            fScale = 1000f * infoCharacterData.GetCharacterData().m_fCharScale;
        }
        _chessMan.transform.localScale = Vector3.one * fScale;

        // 기존 캐릭터가 활성 상태이면 끄기
        if (objCharacter != null)
            objCharacter.SetActive(false);

        objCharacter = _chessMan.gameObject;
        objCharacter.SetActive(true);
        _chessMan.SetAppearance();
        _chessMan.enabled = false;
        var anim = objCharacter.GetComponent<Animator>();
        // AlwaysAnimate keeps the model animating even when its renderers are judged off-screen.
        anim.cullingMode = AnimatorCullingMode.AlwaysAnimate;

        // 캐릭터가 정면을 바라보도록 설정
        objCharacter.transform.localRotation = Quaternion.Euler(Vector3.zero);
    }

    /// <summary>
    /// 단계 발판 설정
    /// </summary>
    void SetFloor(MB_CARD_GRADE grade)
    {
        m_floor[0].gameObject.SetActive(true);
        var str = GetFloorSpriteName(grade);
        // Both floor sprites always get the same name.
        m_floor[1].spriteName = m_floor[0].spriteName = str;
    }

    /// <summary>
    /// 단계 발판 스프라이트 가져오기
    /// </summary>
    public static string GetFloorSpriteName(MB_CARD_GRADE grade)
    {
        string str;
        // LV_2 gives cobalt, LV_3 and LV_4 give red, and LV_5 and LV_6 give yellow. Any other
        // grade falls back to sky.
        switch (grade)
        {
            case MB_CARD_GRADE.LV_2:
                str = "img_floor_cobal"; break;
            case MB_CARD_GRADE.LV_3:
            case MB_CARD_GRADE.LV_4:
                str = "img_floor_red"; break;
            case MB_CARD_GRADE.LV_5:
            case MB_CARD_GRADE.LV_6:
                str = "img_floor_yellow"; break;
            default:
                str = "img_floor_sky"; break;
        }
        return str;
    }

    // 캐릭터 획득 : 연출 - 캐릭터 모델 주변 이펙트
    private IEnumerator PlayOpenCharacterModelEffect(float delay)
    {
        yield return new WaitForSeconds(delay);
    }

    // 캐릭터 획득 : 연출 버튼
    private IEnumerator PlayOpenButton(float delay = 0f)
    {
        yield return new WaitForSeconds(delay);
        objButtonRoot.SetActive(true);
        // Shop info is refreshed first, because visibleBuyButton and shopItem below are read from
        // it.
        shopInfomation.UpdateShopInfo();    // 구매 활성화를 위해 갱신

        // 친구 이벤트 (캐릭터 획득)
        if (shopInfomation.shopItem != null)
        {
            if (shopInfomation.visibleBuyButton)
            {
                if (shopInfomation.shopItem.eTypePrice == MB_SHOP_TYPE_PRICE.GOLD)
                {
                    MBUtil.SetEventTextBalloon_Landmark_Friends(objButtonRoot.transform, MBUtil.GetKakaoParamsForShop(eKaKaoEventType.open_Shop_Friends_Normal_EventUI));
                }

                if (shopInfomation.shopItem.eTypePrice == MB_SHOP_TYPE_PRICE.DIAMOND)
                {
                    MBUtil.SetEventTextBalloon_Landmark_Friends(objButtonRoot.transform, MBUtil.GetKakaoParamsForShop(eKaKaoEventType.open_Shop_Friends_Primium_EventUI));
                }
            }
        }
    }

    /// <summary>
    /// 캐릭터 획득 정보
    /// </summary>
    /// <param name="infoCharacterData"></param>
    /// <param name="infoCharacterDataBefore"></param>
    /// <param name="delay"></param>
    /// <returns></returns>
    private IEnumerator PlayCharacterInfo(MBInfoCharacterData infoCharacterData, MBInfoCharacterData infoCharacterDataBefore, float delay = 0f)
    {
        yield return new WaitForSeconds(delay);

        if (m_charInfoView != null)
        {
            // The star point box only appears when the total is above zero. It shows point ×
            // multiple, so 10 points at multiple 3 shows "30", and the tag only appears when the
            // multiple is above 1.
            if (MBGlobal.m_starPointInfo != null && MBGlobal.m_starPointInfo.m_update_total_point > 0)
            {
                m_starPoint.SetActive(true);
                MBUtil.SetTextMultiLabel(m_starPointLabel, (MBGlobal.m_starPointInfo.m_update_point * MBGlobal.m_starPointInfo.m_update_multiple).ToString());
                if (MBGlobal.m_starPointInfo.m_update_multiple > 1)
                {
                    m_starPointTag.SetActive(true);
                    m_starPointTagLabel.text = string.Format(MBText.event_starpoint_get_point_multi, MBGlobal.m_starPointInfo.m_update_multiple);
                }
                else
                {
                    m_starPointTag.SetActive(false);
                }
            }
            else
            {
                m_starPoint.SetActive(false);
                m_starPointTag.SetActive(false);
            }

            m_charInfoView.gameObject.SetActive(true);
            this.m_charInfoView.SetView(infoCharacterData, 1f, false, true);

            TweenPosition tween01 = m_charInfoView.GetComponent<TweenPosition>();
            if (tween01 != null)
            {
                tween01.tweenFactor = 0f;
                tween01.PlayForward();
            }

            TweenRotation tween02 = m_charInfoView.GetComponent<TweenRotation>();
            if (tween02 != null)
            {
                tween02.tweenFactor = 0f;
                tween02.PlayForward();
            }

            TweenAlpha tween03 = m_charInfoView.GetComponent<TweenAlpha>();
            if (tween03 != null)
            {
                tween03.tweenFactor = 0f;
                tween03.PlayForward();
            }

            // A grade whose integer value is above 3 gets the premium effect. Every other grade
            // gets the normal effect, so exactly one of the two is active.
            bool isPremiumEff = (int)infoCharacterData.GetCharacterData().m_eGrade > 3;
            this.m_premiumEFF.SetActive(isPremiumEff);
            this.m_nomalEff.SetActive(!isPremiumEff);
        }
    }

    #endregion

    #region 장착하기
    /// <summary>
    /// 장착하기 버튼 눌렀을 때 실행되는 함수
    /// </summary>
    public void EquipCharacter()
    {
        // The static scene reference tells the two paths apart. From the character screen,
        // equipping only updates the scene and leaves the sync to it. Otherwise the deck is saved
        // to the server right away.
        if (Scene100CharacterManageNew.m_scene100Char != null) // 캐릭터 장착화면에서 열었을 경우
        {
            Scene100CharacterManageNew scene = Scene100CharacterManageNew.m_scene100Char;

            MBUserInfo.Instance.usingCharacter = infoCharacterData;
            scene.SetTab(0);

            scene.IsCardUsingNeedToSync = true;
            MBSoundManager.Instance().PlayCharacterVoice(infoCharacterData.m_nId, "gamestart");

            // 캐릭터 교체 후 장착 화면을 갱신 한다.
            scene.CharMainSelection = null;
            scene.RefreshUserCharacterElement();
            scene.SyncUsingCardIfNeeded();

            // 이벤트 대상 캐릭터를 장착하면 PopUp을 호출해 줌
            FMCharDiceEvent diceEvent = FMCharDiceEvent.GetEventInfo(MBUserInfo.Instance.usingCharacter.m_nId, MBUserInfo.Instance.usingDice.m_dataId);
            bool bOpenPopup = FMCharDiceEvent.IsOpenPopup(MBUserInfo.Instance.usingCharacter.m_nId, MBUserInfo.Instance.usingDice.m_dataId);
            if (diceEvent != null && string.IsNullOrEmpty(diceEvent.PopUpName) == false && scene.m_root != null && bOpenPopup == false)
            {
                MBUIStateManager.Instance.PushPopUpEventSet(diceEvent.PopUpName, scene.m_root);
            }
        }
        else // 중복 캐릭터 획득쪽에서 장착하면 바로 장착되도록
        {
            MBUserInfo.Instance.usingCharacter = infoCharacterData;
            // The top character display, event popup and scene refreshes run only after the server
            // reports success. If the save fails, only the local using-character has changed.
            StartCoroutine(MBNetworkHTTP.Instance().RequestFuncSaveCharacterDeck(new NetResponse((result) =>
            {
                if (result.isSuccess())
                {
                    if (MBGlobal.Instance().m_objCharacterUi != null)
                    {
                        // 상단 캐릭터 표시
                        MBGlobal.Instance().m_objCharacterUi.SetCharacter(MBUserInfo.Instance.usingCharacter.GetCharacterData());
                        MBGlobal.Instance().m_objCharacterUi.SetDice(MBUserInfo.Instance.usingDice.GetDiceData().m_strAniFileReady);
                    }

                    // 이벤트 대상 캐릭터를 장착하면 PopUp을 호출해 줌
                    FMCharDiceEvent diceEvent = FMCharDiceEvent.GetEventInfo(MBUserInfo.Instance.usingCharacter.m_nId, MBUserInfo.Instance.usingDice.m_dataId);
                    bool bOpenPopup = FMCharDiceEvent.IsOpenPopup(MBUserInfo.Instance.usingCharacter.m_nId, MBUserInfo.Instance.usingDice.m_dataId);
                    if (diceEvent != null && string.IsNullOrEmpty(diceEvent.PopUpName) == false && gameObject != null && bOpenPopup == false)
                    {
                        MBUIStateManager.Instance.PushPopUpEventSet(diceEvent.PopUpName, gameObject);
                    }

                    // 캐릭터 탭이 선택되어 있으면 장착 캐릭터 회색 음영 갱신
                    var sceneLand = MBSceneManager.Instance().GetCurrentSceneState() as Scene021CardDeck;
                    if (sceneLand != null) { sceneLand.m_landTab.SetMyCharIcon(); }

                    // 주사위 선택화면을 갱신 한다.
                    var sceneDice = MBSceneManager.Instance().GetCurrentSceneState() as Scene200DiceManage;
                    if (sceneDice != null) { sceneDice.UpdateUsedDice(); }
                }
            })));
        }

        // 연출시에는 버튼을 on한 상태라 장착 시점에는 off 처리함
        SetEquipFriendBT(false);
    }
    #endregion

    #region Shop
    /// <summary>
    /// 팝업 씬에서 사용할 상점 정보 초기화(Void)
    /// </summary>
    private void SetupShop()
    {
        if (shopInfomation == null)
        {
            // If the inspector field is empty, the component on this same object is used.
            shopInfomation = GetComponent<MBShopInfomation>();
        }

        if (shopInfomation != null)
        {
            shopInfomation.shopItem = MBOpenPackPopup.shopItem;
        }
    }
    #endregion

    #region 캐릭터 친구 이벤트 유틸
    /// <summary>
    /// 캐릭터 획득 창 이 국가 친구들과 함께 하겠어요 버튼 셋업Toggle On = true false
    /// </summary>
    void SetEquipFriendBT(bool visible)
    {
        objEquipBtnOn.SetActive(visible);
        objEquipBtnOff.SetActive(!visible);
        objEquipBtnOnBT.transform.localScale = Vector3.one * 0.9f;

        // 장착하면 버튼 json에 바뀐게 없어서 on off만 가능했지만, 장착화면에서는 상단 보이는 캐릭터가 바뀌어서 친구 아이콘을 보이게 해줘야한다.
        if (!visible)
        {
            this.m_charInfoView.SetView(infoCharacterData);
        }
    }
    #endregion

    #region 상점 구매 관련
    /// <summary>
    /// 구입 버튼을 클릭했을 때
    /// </summary>
    public void OnClickBuyItem()
    {
        if (shopInfomation != null)
        {
            // 구입하기전 결과를 받아 쓰기 위함
            shopInfomation.shopItem = MBOpenPackPopup.shopItem;
            shopInfomation.onResultBuy = OnBuyItem;

            shopInfomation.BuyItem(this);       // 구매 함수
        }
        else
        {
            // Buying without shop info throws instead of failing silently.
            throw new System.NullReferenceException("shopInfomation is Null.");
        }
    }

    private void OnBuyItem(BuyItemResponse result)
    {
        // 연출 보여주기
        // 배경 켜주기
        var tweener = m_foorBg.GetComponent<TweenAlpha>();
        // The floor and shadow fades restart from the beginning before the new reveal starts.
        tweener.ResetToBeginning();
        tweener.Play(true);

        // 그림자 켜주기
        var tween = m_shadowImg.GetComponent<TweenAlpha>();
        tween.ResetToBeginning();
        tween.Play(true);

        // 획득한 캐릭터 추가
        if (result.m_chars.Count > 0)
        {
            // 다시 획득 시 획득한 상자의 캐릭터 표시를 위해 정보 변경
            infoCharacterData = result.m_chars[0];

            if (onBuyItem != null)
            {
                onBuyItem(result);
            }

            // 정보 다시 보여주기
            EventQueueRestart();
            AnimateOpenPack();
        }
    }
    #endregion
    #endregion
}
