/*
 * Runs the landmark deck tab: a scrolling grid with one deck row per nation, a buff badge for the
 * player's character nation, summary labels, card and inventory popups, and tutorial balloons.
 * Enabling the tab, choosing a line group or refreshing runs DoEnable, which blocks touch, fetches
 * the building inventory and then calls SelectedTap. SelectedTabCoroutine waits for the isEnable
 * flag, maps each grid index to a nation deck index in dicIndexToNationCode and refreshes the
 * grid. The grid then calls UpdateScrollElement for each row, which binds a deck to its nation and
 * records it in m_deckList, the map that click handlers and tutorials later read.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MBUIBuildingTabLand : MonoBehaviour
{
    enum LANDMARK_TUTO { LANDTUTO_BASE_1, LANDTUTO_BASE_2, LANDTUTO_BASE_3 }

    #region variables

    public const int maxCount_collectionSubBuilding = 8;

    [HideInInspector]
    public static bool enableBuildingName;
    [HideInInspector]
    public static bool enableBuildingSkill = true;
    [HideInInspector]
    public static bool enableBuildingImage = true;

    [Header("[NationDeck]")]
    public MBGridOptimized m_grid;
    public UIScrollView m_scrollView;
    public MBUIBuildingDeck2 m_model;
    public GameObject m_emptySlot;

    [Header("[FriendsBuff]")]
    public GameObject m_Buff;
    public GameObject m_BuffTip;
    public CharacterIcon m_BuffTipChar;
    public UISprite m_BuffCharMini;
    public UILabel m_buffLabel;
    public UILabel m_buffLabelMini;
    public UISprite m_buffBGMini;
    public BoxCollider m_buffBoxcollider;
    public Animator m_animator;
    public GameObject m_buffStandard;

    [Header("[UI]")]
    public GameObject m_mainUIRoot;
    public GameObject m_newMainUIRoot;
    public GameObject m_BTShop;
    public UILabel m_totalPrice;
    public UILabel m_averageGrade;
    public UILabel m_landmarkCnt;
    public UIWidget m_guideBTWidget;

    private MBUIBuildingInfoPopup m_infoPopup;
    private MBUIBuildingInvenPopup m_invenPopup;

    //new UI(1.2.8)
    [Header("[NewUI(1.2.8)]")]
    public GameObject m_btnNewShop;
    public UILabel m_lbTotalPrice;
    public UILabel m_lbAvgGrade;
    public UILabel m_lbLandmarkCount;
    public GameObject m_goLineSelect;
    public GameObject[] m_goSelectLineButton;

    /// <summary>
    /// Filled only by UpdateScrollElement, keyed by the nation a row shows, so a reused row
    /// replaces the earlier entry for its nation; tutorials and card clicks look decks up here.
    /// </summary>
    private Dictionary<MB_NATION, MBUIBuildingDeck2> m_deckList = new Dictionary<MB_NATION, MBUIBuildingDeck2>();
    /// <summary>
    /// Stored by SelectedTap so that RefreshTap can reload the same group.
    /// </summary>
    private MB_NATION_GROUP m_emPrevNationGroup;
    /// <summary>
    /// False while DoEnable waits on the network and after OnDisable; SelectedTabCoroutine yields
    /// frame by frame until it becomes true.
    /// </summary>
    private bool isEnable = false;
    /// <summary>
    /// 0 means the ALL group and 1 to 4 mean the four line groups; it indexes both m_clickedLine
    /// and m_goSelectLineButton, and LineReset replays it.
    /// </summary>
    private int m_nClickedIdx = 0;
    /// <summary>
    /// Maps grid element index to the nation deck index from MBNationDeck.GetIndex; rebuilt from
    /// scratch on each SelectedTabCoroutine run and read by UpdateScrollElement.
    /// </summary>
    private Dictionary<int, int> dicIndexToNationCode = new Dictionary<int, int>();

    /// <summary>
    /// Per nation code cache written through AddBuildingDeckData; GetBuildingDeckData returns null
    /// for codes it does not hold.
    /// </summary>
    public Dictionary<int, MBUIBuildingDeck2Data> dicNationBuildingData = new Dictionary<int, MBUIBuildingDeck2Data>();
    public MBUIBuildingInvenPopup InvenPopup
    {
        get { return m_invenPopup; }
    }

    private FMEventGuide m_eventGuide = null;
    /// <summary>
    /// States of the buff badge animation that Update drives as the list scrolls.
    /// </summary>
    enum eBuffState : int
    {
        kIdle,
        kDisappear,
        kAppear,
    }
    eBuffState m_buffState = eBuffState.kIdle;
    /// <summary>
    /// World y of m_BuffTip on the previous frame; Update compares it with the current y to tell
    /// the scroll direction.
    /// </summary>
    float m_scrollPosY = 0f;
    int m_buffNation = -1;

    #endregion

    #region init

    // Use this for initialization
    void Start()
    {
        // Only the newer UI root is shown; the older labels are still written by UpdateInfoWin.
        m_mainUIRoot.SetActive(false);
        m_newMainUIRoot.SetActive(true);
        m_guideBTWidget.gameObject.SetActive(false);

        //디바이스 영역에 따른 예외처리
        if (MBCameraScale.AspectRatio < 0.5622189f)
        {
            //가로로 넓힘.
            m_compareRateW = 0.5622189f / MBCameraScale.AspectRatio;
            // On screens narrower than the threshold ratio, everything is widened by threshold /
            // aspect; for an aspect of 0.5 that is about 1.124, applied to padding, cell size and
            // the model, and later to each deck in UpdateScrollElement.
            m_grid.m_fPadding *= m_compareRateW;
            m_grid.m_fCellSize *= m_compareRateW;
            m_model.transform.localScale *= m_compareRateW;
        }

        m_deckList.Clear();
        // The card prefab template is loaded once, kept inactive and parked far off screen at y
        // 5000 so it never shows.
        if (m_model.m_model == null)
        {
            m_model.m_model = MBUtil.LoadCardPrefab<MBCardFrame2>(gameObject, false, 0, 0);
            m_model.m_model.SetActive(false);
            m_model.m_model.transform.localPosition = new Vector3(0, 5000);

            MBCardFrame2 cardFrame = m_model.m_model.GetComponent<MBCardFrame2>();
            cardFrame.SetButtonAndDrag(true);
        }

        // The grid calls UpdateScrollElement whenever it fills or reuses a row, so this must be
        // set before any refresh.
        m_grid.OnElementUpdate = UpdateScrollElement;
    }

    void OnEnable()
    {
        // Each activation reloads every nation and passes true, which allows the base tutorial to
        // start.
        StartCoroutine(DoEnable(MB_NATION_GROUP.ALL, true));
    }

    public MBUIBuildingDeck2Data GetBuildingDeckData(int nationCode)
    {
        if (dicNationBuildingData.Count > 0 && dicNationBuildingData.ContainsKey(nationCode))
            return dicNationBuildingData[nationCode];

        return null;
    }

    /// <summary>
    /// Inserts or overwrites, so a nation code never holds two entries.
    /// </summary>
    public void AddBuildingDeckData(int nationCode, MBUIBuildingDeck2Data data)
    {
        if (dicNationBuildingData.ContainsKey(nationCode))
            dicNationBuildingData[nationCode] = data;
        else
            dicNationBuildingData.Add(nationCode, data);
    }

    public void ResetBuildingDeckData()
    {
        // Clearing the cache and then refreshing the grid makes every visible row rebind its deck.
        dicNationBuildingData.Clear();
        UpdateElementData();
    }

    public void UpdateAll()
    {
        foreach (var deck in m_deckList)
        {
            deck.Value.UpdateCard();
        }

        UpdateInfoWin();
    }

    /// <summary>
    /// Sets isEnable false first so a selection started earlier waits for this load, then
    /// re-enables touch and selects the tab once the inventory request finishes.
    /// </summary>
    IEnumerator DoEnable(MB_NATION_GROUP nationGroup, bool bOnEnable = false)
    {
        isEnable = false;

        UpdateInfoWin();

        MBGlobal.Instance().m_MainFrame.EnableTouch(false);

        NetResponse response = new NetResponse();
        // After the inventory response, building slots are rearranged before any row reads them.
        response.onDone = (result) =>
        {
            MBUtilBuilding.ArrangementSolt_V2();
        };
        // The request runs on the main frame's behaviour, and this coroutine waits for it to
        // finish.
        yield return MBGlobal.Instance().m_MainFrame.StartCoroutine(MBNetworkHTTP.Instance().RequestFuncBuildingInven(response));

        MBGlobal.Instance().m_MainFrame.EnableTouch(true);

        // SelectedTap starts its coroutine while isEnable is still false, so that coroutine yields
        // at least one frame and resumes only after the next line sets the flag.
        SelectedTap(nationGroup, bOnEnable);

        isEnable = true;
       
    }

    /// <summary>
    /// Lowers the background sprite alpha by 0.1 after each end of frame and loops while the alpha
    /// is not exactly zero.
    /// </summary>
    IEnumerator FadeIn()
    {
        UISprite sprite = MBGlobal.Instance().m_MainFrame.ObjBG.GetComponent<UISprite>();

        while (sprite.color.a != 0.0f)
        {
            yield return new WaitForEndOfFrame();

            Color color = sprite.color;
            color.a -= 0.1f;
            sprite.color = color;
        }        
    }

    void OnDisable()
    {
        isEnable = false;
    }

    /// <summary>
    /// Hides the buff tip when it moves upward past the reference line, shows it again when it
    /// moves back down, and returns to the idle animation 0.1 units further below. The different
    /// thresholds, 0.2 and 0.3, keep the state from flickering near the line.
    /// </summary>
    void Update()
    {
        if (m_BuffTip.transform.position.y > m_buffStandard.transform.position.y - 0.2f
            && m_buffState != eBuffState.kDisappear)
        {
            // Rising y compared with the last frame means the content is scrolling up, which is
            // the only case that hides the badge.
            if (m_scrollPosY < m_BuffTip.transform.position.y)
            {
                m_buffBoxcollider.enabled = false;
                m_animator.Play("DisappearBuff");
                m_buffState = eBuffState.kDisappear;

                if (m_BuffTip.activeInHierarchy == true)
                {
                    m_BuffTip.SetActive(false);
                }
            }
        }
        else if (m_BuffTip.transform.position.y < m_buffStandard.transform.position.y - 0.2f
            && m_buffState == eBuffState.kDisappear
            && m_scrollPosY > m_BuffTip.transform.position.y)
        {
            m_buffBoxcollider.enabled = true;
            m_animator.Play("AppearBuff");
            m_buffState = eBuffState.kAppear;
        }
        else if (m_buffState != eBuffState.kIdle)
        {
            // kAppear settles to idle only once the tip is 0.3 below the reference line.
            if (m_BuffTip.transform.position.y < m_buffStandard.transform.position.y - 0.3f)
            {
                m_buffBoxcollider.enabled = true;
                m_animator.Play("Landmark_friends");
                m_buffState = eBuffState.kIdle;
            }
        }

        // Saved every frame, whichever branch ran, so the next frame can compare directions.
        m_scrollPosY = m_BuffTip.transform.position.y;
    }

    public void RefreshTap()
    {
        // A refresh never starts the base tutorial, because bOnEnable is false.
        StartCoroutine(DoEnable(m_emPrevNationGroup, false));
    }


    //탭 활성화//
    public void SelectedTap(MB_NATION_GROUP nationGroup, bool bOnEnable = false)
    {
        SetMyCharIcon();

        StartCoroutine(SelectedTabCoroutine(nationGroup, bOnEnable));
        m_emPrevNationGroup = nationGroup;
    }

    /// <summary>
    /// The buff value is the character's nation passage stat times the design rate, truncated; a
    /// stat of 15 with a rate of 0.5 gives 7.5 and then 7. The same number fills the full and the
    /// mini label. The tip starts hidden.
    /// </summary>
    public void SetMyCharIcon()
    {
        m_BuffTipChar.SetCharacterInScroll(MBUserInfo.Instance.usingCharacter, 0.8f);
        m_BuffTipChar.SetNewTag(false);
        m_BuffTipChar.OffUsingTag();

        MBCharacterData charData = MBUserInfo.Instance.usingCharacter.GetCharacterData();
        m_BuffCharMini.spriteName = charData.m_strThumbFile;
        m_buffBGMini.color = GetCharGradeBGColor(charData.m_eGrade);

        int nNationAbility = MBUserInfo.Instance.usingCharacter.GetStat(MB_STAT.INC_NATION_PASSAGE);
        double value = nNationAbility * MBDesignData.skillRate[MB_STAT.INC_NATION_PASSAGE];
        value = System.Math.Truncate(value);
        MBNationData nationData = MBNationData.GetNationData(MBUserInfo.Instance.usingCharacter.m_eNation);
        m_buffLabel.text = string.Format(MBText.landmark_deck_text3, nationData.m_strName, System.Convert.ToInt32(value));
        m_buffLabelMini.text = string.Format(MBText.landmark_deck_add_toll, System.Convert.ToInt32(value));

        m_BuffTip.SetActive(false);
    }
    
    /// <summary>
    /// LV_3 and LV_4 share a colour, and LV_5 to LV_10 share another, all with alpha 200; any other
    /// grade gets the opaque default.
    /// </summary>
    Color GetCharGradeBGColor(MB_CARD_GRADE grade)
    {
        switch (grade)
        {
            case MB_CARD_GRADE.LV_1:
                return new Color32(36, 192, 230, 200);
            case MB_CARD_GRADE.LV_2:
                return new Color32(151, 72, 226, 200);
            case MB_CARD_GRADE.LV_3:
                return new Color32(216, 72, 102, 200);
            case MB_CARD_GRADE.LV_4:
                return new Color32(216, 72, 102, 200);
            case MB_CARD_GRADE.LV_5:
                return new Color32(249, 224, 52, 200);
            case MB_CARD_GRADE.LV_6:
                return new Color32(249, 224, 52, 200);
            case MB_CARD_GRADE.LV_7:
                return new Color32(249, 224, 52, 200);
            case MB_CARD_GRADE.LV_8:
                return new Color32(249, 224, 52, 200);
            case MB_CARD_GRADE.LV_9:
                return new Color32(249, 224, 52, 200);
            case MB_CARD_GRADE.LV_10:
                return new Color32(249, 224, 52, 200);

            default:
                return new Color32(18, 80, 97, 255);
        }
    }

    /// <summary>
    /// Stays 1 unless Start widened the layout for a narrow screen.
    /// </summary>
    float m_compareRateW = 1;//비가로형->가로형

    /// <summary>
    /// Builds the row order: the character's own nation first if it belongs to the group, then the
    /// remaining nations in ascending deck index, filtered by group. Existing grid elements are
    /// reused through SetObject and new ones are added with InsertObject.
    /// </summary>
    IEnumerator SelectedTabCoroutine(MB_NATION_GROUP nationGroup, bool bOnEnable = false)
    {
        while (isEnable == false)
            yield return null;

        ///국가 정렬///
        Dictionary<int, bool> dicNationAble = new Dictionary<int, bool>();

        // Only nations with a non negative deck index become candidate rows.
        foreach (MB_NATION e in System.Enum.GetValues(typeof(MB_NATION)))
        {
            int index = MBNationDeck.GetIndex(e);
            if (index < 0)
                continue;

            dicNationAble.Add(index, true);
        }

        var sortDicNationAble = from num in dicNationAble orderby num.Key select num;

        int myNation = MBNationDeck.GetIndex(MBUserInfo.Instance.usingCharacter.m_eNation);
        MBNationData myNationData = MBNationData.GetNationData((int)MBUserInfo.Instance.usingCharacter.m_eNation);

        dicIndexToNationCode.Clear();
        int index2 = 0;

		// For one line group the grid is emptied and rebuilt; for ALL the existing elements are
		// overwritten in place.
		if (nationGroup != MB_NATION_GROUP.ALL)
		{
			m_grid.RemoveAll();
		}

		// The player's nation takes index 0 and the counter starts the other rows at 1.
		if (nationGroup == MB_NATION_GROUP.ALL || (myNationData != null && myNationData.m_eGroup == nationGroup))
		{
			if(m_grid.Elements.Count>0)
			{
				m_grid.SetObject (0, 0);
			}
			else
			{
				m_grid.InsertObject (0, 0);
			}
			dicIndexToNationCode.Add (index2, myNation);
			index2 = 1;
		}

        foreach (var code in sortDicNationAble)
        {
            MB_NATION nation = (MB_NATION)MBNationDeck.GetNationCode(code.Key);

            // The NULL and MAX sentinels, the player's nation already placed, nations with no data
            // or group NONE, and nations outside the selected group are all skipped.
            if (nation == MB_NATION.NULL || nation == MB_NATION.MAX)
                continue;

            //내 캐릭터 국가는 skip!
            if (myNation == code.Key)
                continue;

            var nationData = MBNationData.GetNationData((int)nation);
            if (nationData == null || nationData.m_eGroup == MB_NATION_GROUP.NONE)
                continue;

            if ((nationData == null || nationData.m_eGroup != nationGroup)
                && nationGroup != MB_NATION_GROUP.ALL)
                continue;

            // Element type 0 is a nation deck row.
            if (m_grid.Elements.Count>index2)
            {
                m_grid.SetObject (index2, 0);
            }
            else
            {
                m_grid.InsertObject (index2, 0);
            }
            dicIndexToNationCode.Add(index2, code.Key);
            index2++;
        }

        m_grid.resetPosAll();
        m_grid.m_scrollView.Press(false);
        m_grid.m_scrollView.ResetPosition();
        // With an odd number of rows an element of type 1 is added at the next index; for example,
        // the player's row plus four others gives 5 rows, so the filler goes at index 5. The empty
        // slot is switched off and on so that its activation runs again.
        if(index2%2 == 1)
        {
            if (m_grid.Elements.Count > index2)
            {
                m_grid.SetObject(index2, 1);
            }
            else
            {
                m_grid.InsertObject(index2, 1, true);
            }
            m_emptySlot.SetActive(false);
            m_emptySlot.SetActive(true);
        }
        else
        {
            m_emptySlot.SetActive(false);
        }

        // The scroll view is dragged back to its start, and the second call also updates the
        // scroll bars.
        m_scrollView.SetDragAmount(0, 0, false);
        m_scrollView.SetDragAmount(0, 0, true);
        m_scrollView.ResetPosition();

        // Refreshing here fires UpdateScrollElement, so m_deckList holds the new rows only after
        // this call.
        UpdateElementData();

        // The base tutorial runs only on enable, only while it is unfinished and only below level
        // 5; otherwise the shop tutorial is checked.
        if(FMMenuTutorialData.Instance().GetLandMarkTutoState(LandMarkPart.LandMarkBase) == false
            && bOnEnable == true
            && MBUserInfo.Instance.nLevel.Val < 5)
        {
            //char 획득전 튜토리얼 다 끝나면

            m_eventGuide = LoadGuide(gameObject);
            // The guide goes on the top UI layer so that it draws over the deck rows.
            MBUtil.SetLayerIncludeChild(m_eventGuide.gameObject, (int)MB_NGUI_LAYER.TOP_UI_LAYER);

            // Touch stays blocked through the 0.5 second delay before the first balloon.
            m_eventGuide.BlockTouch();
            MBGlobal.Instance().DelayFunc(0.5f, () =>
            {
                //캐릭터를 가지고있는 경우//
                m_eventGuide.StartTitleBalloonForLandMarkScene(LandMarkPart.LandMarkBase, (int)LANDMARK_TUTO.LANDTUTO_BASE_1, 1.0f, null, Vector3.zero, MBText.tutorial_menu_landmark1_new2, true, 3.0f, UIBasicSprite.Flip.Nothing, 3);
                // The steps point at the Viet_Nam deck, so that nation's row must already be in
                // m_deckList, or the lookup throws.
                m_eventGuide.SetAutoNextStep(LandMarkPart.LandMarkBase, (int)LANDMARK_TUTO.LANDTUTO_BASE_2, EventTutoBalloonType.RightUp, m_deckList[MB_NATION.Viet_Nam].m_invenBT_mini, new Vector3(80, -122), MBText.tutorial_menu_landmark_talk1_new2, true, 0, UIBasicSprite.Flip.Horizontally, 0.5f);
                m_eventGuide.InitTouchAction();

                // The balloon offset and flip differ when Viet_Nam is the character's nation,
                // because that row is then placed first.
                if (MBUserInfo.Instance.usingCharacter.m_eNation == MB_NATION.Viet_Nam)
                    m_eventGuide.SetTouchNextStep(LandMarkPart.LandMarkBase, (int)LANDMARK_TUTO.LANDTUTO_BASE_3, EventTutoBalloonType.RightUp,
                    m_deckList[MB_NATION.Viet_Nam].buildingSlots[0].gameObject, new Vector3(414, -260), MBText.tutorial_menu_landmark_talk2_new2, true, 0.0f, UIBasicSprite.Flip.Nothing, 0.5f, null, true);
                else
                    m_eventGuide.SetTouchNextStep(LandMarkPart.LandMarkBase, (int)LANDMARK_TUTO.LANDTUTO_BASE_3, EventTutoBalloonType.RightUp,
                    m_deckList[MB_NATION.Viet_Nam].buildingSlots[0].gameObject, new Vector3(67, -238), MBText.tutorial_menu_landmark_talk2_new2, true, 0.0f, UIBasicSprite.Flip.Horizontally, 0.5f, null, true);

                   

            });


        }
        else
        {
            //char 가 없는 경우//

            OpenShopTuto();
        }
    }

    /// <summary>
    /// Skipped when more than one UI state is stacked or the inventory popup is open. Otherwise the
    /// shop balloon appears after 0.5 seconds, only if the shop step is unfinished, the have and
    /// more steps are done, and the level is below 5.
    /// </summary>
    public void OpenShopTuto()
    {
        if (MBUIStateManager.Instance.m_sSceneState.Count > 1)
            return;

        MBSceneUIState state = MBSceneManager.Instance().GetCurrentSceneState();
        Scene021CardDeck scene021CardDeck = state as Scene021CardDeck;
        if (scene021CardDeck.m_landTab != null && scene021CardDeck.m_landTab.InvenPopup != null && scene021CardDeck.m_landTab.InvenPopup.gameObject.activeInHierarchy == true)
            return;

        if (FMMenuTutorialData.Instance().GetLandMarkTutoState(LandMarkPart.LandMarkShop) == false
            && FMMenuTutorialData.Instance().GetLandMarkTutoState(LandMarkPart.LandMarkHave) == true
            && FMMenuTutorialData.Instance().GetLandMarkTutoState(LandMarkPart.LandMarkMore) == true
            && MBUserInfo.Instance.nLevel.Val < 5)
        {
            ////캐릭터를 가지고있는 상태에서 다른 메뉴로 이동했을때, 
            MBGlobal.Instance().DelayFunc(0.5f, () =>
            {
                //머니 경매장(샵) 튜토리얼 미완료시//
                m_eventGuide = LoadGuide(gameObject);
                MBUtil.SetLayerIncludeChild(m_eventGuide.gameObject, (int)MB_NGUI_LAYER.TOP_UI_LAYER);

                m_eventGuide.StartBalloon(LandMarkPart.LandMarkShop, 1, EventTutoBalloonType.RightDown, m_btnNewShop, new Vector3(280.0f, 164.0f), MBText.tutorial_menu_landmark2_new2, true, 0.0f, UIBasicSprite.Flip.Nothing, 0.5f, null, true);
            });
        }
    }

    /// <summary>
    /// The local guide reference is always null at the check, so each call instantiates a new guide
    /// under the parent and activates it.
    /// </summary>
    public static FMEventGuide LoadGuide(GameObject parent)
    {
        GameObject obj = null;
        FMEventGuide eventGuide = null;
        if (eventGuide == null)
        {
            obj = MBUtil.LoadPrefabOrigTransform(FMEventGuide.prefabName, parent, true, 1);
            eventGuide = obj.GetComponent<FMEventGuide>();
        }
        eventGuide.gameObject.SetActive(true);
        return eventGuide;
    }

    /// <summary>
    /// Touch is blocked while empty slots are rearranged and the rows rebind.
    /// </summary>
    public void UpdateElementData()
    {
        MBGlobal.Instance().m_MainFrame.EnableTouch(false);
        MBUtilBuilding.ArrangementEmptySlot();
        m_grid.RefreshScrollElement();
        MBGlobal.Instance().m_MainFrame.EnableTouch(true);
    }

    public void ResetElements()
    {
        m_grid.RefreshScrollElement();
    }

    /// <summary>
    /// Creates the info popup on first use, raising every panel depth by 200 so it draws above the
    /// tab and the inventory popup, which gets 150. It then opens the popup for the clicked card
    /// together with the deck of that card's nation.
    /// </summary>
    public void OnClickedCard(GameObject sender)
    {
        if (null == m_infoPopup)
        {
            GameObject infoPopup = MBUtil.LoadPrefabOrigTransform(MBUIBuildingInfoPopup.PathName);

            if (null != infoPopup)
            {
                UIPanel[] panels = infoPopup.GetComponentsInChildren<UIPanel>();
                for (int i = 0; i < panels.Length; i++)
                {
                    panels[i].depth += 200;
                }

                m_infoPopup = infoPopup.GetComponent<MBUIBuildingInfoPopup>();
                m_infoPopup.transform.parent = transform;
                m_infoPopup.transform.localPosition = Vector3.zero;
                m_infoPopup.transform.Find("Root").localScale = Vector3.one;
                m_infoPopup.gameObject.SetActive(false);

                // After closing, the top bar is restored and an open inventory popup reloads its
                // owned cards.
                m_infoPopup.CloseCallback = () =>
                {
                    OnCloseInfoPopup();

                    if (m_invenPopup != null && m_invenPopup.gameObject.activeInHierarchy == true)
                    {
                        m_invenPopup.UpdateHaveCard();
                    }
                };
            }
        }

        m_infoPopup.gameObject.SetActive(true);

        MBCardFrame2 cardFrame = MBUtil.GetComponent<MBCardFrame2>(sender);

        if (cardFrame.m_infoCard == null)
            return;

        MB_NATION nation = (MB_NATION)cardFrame.m_infoCard.GetCard().m_nNationCode;

        // Opens only when the card's nation already has a registered deck row.
        if (m_infoPopup != null && m_deckList.ContainsKey(nation) == true)
        {
            m_infoPopup.OpenOnCardDeck(cardFrame, m_deckList[nation]);
        }
    }

    /// <summary>
    /// The top information bar and its back button come back only when the inventory popup is still
    /// open under the info popup.
    /// </summary>
    public void OnCloseInfoPopup()
    {
        if (isOpenInvenPopup() == true)
        {
            MBTopInfomation.Instance.gameObject.SetActive(true);
            MBTopInfomation.Instance.SetBackButton(true);
        }
    }

    public void OnClickedEquipCard(MBInfoCard infoCard)
    {
        if (m_infoPopup != null && m_infoPopup.gameObject.activeSelf)
        {
            m_infoPopup.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Grid callback: turns the row index into a deck index and then a nation, sizes the deck's
    /// slots, places the buff badge and registers the deck. Returns without changes for non-deck
    /// elements, indices with no mapping, or NULL nations.
    /// </summary>
    void UpdateScrollElement(int index, int type, GameObject obj)
    {
        MBUIBuildingDeck2 deck = obj.GetComponent<MBUIBuildingDeck2>();

        if (deck == null)
            return;

        if (!dicIndexToNationCode.ContainsKey(index))
            return;

        int nNationCode = dicIndexToNationCode[index];
        MB_NATION nation = (MB_NATION)MBNationDeck.GetNationCode(nNationCode);

        if (nation == MB_NATION.NULL)
            return;

        int deckCard = 0;
        int invenCard = 0;

        for (int i = 0; i < MBUserInfo.Instance.listCard.Count; i++)
        {
            MBInfoCard info = MBUserInfo.Instance.listCard[i];

            if (info == null)
                continue;

            if (nation != info.nationCode)
                continue;

            // Cards with a deck nation of 0 are counted as inventory cards.
            if (info.m_deckNation == 0)
            {
                invenCard++;
            }
            else
            {
                deckCard++;
            }
        }

        // The slot total is the nation's inventory card count plus the fixed land deck count,
        // replacing the count from the loop; 3 inventory cards give the constant plus 3 slots.
        deckCard = MBConst.CARD_DECK_INVEN_COUNT_OF_LAND; // 1.0.1 랜드마크 덱 슬롯 수 조정 - 4/27
        int finalSlotNum = invenCard + deckCard;
        // Slots are only ever added, never removed.
        if (deck.CardFrameCnt < finalSlotNum)
        {
            deck.CreateSlots(finalSlotNum);
        }
        deck.NationCode = (int)nation;

        MBNationData nationData = MBNationData.GetNationData(deck.NationCode);

        // The badge is reparented to the row showing the character's nation at a fixed local
        // offset; toggling it restarts it before the idle animation plays.
        if (nationData.m_eNation == MBUserInfo.Instance.usingCharacter.m_eNation)
        {
            m_Buff.transform.parent = obj.transform;
            m_Buff.transform.localPosition = new Vector3(-447, 62, 0);
            m_Buff.SetActive(false);
            m_Buff.SetActive(true);
            if (m_animator != null)
            {
                m_animator.Play("Landmark_friends");
            }
            m_buffNation = MBNationDeck.GetIndex(MBUserInfo.Instance.usingCharacter.m_eNation);
        }
        else if (m_Buff.transform.parent == obj.transform)
        {
            m_Buff.SetActive(false);
        }

        if (m_deckList.ContainsKey (nationData.m_eNation))
        {
            m_deckList[nationData.m_eNation] = deck;
        }
        else
        {
            m_deckList.Add(nationData.m_eNation, deck);
        }

        deck.m_click = OnClickedCard;

        deck.UpdateCard();

        // Applies the narrow-screen widening factor to each bound deck.
        deck.transform.localScale = Vector3.one * m_compareRateW;
    }

    #region touch

    public void OnClickedTip()
    {
        m_BuffTip.SetActive(!m_BuffTip.activeInHierarchy);
    }

    /// <summary>
    /// Uses ChangeScene when at most one scene is loaded, and TopChangeScene otherwise.
    /// </summary>
    public void OnClickedChar()
    {
        if (MBSceneManager.Instance().m_lScene.Count <= 1)
        {
            MBSceneManager.Instance().ChangeScene(MB_SCENE._100_CHARACTER_MANAGE);
        }
        else
        {
            MBSceneManager.Instance().TopChangeScene(MB_SCENE._100_CHARACTER_MANAGE);
        }
    }

    public void OnClickedSkillManage(GameObject sender)
    {
        if (sender != null)
        {
            MBUIBuildingDeck2 deck = sender.GetComponent<MBUIBuildingDeck2>();
            if (deck != null)
            {
                Debug.Log("씬 이동전에 선택된 나라 정보 저장: " + deck.NationCode.ToString());
                // Stores the deck's nation code in a static before switching scenes.
                Scene300SkillManage.SELECT_NATION_CALL = (deck.NationCode);
            }
        }

        if (MBSceneManager.Instance().m_lScene.Count <= 1)
        {
            MBSceneManager.Instance().ChangeScene(MB_SCENE._300_NATION_SKILL_MANAGE);
        }
        else
        {
            MBSceneManager.Instance().TopChangeScene(MB_SCENE._300_NATION_SKILL_MANAGE);
        }
    }

    public void OnClickedToggleSelectLine()
    {
    }

    public List<GameObject> m_clickedLine = new List<GameObject>();
    /// <summary>
    /// Builds an object named after the current index so that OnClickedLine's name matching picks
    /// the same group again.
    /// </summary>
    public void LineReset()
    {
        GameObject num = new GameObject(m_nClickedIdx.ToString());
        OnClickedLine(num);
    }

    public void OnClickedSelectLine()
    {
        m_goLineSelect.SetActive(!m_goLineSelect.activeSelf);
    }

    /// <summary>
    /// Picks the group from the first digit 1 to 4 found in the sender's name, checked in that
    /// order; a name with none selects ALL. m_clickedLine needs at least five entries.
    /// </summary>
    public void OnClickedLine(GameObject num)
    {
        for(int i =0; i < m_clickedLine.Count; i++)
        {
            m_clickedLine[i].SetActive(false);
        }

        if (num.name.Contains("1"))
        {
            m_nClickedIdx = 1;
            m_clickedLine[1].SetActive(true);
            StartCoroutine(DoEnable(MB_NATION_GROUP.FIRST_LINE));
        }
        else if (num.name.Contains("2"))
        {
            m_nClickedIdx = 2;
            m_clickedLine[2].SetActive(true);
            StartCoroutine(DoEnable(MB_NATION_GROUP.SECOND_LINE));
        }
        else if (num.name.Contains("3"))
        {
            m_nClickedIdx = 3;
            m_clickedLine[3].SetActive(true);
            StartCoroutine(DoEnable(MB_NATION_GROUP.THIRD_LINE));
        }
        else if (num.name.Contains("4"))
        {
            m_nClickedIdx = 4;
            m_clickedLine[4].SetActive(true);
            StartCoroutine(DoEnable(MB_NATION_GROUP.FOURTH_LINE));
        }
        else
        {
            m_nClickedIdx = 0;
            m_clickedLine[0].SetActive(true);
            StartCoroutine(DoEnable(MB_NATION_GROUP.ALL));
        }

        // Only the button whose position equals the chosen index stays visible.
        for (int i = 0; i < m_goSelectLineButton.Length; i++)
        {
            m_goSelectLineButton[i].SetActive(m_nClickedIdx == i);
        }

        m_goLineSelect.SetActive(false);
    }

    /// <summary>
    /// First closes the skill info on every deck whose code is not 0. It then creates the inventory
    /// popup once, with panels raised by 150, and opens it for the deck.
    /// </summary>
    public void OnClickedManager(MBUIBuildingDeck2 deckInfo)
    {
        OnClickedNationElementSkillInfo(0);

        if (null == m_invenPopup)
        {
            GameObject invenPopup = MBUtil.LoadPrefabOrigTransform(string.Format("{0}{1}", MBResConst.UI_POPUP_PATH, "Popup_BuildingInven_0801"));
            if (null != invenPopup)
            {
                UIPanel[] panels = invenPopup.GetComponentsInChildren<UIPanel>();
                for (int i = 0; i < panels.Length; i++)
                {
                    panels[i].depth += 150;
                }

                m_invenPopup = invenPopup.GetComponent<MBUIBuildingInvenPopup>(); ;
                m_invenPopup.transform.parent = transform;
                m_invenPopup.transform.localPosition = new Vector3(0, -10, 0);
                m_invenPopup.transform.localScale = Vector3.one;
                m_invenPopup.gameObject.SetActive(false);
            }
        }

        // A fresh guide is loaded only when one already exists, the more step is unfinished and
        // the level is below 5; the popup receives the guide, which may be null.
        if(m_eventGuide != null 
            && FMMenuTutorialData.Instance().GetLandMarkTutoState(LandMarkPart.LandMarkMore) == false
            && MBUserInfo.Instance.nLevel.Val < 5)
            m_eventGuide = LoadGuide(gameObject);

        m_invenPopup.OpenPopup(deckInfo, m_eventGuide);
    }

    /// <summary>
    /// Summary labels are always refreshed; the popup parts only when the popup exists.
    /// </summary>
    public void UpdateInvenCard()
    {
        UpdateInfoWin();

        if (null == m_invenPopup)
            return;

        m_invenPopup.BuildingDeckBuff.UpdateCard();
        m_invenPopup.UpdateCardInfo();
    }

    /// <summary>
    /// Fills the old and new summary labels in pairs. The slot count is the number of nations with
    /// a deck index and a group other than NONE. Each card in a deck adds its grade value plus 1;
    /// grades 0 and 2 give (1 + 3) / 2 = 2. With no deck cards the average stays 0, which "#,#.#"
    /// formats as an empty string.
    /// </summary>
    void UpdateInfoWin()
    {
        int cnt = 0;
        int gradeSum = 0;
        float aveGrade = 0;
        int l_nslotCnt = 0;

        m_totalPrice.text = string.Format(MBText.refill_popup_totalprice, MBUtil.GetMoneyStringTwoLayer(MBUserInfo.Instance.GetBuildingTotalPrice(), false));
        m_lbTotalPrice.text = string.Format(MBText.refill_popup_totalprice, MBUtil.GetMoneyStringTwoLayer(MBUserInfo.Instance.GetBuildingTotalPrice(), false));



        //활성화Nation행
        foreach (MB_NATION e in System.Enum.GetValues(typeof(MB_NATION)))
        {
            int index = MBNationDeck.GetIndex(e);
            if (index < 0)
                continue;

            MBNationData nationData = MBNationData.GetNationData((int)e);
            if (nationData == null || nationData.m_eGroup == MB_NATION_GROUP.NONE)
                continue;

            l_nslotCnt++;
        }

        for (int i = 0; i < MBUserInfo.Instance.listCard.Count; i++)
        {
            MBInfoCard info = MBUserInfo.Instance.listCard[i];

            if (info == null)
                continue;

            if (info.m_deckNation > 0)
            {
                gradeSum = gradeSum + (int)info.grade + 1;
                cnt++;
            }
        }

        ///////////////////
        //avarage 등급
        ///////////////////
        if (cnt > 0)
            aveGrade = (float)(gradeSum) / (float)(cnt);
        m_averageGrade.text = string.Format("{0}[ffe220]{1}{2}", MBText.carddeck_grade_ave, aveGrade.ToString("#,#.#"), MBText.popup_userinfo_info15);
        m_lbAvgGrade.text = string.Format("{0}[ffe220]{1}{2}", MBText.carddeck_grade_ave, aveGrade.ToString("#,#.#"), MBText.popup_userinfo_info15);

        /////////////////
        //장착한 카드
        ////////////////
        int maxCnt = l_nslotCnt * MBConst.CARD_DECK_INVEN_COUNT_OF_LAND; // 1.0.1 랜드마크 덱 슬롯 수 조정

        m_landmarkCnt.text = string.Format("{0}[ffe220]{1}/{2}", MBText.carddeck_landmark_use, cnt, maxCnt);
        m_lbLandmarkCount.text = string.Format("{0}[ffe220]{1}/{2}", MBText.carddeck_landmark_use, cnt, maxCnt);
    }

    //---------------------------------------------
    // 팝업이 어떤게 나왔는지 체크한다
    //---------------------------------------------
    public bool isOpenCardInfoPopup()
    {
        if (null != m_infoPopup)
        {
            return m_infoPopup.gameObject.activeInHierarchy;
        }

        return false;
    }

    //---------------------------------------------
    // 인벤토리창 오픈여부 체크
    //---------------------------------------------
    public bool isOpenInvenPopup()
    {
        if (null != m_invenPopup)
        {
            return m_invenPopup.gameObject.activeInHierarchy;
        }

        return false;
    }

    public bool IsOpenPopup()
    {
        return (isOpenCardInfoPopup() || isOpenInvenPopup());
    }

    /// <summary>
    /// When both popups are open only the info popup closes, since it sits on top; otherwise each
    /// popup that exists is told to close.
    /// </summary>
    public void CloseCurrentPopup()
    {
        if (isOpenCardInfoPopup() == true && isOpenInvenPopup() == true)
        {
            m_infoPopup.OnClickX();
        }
        else
        {
            if (null != m_invenPopup)
            {
                m_invenPopup.OnCloseBtn();
            }

            if (null != m_infoPopup)
            {
                m_infoPopup.OnClickX();
            }
        }
    }

    public void OnClickGuide()
    {
        // Opens the landmark guide page in an in-app web view.
        Kakao3.ShowInAppWebView(Kakao3.LandmarkGuideUrl);
    }
    #endregion

    /// <summary>
    /// Closes the skill info on every row except the one for the given nation code; passing 0, as
    /// OnClickedManager does, closes it on all rows except one whose code is 0.
    /// </summary>
    public void OnClickedNationElementSkillInfo(int nationCode)
    {
        for (int i = 0; i < m_grid.Elements.Count; i++)
        {
            GameObject t = m_grid.Elements[i].gameObject;
            if (t == null)
                continue;

            MBUIBuildingDeck2 deck = t.GetComponent<MBUIBuildingDeck2>();

            if (deck == null)
                continue;

            if (deck.NationCode != nationCode)
                deck.OnClickedSkillInfo_X();
        }
    }
    #endregion
}
