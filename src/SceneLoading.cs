using UnityEngine;
using System.Collections;

/// <summary>
/// 로딩 화면
/// </summary>
public class SceneLoading : MBSceneUIState
{
    /// <summary>
    /// 메신저를 통해 교환하는 데이터의 키 값
    /// </summary>
    public enum MessageKey
    {
        /// <summary>
        /// 다음에 로드할 씬 데이터(MB_SCENE)
        /// </summary>
        loadScene,

        /// <summary>
        /// 친구 정보(카드 뽑기에 사용됨)
        /// </summary>
        cards,
    }

    /// <summary>
    /// 프로그레스바
    /// </summary>
    public UISlider progressBar = null;
    /// <summary>
    /// 프로그레스바 텍스트바
    /// </summary>
    public UILabel progressText = null;

    /// <summary>
    /// 친구 카드 표시 그리드
    /// </summary>
    public MBGrid cardGrid = null;

    /// <summary>
    /// 친구 프로필 사진
    /// </summary>
    public UITexture friendProfile = null;
    /// <summary>
    /// 친구 이름을 표시하는 텍스트 바
    /// </summary>
    public UILabel friendText = null;

    /// <summary>
    /// 친구 정보 영역 전체의 루트 객체
    /// </summary>
    public GameObject friendLayer = null;

    MB_SCENE loadingScene = MB_SCENE.NULL;

    protected override void Start()
    {
        base.Start();

        // The progress shows 0% before any load starts.
        SetProgress(0);

        // 최근 친구 정보
        WaitRoomFriendInfo friendInfo = MBGlobal.Instance().m_lastSelectedRoomFriendInfo;

        // The friend area shows only when the last chosen room friend has detail info.
        if ((friendInfo == null) || (friendInfo.detailInfo == null))
        {
            friendLayer.SetActive(false);
        }
        else
        {
            friendLayer.SetActive(true);
            friendText.text = string.Format(MBText.popup_gameLoading_friendCards, friendInfo.detailInfo.strNickname);

            MBImageDownload.Instance.SetProfileFromCache(friendProfile, friendInfo.detailInfo.ProfileURL, MBImageDownload.Instance.GetDefaultProfile(), true);

            // 카드 업데이트
            cardGrid.RemoveAll();

            foreach (MBInfoCard card in friendInfo.friendCards)
            {
                GameObject obj = cardGrid.InsertObject(0);
                MBUtil.SetCardImg(card, obj);
            }
        }
    }

    public override void OnStateRequest(MBUIStateMessage requestMsg)
    {
        // 로드할 씬 데이터 참조
        loadingScene = requestMsg.GetData<MB_SCENE>((int)MessageKey.loadScene, MB_SCENE.NULL);

        // 잘못된 씬 데이터 참조
        if ((loadingScene == MB_SCENE.NULL) || (loadingScene == MB_SCENE.MAX))
        {
            Debug.LogError("No Load Scene");
            return;
        }
        // The scene change waits half a second after the request.
        MBGlobal.Instance().DelayFunc(0.5f, () =>
        {
            // 씬 로더가 돌아가도록 설정
            MBSceneManager.Instance().m_onSceneLoadStart = (operation) =>
            {
                // 이벤트 제거
                MBSceneManager.Instance().m_onSceneLoadStart = null;

                // The coroutine runs on the main frame because this loading screen may go away
                // while the scene loads.
                MBGlobal.Instance().m_MainFrame.StartCoroutine(LoadingScene(operation));
            };

            // The scene key is removed before the message is passed on, so the next scene does not
            // load it again.
            requestMsg.Data.Remove((int)MessageKey.loadScene);

            // 씬 전환
            MBSceneManager.Instance().ChangeSceneByLoading(loadingScene, requestMsg);
        });
    }

    IEnumerator LoadingScene(AsyncOperation loadOperation)
    {
        if (loadOperation == null)
        {
            // With no load operation the background is still set to full alpha so the screen is
            // not left part-clear.
            MBGlobal.Instance().m_MainFrame.SetBgAlpha(1f);
            yield break;
        }

        while (!loadOperation.isDone)
        {
            // AsyncOperation.progress can stop below 1 until the load completes, so the bar is set
            // to 1 only after isDone.
            SetProgress(loadOperation.progress);
            yield return null;
        }

        MBGlobal.Instance().m_MainFrame.SetBgAlpha(1f);
        SetProgress(1f);
    }

    public void SetProgress(float progress)
    {

        // The fraction is cut down to a whole percent, e.g. 0.456 shows as 45%.
        int percent = (int)(progress * 100);
        progressText.text = string.Format("{0}%", percent);
        progressBar.value = progress;
    }

    protected override void Update()
    {
        base.Update();
    }
}
