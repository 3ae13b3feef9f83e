/*
 * Shows one character's detail window. SetCharacter fills the info panel, lock buttons, event mini
 * popup and friend-mission button, and Set3DCharacter swaps the panel for a 3D preview model. Both
 * store the character in the inherited m_characterData, which Lock, UnLock, the friend-mission
 * handlers and CloseEventMiniPopup read later, so one of them must run first with a non-null
 * character. The mission state and the preview model each arrive through a coroutine after the
 * calling method has returned.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MBCharacterInfoWin : MBCharacterInfoViewNew
{
    [SerializeField]
    private GameObject m_preview;
    [SerializeField]
    private GameObject m_info;
    [SerializeField]
    private GameObject m_maxBT;
    public UIToggle m_maxToggle;
    [SerializeField]
    private GameObject m_objRootCharacter;
    /// <summary>
    /// Preview model under m_objRootCharacter; it is assigned only in the load callback of
    /// Set3DCharacter.
    /// </summary>
    private MBChessMan m_ChessMan;

    public GameObject m_closeBT;
    public GameObject m_previewBTEnable;
    public GameObject m_previewBTDiable;
    public GameObject m_closePreviewBT;

    public GameObject m_lockBT;
    public GameObject m_unLockBT;

    public GameObject m_equipFriendBT;

    // 친구 미션 버튼
    public UIButton m_btnFriendsMission;
    // 친구미션 다 완료 되었을 때 우측 상단에 표시 할 스프라이트
    public UISprite m_sprFriendsMissionBtnComplete;
    
    [SerializeField] private GameObject m_eventMiniPop;
    [SerializeField] private UILabel m_eventTitle;
    [SerializeField] private UILabel m_eventSubTitle;
    public UISprite[] m_floor = new UISprite[2];

    public override void Start()
    {
        base.Start();
    }
    /**
     * @brief 캐릭터 정보를 설정한 다음 UI를 갱신한다.
     * @param info 대상 캐릭터 인스턴스
     * @param visibleBT 닫기/미리보기 버튼 표시 여부
     */
    public void SetCharacter(MBInfoCharacterData info, bool visibleBT)
    {
        // A null character hides the name and max button, and the completion mark is reset on
        // every call; the early return below leaves m_characterData and the other buttons as they
        // were.
        if (m_nameText != null)
            m_nameText.gameObject.SetActive(info != null);

        m_maxBT.SetActive(info != null);
        m_sprFriendsMissionBtnComplete.gameObject.SetActive(false);

        if (info == null) {
            return;
        }

        // Stored before RefreshFriendsMissionBtn because both the request and its callback read
        // m_characterData.
        m_characterData = info;

        // 친구 미션 버튼의 상태를 가져온다.
        // 응답 전에 버튼 누르는 일 없도록 잠시 비활성화한다.
        RefreshFriendsMissionBtn(
            bOpenPopup: false);

        m_closeBT.SetActive(visibleBT);
        SetPreviewBT(visibleBT);

        MBCharacterData pInfo = info.GetCharacterData();
        m_info.SetActive(true);

        if(m_preview != null)
        {
            m_preview.SetActive(false);
        }

        if (m_nameText != null)
        {
            m_nameText.text = pInfo.m_strName;
        }

        SetView(info, 1f, false, true);

        // Flag 0 shows the lock button and 1 the unlock button; any other value hides both.
        m_lockBT.SetActive(info.m_isLockMaterial == 0);
        m_unLockBT.SetActive(info.m_isLockMaterial == 1);

        if (m_equipFriendBT != null)
        {
            m_equipFriendBT.transform.localScale = Vector3.one;
        }
        
        // The mini popup starts hidden and is shown only when the character has event data, that
        // data's TextID has alert text, and the scene still reports the event as open for this
        // character.
        if (m_eventMiniPop != null)
        {
            m_eventMiniPop.SetActive(false);
            var data = FMCharDiceEvent.GetEventInfoByCharIDPassTextIDZero(pInfo.m_nId);
            if (data != null)
            {
                var uiInfo = FMCharDiceEventAlert.Get(data.TextID);
                if (uiInfo != null)
                {
                    m_eventTitle.text = uiInfo.Title;
                    m_eventSubTitle.text = uiInfo.SubTitle;

                    m_eventMiniPop.SetActive(Scene100CharacterManageNew.GetOpenEvent(m_characterData.m_nId));
                }
            }
        }
    }

    public void SetPreviewBT(bool enabled)
    {
        m_previewBTEnable.SetActive(enabled);
        m_previewBTDiable.SetActive(!enabled);
    }

    public void OffPreview()
    {
        m_info.SetActive(true);
        m_preview.SetActive(false);
    }

    public void OnClickedPreview()
    {
        Set3DCharacter(m_characterData);
    }

    /// <summary>
    /// Switches to the preview panel and replaces the model with one for info; with removeInfo the
    /// name and max button are hidden and the close-preview button is not shown. A null info still
    /// switches panels and clears m_characterData, but loads nothing.
    /// </summary>
    public void Set3DCharacter(MBInfoCharacterData info, bool removeInfo = false)
    {
        // 이전에 있던 체스맨 인스턴스와 애니 상태를 저장한다.
        bool bEnabledAnimator = false;
        // The previous model's animator setting carries over to the new one; with no earlier model
        // the animator starts enabled.
        if (m_ChessMan == null) {
            bEnabledAnimator = true;
        }
        else {
            bEnabledAnimator = m_ChessMan.EnabledAnimator;
        }

        if (removeInfo)
        {
            m_nameText.gameObject.SetActive(false);
            m_maxBT.SetActive(false);
        }

        m_closePreviewBT.SetActive(!removeInfo);

        m_info.SetActive(false);
        m_preview.SetActive(true);

        m_characterData = info;

        if (m_ChessMan != null) {
            GameObject.DestroyImmediate(m_ChessMan.gameObject);
        }

        if (info != null)
        {
            // Loading runs as a coroutine, and the callback below places the model once it
            // arrives.
            StartCoroutine(MBUtil.LoadChessmanObject(info.GetCharacterData(), m_objRootCharacter,
                (MBChessMan chessMan) => {
                    m_ChessMan = chessMan;

                    // 나중에 제대로 된 체스맨 애니메이션을 켠다.
                    m_ChessMan.enabled = false;

                    // Base scale 700 is multiplied by the character's scale only when that is
                    // positive: 1.2 gives 840, while 0 or a negative value keeps 700.
                    float scale = 700f;
                    if (info.GetCharacterData().m_fCharScale > 0)
                        scale *= info.GetCharacterData().m_fCharScale;

                    m_ChessMan.transform.localRotation = Quaternion.Euler(new Vector3(-10f, 0, 0));
                    m_ChessMan.transform.localScale = Vector3.one * scale;
                    m_ChessMan.transform.localPosition = new Vector3(0, -345f, -200f);

                    // A child named Shadow is destroyed if the model has one.
                    Transform t = m_ChessMan.gameObject.transform.Find("Shadow");
                    if (null != t)
                    {
                        MBUtil.DestroyImmediateObject(t.gameObject);
                    }

                    // The saved animator state is applied only after the end of the frame, through
                    // EnabledAnimtor.
                    StartCoroutine(EnabledAnimtor(bEnabledAnimator));

                    chessMan.LoadChessmanEffect(false,
                                                m_objRootCharacter,
                                                new Vector3(0f, -358f, -405f),
                                                new Vector3(scale, scale, scale),
                                                new Vector3(0f, -248f, -300f),
                                                new Vector3(1f, 1f, 1f));
                }, 
                false
            ));

            // Floor sprites are set right away from the grade, before the model has finished
            // loading.
            string floorSpriteName = MBOpenPackCharacterPopup.GetFloorSpriteName(info.GetCharacterData().m_eGrade);


            m_floor[1].spriteName = floorSpriteName;
            m_floor[0].spriteName = floorSpriteName;
        }
    }

    private IEnumerator EnabledAnimtor(bool isActiveAnimation)
    {
        yield return new WaitForEndOfFrame();
        m_ChessMan.EnabledAnimator = isActiveAnimation;
    }


    /**
     * @brief 강화 추가 수치를 일괄 설정하도록 체크 상태를 갱신한다.
     */
    public void OnClickedMax()
    {
        // 스탯의 자체 버튼이나 일괄 버튼이나 현재 체크 상태에 달려 있다.
        AddGaugeMax(m_maxToggle.value);
    }

    /**
     * @brief 소재로 사용되지 않도록 아이템 잠금 설정을 갱신한다.
     **/
    public void Lock()
    {
        // Sets the flag to 1, shows the unlock button and marks the inherited icon; UnLock below
        // is the exact reverse.
        m_characterData.m_isLockMaterial = 1;
        m_lockBT.SetActive(false);      //잠금
        m_unLockBT.SetActive(true);     //잠금 해제 
        // 잠금이 되면 아이콘에 표시한다.
        m_icon.SetLock(true);
    }

    public void UnLock()
    {
        m_characterData.m_isLockMaterial = 0;
        m_lockBT.SetActive(true);       //잠금
        m_unLockBT.SetActive(false);    //잠금 해제 
        // 잠금이 해제되면 아이콘에도 표시하지 않는다.
        m_icon.SetLock(false);
    }

    /**
     * @brief 이 캐릭터 친구 미션 창을 보여준다.
     **/
    public void onClickedFriendsMission()
    {
        if (m_characterData == null)
        {
            Debug.LogError("MBCharacterInfoWin::onClickedFriendsMission(), null == m_characterData");

            return;
        }

        // For a character the user is using, the mission state is fetched again and the popup
        // opens only after a successful response; otherwise it opens at once with the data already
        // held.
        if (MBUserInfo.Instance.isUsingCharacter(m_characterData))
        {
            RefreshFriendsMissionBtn(
                bOpenPopup: true);
        }
        else
        {   
            // 친구 미션 팝업
            MBUIStateManager.Instance.PushPopupFriendsMissionPopup(m_characterData, this);
        }
    }

    /**
     * @brief 이 캐릭터의 친구 미션 버튼 상태를 갱신한다.
     **/
    public void RefreshFriendsMissionBtn(bool bOpenPopup = false)
    {
        // 갱신 중 버튼 누르면 안된다!
        m_btnFriendsMission.enabled = false;

        // 통신을 통해 완료 상태 가져오기
        StartCoroutine(
            MBNetworkHTTP.Instance().RequestFuncCharacterMissionList(m_characterData,
                isAsync: false,
                result: new NetResponse(fpCallback: (result) =>
                {
                    // On failure nothing happens, so the button stays disabled and the completion
                    // mark keeps its state.
                    if (result.isSuccess())                     // 통신 성공 시
                    {
                        m_btnFriendsMission.enabled = true;

                        // Starts true, so an empty mission list also counts as all achieved; any
                        // mission whose m_nReward is not 1 clears it.
                        bool bAllAchieve = true;

                        for (int i = 0; i < m_characterData.m_listFriendsMissionInfo.Count; i++)
                        {
                            if (m_characterData.m_listFriendsMissionInfo[i].m_nReward != 1)
                            {
                                bAllAchieve = false;
                            }
                        }

                        // 친구미션 다 완료되었으면
                        if (bAllAchieve)
                        {
                            // Only turned on here; SetCharacter is where it is turned off.
                            m_sprFriendsMissionBtnComplete.gameObject.SetActive(true);
                        }

                        if (bOpenPopup)
                        {
                            MBUIStateManager.Instance.PushPopupFriendsMissionPopup(m_characterData, this);
                        }
                    }
                })));
    }

    /// <summary>
    /// Hides the mini popup and marks the event closed for this character, which SetCharacter
    /// checks through GetOpenEvent before showing it.
    /// </summary>
    public void CloseEventMiniPopup()
    {
        m_eventMiniPop.SetActive(false);
        Scene100CharacterManageNew.SetOpenEvent(m_characterData.m_nId, false);
    }


}
