/*
 * Runs a character management screen with three tabs over one scrolling card grid: tab 0 shows a
 * character's info and equips it, tab 1 levels a main character up with material cards, and tab 2
 * grades a main character up with up to three materials. The selected tab decides which owned
 * characters fill m_listCharacter, how UpdateScrollElement draws each card's frame, and how
 * ClickedCharacter turns a tap into a main or sub selection. Selection changes go through
 * SelectMainSelection and SelectSubSelection to the tab's panel and then back into
 * RefreshUserCharacterElement, which rebuilds the grid. Level-up and grade-up pass a gold check,
 * sync the equipped character when flagged, then send a request whose callback logs, animates and
 * refreshes. While a request is pending the isReq flags make the back key do nothing, and a
 * coroutine rechecks the daily level-up event every five seconds.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
public class Scene100CharacterManageNew : MBSceneUIState
{
	/// <summary>
	/// Level-up material cap: ClickedCharacter uses it as the hard count limit and also passes it
	/// to CanPickLevelUpSlot.
	/// </summary>
	public const int SUB_CARD_GROWTHUP_NUMBER_MAX = 100;	// 최대 카드 갯수
	public const int SUB_CARD_MIX_NUMBER_MAX = 1;	// 최대 카드 갯수
	//-----------------------------------------------------
	public	static Scene100CharacterManageNew m_scene100Char;
	[HeaderAttribute("[Scene100CharacterManageNew]")]
	[ SerializeField]	private UIWidget				m_frame;

	public GameObject	 m_root;

	[ SerializeField]	private GameObject 			m_helpTooltip;
	/// <summary>
	/// Found in Awake only when the expected children exist, so either field can stay null; every
	/// later use checks for that.
	/// </summary>
	private UIScrollView					m_scrollViewTooltip;
	private MBGridOptimized					m_gridTooltip;

	[HideInInspector]
	private MBInfoCharacterData				m_charMainSelection		= null;
	/// <summary>
	/// Material cards for the current main selection. Level-up allows up to
	/// SUB_CARD_GROWTHUP_NUMBER_MAX entries and grade-up allows three. OnClickedTab clears the list
	/// on every tab switch after the first.
	/// </summary>
	private List<MBInfoCharacterData>		m_charSubSelections		= new List<MBInfoCharacterData>();
	/// <summary>
	/// Filtered and sorted list behind the card grid; grid element i draws m_listCharacter[i], so
	/// the list and the grid's element count must stay the same length.
	/// </summary>
	[HideInInspector]
	public List<MBInfoCharacterData> m_listCharacter		= new List<MBInfoCharacterData>();
	
	private MBUiTab							m_tab;		// 탭
	
	MBCharacterInfoTapNew 					m_characterInfo;
	MBLevelUpPopupNew						m_levelup;	
	MBGradeUpPopupNew						m_gradeup;

	[HideInInspector]
	private	UIScrollView					m_scrollView;
	[HideInInspector]
	private	MBGridOptimized					m_gridCards;

	private	UILabel							m_labelInvenCnt;	
	private	UISprite						m_sprSortGetTime;
	private	UISprite						m_sprSortGrade;
	/// <summary>
	/// Set when the equipped character changes locally. SyncUsingCardIfNeeded sends a deck save and
	/// clears it only on success, so a failed save is retried on the next call.
	/// </summary>
	private bool							m_isCardUsingNeedToSync;

	
	public GameObject m_friendMissionBT;
	public GameObject m_tabLevelUp;
	public GameObject m_tabGradeUp;

	public UITexture						m_BGTexure;

	/// <summary>
	/// Stays -1 until the first tab is shown. After that OnClickedTab uses it to clear the outgoing
	/// tab's materials and update that tab's panel.
	/// </summary>
	int m_beforeSelectTabIdx = -1;


	[HeaderAttribute("[튜토리얼 용]")]
	public GameObject m_StatGauge;
	public Animator m_shopAni;

	List<Camera> m_characterCamera = new List<Camera>();


	#region 튜토리얼 용
	// 튜토리얼 용
	public MBUiTab m_sortTab;
	#endregion
	
	
	// 카카오 지체 판매
	GameObject m_saleFriendsBT_On;
	GameObject m_saleFriendsBT_Off;

	/// <summary>
	/// Stat ids shown in the help tooltip, one row per entry in this order; UpdateTooltipElement
	/// reads row index as a list index.
	/// </summary>
	List<int> optionTooltip =new List<int>();
	/// <summary>
	/// Maps a stat id to the number of text lines in its description, so OpenToolTip can give that
	/// row extra height.
	/// </summary>
	Dictionary<int,int> longLineTooltip = new Dictionary<int,int>();

	public List<MBInfoCharacterData> ChaSubSelection
	{
		get
		{
			return m_charSubSelections;
		}
	}

	public MBInfoCharacterData CharMainSelection
	{
		get
		{
			return m_charMainSelection;
		}
		set
		{
			m_charMainSelection = value;	
		}
	}


	public bool IsCardUsingNeedToSync
	{ 
		get
		{			
			return m_isCardUsingNeedToSync;
		}
		set
		{			
			m_isCardUsingNeedToSync = value;
		}
	}

	public MBCharacterInfoTapNew GetCharacterView()
	{
		return m_characterInfo;
	}

	/// <summary>
	/// Both flags are true while a grade-up or level-up request or its effect is running;
	/// OnClickedBackKey ignores the back key while either is set.
	/// </summary>
	bool isReqCharacterGradeUp = false;
	bool isReqCharacterLevelUp = false;

	// Use this for initialization

	void Awake()
	{
		// Every path below must exist under UIRoot, because the Find results are used without null
		// checks and a missing child throws as soon as the scene wakes.
		Transform trUIRoot		= transform.Find("UIRoot");
		m_characterInfo	= trUIRoot.Find("Tab0_NewCharacterInfo").GetComponent<MBCharacterInfoTapNew>();
		m_levelup		= trUIRoot.Find("Tab1_NewLevelup"		).GetComponent<MBLevelUpPopupNew>();
		m_gradeup		= trUIRoot.Find("Tab2_NewGradeup"		).GetComponent<MBGradeUpPopupNew>();
		m_gridCards		= trUIRoot.Find("Inven/ScrollView/Grid"			).GetComponent<MBGridOptimized>();
		m_scrollView	= trUIRoot.Find("Inven/ScrollView"				).GetComponent<UIScrollView>();
		m_labelInvenCnt = trUIRoot.Find("Inven/ButtonAddInven/Text"		).GetComponent<UILabel>();
	
		m_sprSortGetTime = trUIRoot.Find("Inven/ButtonSortGetTime"		).GetComponent<UISprite>();
		m_sprSortGrade	= trUIRoot.Find("Inven/ButtonSortGrade"			).GetComponent<UISprite>();
		m_tab			= trUIRoot.Find("Tab/TabElement"				).GetComponent<MBUiTab>();

		// 카카오 캐릭 판매
		m_saleFriendsBT_On	= trUIRoot.Find("Inven/ButtonSaleFriends"		).gameObject;		
		m_saleFriendsBT_Off = trUIRoot.Find("Inven/ButtonSaleFriends_off"	).gameObject;


		// The tooltip's scroll view and grid are optional, and each lookup is guarded, so a
		// tooltip prefab without them just shows no rows.
		if(m_helpTooltip.transform.Find("Scroll")!=null){
			m_scrollViewTooltip =  m_helpTooltip.transform.Find("Scroll").GetComponent<UIScrollView>();
		}
		
		if(m_scrollViewTooltip!=null && m_scrollViewTooltip.transform.Find("grid_1.5.1")!=null){
			m_scrollViewTooltip.transform.Find("grid_1.5.1").gameObject.SetActive(false);
		}

		if(m_scrollViewTooltip!=null && m_scrollViewTooltip.transform.Find("grid")!=null){
			m_gridTooltip = m_scrollViewTooltip.transform.Find("grid").GetComponent<MBGridOptimized>();
		}

		if(m_gridTooltip!=null){
				m_gridTooltip.gameObject.SetActive(true);
				m_gridTooltip.enabled = true;
				// The grid calls this back for each row it draws; it fills the row from
				// optionTooltip.
				m_gridTooltip.OnElementUpdate = UpdateTooltipElement;
		}
	

		// Publishes this instance statically. Each new scene instance overwrites the previous one.
		m_scene100Char = this;
	}

	protected override void Start()
	{
		base.Start();
		
		// Read before the coroutine starts, because CoCheckEvent loops only while this flag is
		// true.
		m_isEvent = FMDayEvent.IsAvalibleFriendsLvUpEvent();

		m_coEventCheck = StartCoroutine(CoCheckEvent());

		// Shows the owned count in colour over the capacity, which is the bought slot count plus
		// the deck count.
		m_labelInvenCnt.text = string.Format("[ffe400]{0}[-]/{1}", MBUserInfo.Instance.listCharacter.Count, (MBUserInfo.Instance.m_nCharacterSlotNumber + MBConst.CHARACTER_DECK_COUNT));

		// Sort tab index 1 maps to grade ascending in OnClickedSortingTab.
		m_sortTab.Set(1);
		m_gridCards.OnElementUpdate = UpdateScrollElement;
	
		MBLandData.LoadLandData();
		// UI 초기화
		int nSettabIndex = 0;
		// Handles only the first recognised link whose value is true. FriendGacha opens the shop,
		// the Frineds links choose tab 0, 1 or 2, and FriendsMissionPopup opens the mission popup
		// once the tutorial is done. After Remove the loop must break at once, because changing a
		// Dictionary while enumerating it makes the next MoveNext throw. Entries with a false
		// value are skipped and left in place.
		foreach(KeyValuePair<MissionSceneLink, bool> value in MBGlobal.Instance().m_dicMissionLink)
		{
			if(value.Key == MissionSceneLink.FriendGacha)
			{	
				if(value.Value == true)
				{
					OnClickedShop();
					MBGlobal.Instance().m_dicMissionLink.Remove(MissionSceneLink.FriendGacha);
					break;
				}
				else
				{
					continue;
				}
				
			}
			else if(value.Key == MissionSceneLink.Frineds)
			{
				if(value.Value == true)
				{
					nSettabIndex = 0;
					MBGlobal.Instance().m_dicMissionLink.Remove(MissionSceneLink.Frineds);
					break;
				}
				else
				{
					continue;
				}
				
			}
			else if(value.Key == MissionSceneLink.FrinedsEnhancement)
			{
				if(value.Value == true)
				{
					nSettabIndex = 1;
					MBGlobal.Instance().m_dicMissionLink.Remove(MissionSceneLink.FrinedsEnhancement);
					break;
				}
				else
				{
					continue;
				}
			}
			else if(value.Key == MissionSceneLink.FrinedsSynthesis)
			{
				if(value.Value == true)
				{
					nSettabIndex = 2;
					MBGlobal.Instance().m_dicMissionLink.Remove(MissionSceneLink.FrinedsSynthesis);
					break;
				}
				else
				{
					continue;
				}
			}
			else if(value.Key == MissionSceneLink.FriendsMissionPopup)
			{
				if(value.Value == true)
				{
					if(FMMenuTutorialData.Instance().GetLandMarkTutoState( CharacterPart.CharacterScene ))
					{
						nSettabIndex = 0;
						MBUIStateManager.Instance.PushPopupFriendsMissionPopup(MBUserInfo.Instance.usingCharacter, m_characterInfo.UseCharNew);
						MBGlobal.Instance().m_dicMissionLink.Remove(MissionSceneLink.FriendsMissionPopup);
						break;
					}
					else
					{
						continue;
					}

				}
				else
				{
					continue;
				}
			}
			
		}

		// 튜토리얼이 끝나기전에 이상한곳에 들어가서 아무것도 안들어온경우..
		if(!FMMenuTutorialData.Instance().GetLandMarkTutoState(CharacterPart.CharacterScene) && nSettabIndex == 0)
		{
			// If the tutorial isn't finished and no link chose another tab, every pending link is
			// dropped so none fires later.
			MBGlobal.Instance().m_dicMissionLink.Clear();
		}

		// Builds the chosen tab, which also fills the grid through SelectMainSelection.
		SetTab(nSettabIndex);

		{			
			// Scales the background to cover the screen. For example, 1080 by 2400 gives 0.45, so
			// the current scale is multiplied by 0.5622189 / 0.45, about 1.25. Otherwise a
			// width/height ratio under 1.7 sets an absolute scale: 4:3 gives 1.333, so the scale
			// becomes 1 + 0.367 = 1.367. Ratios between 1.7 and about 1.78 leave the scale as it
			// is.
			float resolution = (float)Screen.height / Screen.width;
			if(resolution < 0.5622189f)
			{ 
				Vector3 vtScale = m_BGTexure.transform.localScale;
				vtScale *= 0.5622189f / resolution;
				m_BGTexure.transform.localScale = vtScale;
			}
			else
			{
				float fRatio = (float)Screen.width / Screen.height;
				if(fRatio < 1.7f)
				{
				    m_BGTexure.transform.localScale = Vector3.one * (1 + (1.7f - fRatio));
				}
			}
		}
	
		// Starts the menu music only when something else is playing, so returning to the screen
		// doesn't restart the track.
		if(MBSoundManager.Instance().CurPlayBGMSoundName != "BGM_main_menu")
		{
			MBSoundManager.Instance().PlayBGMInitailSound("BGM_main_menu", 0.4f);
		}


		// The tooltip starts hidden; OpenToolTip toggles it.
		m_helpTooltip.SetActive(false);
	}

	

	/// <summary>
	/// Fills one tooltip row. The child named txt1 (in any case) gets the stat's description and
	/// txt2 gets its value text, both for optionTooltip[index]. An index past the list end leaves
	/// the row as it is.
	/// </summary>
	public void UpdateTooltipElement(int index, int type, GameObject obj)
	{
		if (obj == null)
			return;

		if(optionTooltip==null){
			return;
		}
		
		if(optionTooltip.Count <= index)
		{
			return;
		}
		
		for (int i = 0; i < obj.transform.childCount; i++)
		{
			Transform tr = obj.transform.GetChild(i);
			
			if (tr == null)
				continue;
			
			if (tr.name.ToLower() == "txt2")
			{		
				string strOptionValue = MBUtil.GetStatText((MB_STAT)optionTooltip[index], MB_STAT_TYPE.FRIENDS);
				MBUtil.SetTextLabel(tr.gameObject, strOptionValue);
			}

			if (tr.name.ToLower() == "txt1")
			{
			string strOptionText = MBUtil.GetStatContentText((MB_STAT)optionTooltip[index], MB_STAT_TYPE.FRIENDS);
			MBUtil.SetTextLabel(tr.gameObject, strOptionText);
			}
		}
	}


	#region 캐릭터 판매

	/// <summary>
	/// Opens the sale popup only when at least one character can be sold; otherwise it shows a
	/// notice that closes itself.
	/// </summary>
	public void OnClickedOpenSalePopup()
	{
		if( SaleFriendsPopup.GetSaleFriendsList().Count < 1 )
		{
			MBUIStateManager.Instance.PushPopupBasic6BtnAutoClose(string.Empty, MBText.character_sell_text_empty, true);
			
			return;
		}
		
		MBUIStateManager.Instance.PushPopupSaleFriendsPopup();
	}
	#endregion


	/// <summary>
	/// While a request is pending the back key does nothing. If a level-up sub-popup is open, the
	/// key closes it instead of leaving the scene.
	/// </summary>
	public override void OnClickedBackKey()
	{
		if(isReqCharacterGradeUp || isReqCharacterLevelUp)
		{
			return ;
		}
		
		if(m_levelup.IsOpenPopup())
		{
			m_levelup.CloseAllPopup();
			return ;
		}
		
		base.OnClickedBackKey();
	}

	/// <summary>
	/// Restores top-bar touch, which RequestCharacterGradeUp turns off, so leaving mid-effect
	/// doesn't leave it disabled.
	/// </summary>
	void OnDisable()
	{
		MBTopInfomation.Instance.EnableTouch(true);
	}
	
	/// <summary>
	/// Grid draw callback. Element type 0 is a character card and type 2 is the add-slot button;
	/// the index is taken as a position in m_listCharacter.
	/// </summary>
	void UpdateScrollElement(int index, int type, GameObject obj)
	{
		if (obj == null)
		return;
		
		MBUserInfo objUserInfo = MBUserInfo.Instance;
		
		switch (type)
		{
		case 0:
		{
			CharacterIcon objWin = obj.GetComponent<CharacterIcon>();
			MBInfoCharacterData objCharacter = m_listCharacter[index];
				
			objWin.SetCharacterInScroll(objCharacter);
			
			// The equipped character never shows the new tag, even if its flag is still set.
			objWin.SetNewTag((objUserInfo.usingCharacter != objCharacter) && (objCharacter.isNewTag==true));
			
			switch (m_tab.SelectIndex)
			{
			case 0:
			{
					// Info tab: with nothing selected every card is UNTOUCH; otherwise only the
					// selected card is MAIN and the rest are NONE.
					if (m_charMainSelection == null)
					objWin.SetState(CARDFRAME_STATE.UNTOUCH);
					else if (m_charMainSelection == objCharacter)
					objWin.SetState(CARDFRAME_STATE.MAIN);
					else
					objWin.SetState(CARDFRAME_STATE.NONE);
				}
			break;

			case 1:
			{
				// Level-up tab: the main card is MAIN, chosen materials are SUB_SELECT, and every
				// other card is SUB.
				if (m_charMainSelection == objCharacter)
					objWin.SetState(CARDFRAME_STATE.MAIN);
				else if (m_charSubSelections.Contains(objCharacter))
					objWin.SetState(CARDFRAME_STATE.SUB_SELECT);
				else
					objWin.SetState(CARDFRAME_STATE.SUB);
			}
			break;
				
			case 2:
			{
				// Grade-up tab: the grade mismatch test comes before the MAIN test. The main card
				// always matches its own grade, so it still reaches MAIN, while cards of other
				// grades show as untouchable.
				if (m_charMainSelection == null)
					objWin.SetState(CARDFRAME_STATE.NONE);
				else if(m_charMainSelection.GetCharacterData().m_eGrade != objCharacter.GetCharacterData().m_eGrade)
					objWin.SetState(CARDFRAME_STATE.UNTOUCH);
				else if (m_charMainSelection == objCharacter)
					objWin.SetState(CARDFRAME_STATE.MAIN);
				else if (m_charSubSelections.Contains(objCharacter))
					objWin.SetState(CARDFRAME_STATE.SUB_SELECT);
				else
					objWin.SetState(CARDFRAME_STATE.NONE);
			}
			break;
			}
		}
		break;
		
		case 2:
		{
			// Binder slot 0 is the count label and slot 1 is the text label.
			UILabel	labelCntNow = obj.GetComponent<MBUIBinder>().GetUI(0).GetComponent<UILabel>();
			UILabel	labelText = obj.GetComponent<MBUIBinder>().GetUI(1).GetComponent<UILabel>();
			
			MBShopItem buyData = MBGlobal.Instance().CharInvenItem(0);
			
			// At the cap it shows only the current count. Otherwise it shows the count before and
			// after buying, for example 20 slots and a pack of 5 give "(20→25)".
			if(objUserInfo.m_nCharacterSlotNumber >= MBDesignData.characterInvenCntMax)
			{
				labelText.text = MBText.carddeck_card_slot_max;
				labelCntNow.text = string.Format("({0})", objUserInfo.m_nCharacterSlotNumber);
			}
			else
			{
				labelText.text = MBText.carddeck_card_slot_add;
				labelCntNow.text = string.Format("({0}→{1})", objUserInfo.m_nCharacterSlotNumber, objUserInfo.m_nCharacterSlotNumber + buyData.nCount);
			}
		
		}
			break;
		}		
	}

	/// <summary>
	/// Toggles the help tooltip. When it is about to open, it moves to the target, shifts 60 to the
	/// right and sets z to -500. Each time it opens, the rows are rebuilt from event parameters or
	/// from the default list.
	/// </summary>
	public void OpenToolTip(GameObject target)
	{
		if(!m_helpTooltip.activeInHierarchy && target != null)
		{
			m_helpTooltip.transform.position = target.transform.position;
			Vector3 tempPos = m_helpTooltip.transform.localPosition;
			m_helpTooltip.transform.localPosition = new Vector3(tempPos.x + 60f, tempPos.y, -500);
		}

		m_helpTooltip.SetActive(!m_helpTooltip.activeInHierarchy);
		
		if(m_helpTooltip.activeInHierarchy)
		{
			optionTooltip.Clear();
			longLineTooltip.Clear();
			
			KakaoOptionParam param = null;	
			param = MBUtil.GetKakaoParams(eKaKaoEventType.skill_tooltip);
			
			// Without event parameters it uses a fixed order of fourteen stat ids, with stat 9
			// marked as two lines tall.
			if(param==null)
			{
				optionTooltip.Add(11);
				optionTooltip.Add(9);
				optionTooltip.Add(14);
				optionTooltip.Add(12);
				optionTooltip.Add(5);
				optionTooltip.Add(13);
				optionTooltip.Add(2);
				optionTooltip.Add(1);
				optionTooltip.Add(3);
				optionTooltip.Add(4);
				optionTooltip.Add(6);		
				optionTooltip.Add(7);		
				optionTooltip.Add(10);
				optionTooltip.Add(8);
				longLineTooltip.Add(9,2);
			}
			else
			{
				// The "character" entry is a comma-separated list of ints; repeated ids keep only
				// their first place, so "3,1,3" gives [3,1]. Convert.ToInt32 throws on a
				// non-numeric part. If parameters exist but lack this key, the tooltip has no
				// rows.
				if(param.mapData.ContainsKey("character"))
				{
					string strKey = param.mapData["character"];
					string[] str = strKey.Split(',');
					
					for (int i = 0; i < str.Length; i++) 
					{
						int nAbilityStat = Convert.ToInt32(str[i]);
						
						if(optionTooltip.Contains(nAbilityStat))
							continue;
						optionTooltip.Add(nAbilityStat);
					}

					
					foreach(int v in optionTooltip)
					{
						string strOptionText = MBUtil.GetStatContentText((MB_STAT)v, MB_STAT_TYPE.FRIENDS);
						string[] delimiterChars = {"\\n"};
						// Splits on the two-character text backslash-n, not on a newline
						// character. A description with two such markers gives three parts and is
						// stored as three lines.
						string[] strSplit = strOptionText.Split(delimiterChars,StringSplitOptions.None);
						
						if(strSplit.Length>=2)
						{
							if(longLineTooltip.ContainsKey(v))
								longLineTooltip[v] = strSplit.Length;
							else
								longLineTooltip.Add(v,strSplit.Length);
						}
					}
				}
			}
			
			if(m_gridTooltip != null)
			{
				m_gridTooltip.RemoveAll();
				// 데이터 넣기.
				
				for(int i = 0; i < optionTooltip.Count; ++i)
				{
					// Each extra line adds 38 to the row height, so a three-line entry gets
					// (3-1)*38 = 76. The clamp keeps a zero or negative count from shrinking the
					// row.
					float space = 0f;
					if(longLineTooltip.ContainsKey(optionTooltip[i]))
					{
						space = (longLineTooltip[optionTooltip[i]]-1)*38f;
						if(space < 0f)
						{
							space = 0f;
						}
						
					}
					// Reuses grid elements that already exist and inserts only the missing ones.
					if(i < m_gridTooltip.Elements.Count)
					{
						m_gridTooltip.SetObject(i, 0, -1, space);
					}
					else
					{
						m_gridTooltip.InsertObject(i, 0, true, space);
					}
				}
				
				m_gridTooltip.RefreshScrollElement();				
			}
		}
	}

	/// <summary>
	/// Snaps the card scroll view back to its start and lets it scroll only when the content needs
	/// horizontal movement.
	/// </summary>
	public void ResetScrollPosition()
	{
		m_scrollView.ResetPosition();
		m_scrollView.UpdatePosition();
		m_scrollView.enabled = m_scrollView.shouldMoveHorizontally;
	}
	
	/// <summary>
	/// Rebuilds m_listCharacter for the current tab, resizes the grid to match, then sorts by the
	/// active sort tab and redraws. Tab 0, and tabs 1 and 2 without a main card, show every owned
	/// character. With a main card, tab 1 hides material-locked cards and keeps the scroll position
	/// so the view doesn't jump while materials are being picked. Tab 2 keeps only unlocked cards
	/// that can be material for the main card's grade, plus the equipped character.
	/// </summary>
	public void RefreshUserCharacterElement()
	{
		// 리스트 초기화
		bool bResetScrollPos = true;
		m_listCharacter.Clear();
		
		// 리스트 셋팅
		switch (m_tab.SelectIndex)
		{
		case 0:
		{
				m_listCharacter.AddRange(MBUserInfo.Instance.listCharacter);
			}
			break;
			
		case 1:
		{
			if(m_charMainSelection == null)
			{	
				m_listCharacter.AddRange(MBUserInfo.Instance.listCharacter);
			}
			else
			{
				bResetScrollPos = false;
				foreach(MBInfoCharacterData objCharacter in MBUserInfo.Instance.listCharacter)
				{
					if(objCharacter.m_isLockMaterial == 1)
					{
						continue;
					}
				
					// 메인 카드
					if(m_charMainSelection == null)
					{
					}
					else
           		{
						m_listCharacter.Add(objCharacter);
					}
				}
			}
		}
			break;
			
		case 2:
		{
			if(m_charMainSelection == null)
			{
				m_listCharacter.AddRange(MBUserInfo.Instance.listCharacter);

			}
			else
			{
				foreach(MBInfoCharacterData objCharacter in MBUserInfo.Instance.listCharacter)
				{
					if(objCharacter.m_isLockMaterial == 1)
					{
						continue;
					}
				
					if(objCharacter.CanGradeUpMaterial(m_charMainSelection.GetCharacterData().m_eGrade) || objCharacter == MBUserInfo.Instance.usingCharacter)
					{		
						m_listCharacter.Add(objCharacter);
					}
				}
				
			}
			
			if(m_scrollView!=null)
			{
				m_scrollView.ResetPosition();
			}
		}
			break;
		}

		// Removes surplus grid elements from the end so the indices still to be removed stay
		// valid.
		for(int i = m_gridCards.Elements.Count - 1; i >= m_listCharacter.Count; i--)
			m_gridCards.RemoveObject(i, true);
		
		//디그리에 따른 순서대로
		MBUserInfo objUserInfo = MBUserInfo.Instance;
		// Reuses existing elements and appends the rest, so the grid ends with exactly one element
		// per list entry.
		for (int i = 0; i < m_listCharacter.Count; i++)
		{
			if (i < m_gridCards.Elements.Count)
				m_gridCards.SetObject(i, 0, -1);
			else
				m_gridCards.InsertObject(i, 0);
		}
		
		
		m_gridCards.resetPosAll();
		// This grade sort is replaced at once by OnClickedSortingTab, which sorts by the active
		// tab and redraws the rows.
		m_listCharacter.Sort(MBSort.SortByGradeAscending);
		
		OnClickedSortingTab(m_sortTab);
		
		
		m_labelInvenCnt.text = string.Format("[ffe400]{0}[-]/{1}", MBUserInfo.Instance.listCharacter.Count, (MBUserInfo.Instance.m_nCharacterSlotNumber+MBConst.CHARACTER_DECK_COUNT));
		
		if(bResetScrollPos == true)
		{
			ResetScrollPosition();
		}
	}
	
	/// <summary>
	/// Sets the main card for the current tab; calling it with no argument clears it. Tab 0
	/// toggles: picking the equipped character or the card already selected clears the selection.
	/// Tab 2 refuses locked cards with a popup. If the grade-up panel rejects the card, the
	/// previous main card is restored and the method returns without refreshing the grid.
	/// </summary>
	public void SelectMainSelection(MBInfoCharacterData objInfo = null, bool isUpStat = false)
	{		
		MBInfoCharacterData objBeforeInfo = m_charMainSelection;
		m_charMainSelection = objInfo;
		Debug.Log1("m_tab.SelectIndex" + m_tab.SelectIndex);
		switch (m_tab.SelectIndex)
		{
		case 0:
			if(((m_charMainSelection == MBUserInfo.Instance.usingCharacter) || (objBeforeInfo == m_charMainSelection)))
				m_charMainSelection = null;

			m_characterInfo.SetCharacter(m_charMainSelection);
			break;
			
		case 1:
		{
			m_levelup.SetCharacter(m_charMainSelection, isUpStat);
			
			if(m_scrollView != null)
			{
				m_scrollView.ResetPosition();	
			}
			
		}
			break;
			
		case 2:
		{		
			// 락걸어진 애들은 걸러서 보내기기.
			if(objInfo != null && objInfo.m_isLockMaterial == 1)
			{
				//잠겨진 베이스는 적용 안됨.
				m_charMainSelection = null;
				MBUIStateManager.Instance.PushPopupBasic1BtnOk(MBText.carddeck_select_main_card_error2_title, MBText.character_revolution_meterial_error_lock);
			}

			// Also runs with null after a locked card is refused, so the panel is told its slot is
			// now empty.
			if(m_gradeup.SetMainCharacter(m_charMainSelection) == false)
			{
				m_charMainSelection = objBeforeInfo;
				return;
			}
		}
			break;
		}
		
		
		// Redraws the current rows and then rebuilds the list, because the filter for tabs 1 and 2
		// depends on the new main card.
		m_gridCards.RefreshScrollElement();
		
		RefreshUserCharacterElement();
	}
	
	/// <summary>
	/// Sends the current materials to the panel of tabIdx, which may differ from the shown tab when
	/// OnClickedTab cleans up the outgoing one. Callers that rebuild the grid themselves pass
	/// refreshScrollElement false to avoid doing it twice.
	/// </summary>
	public void SelectSubSelection(int tabIdx, bool isUpdateMainSelection = true, bool refreshScrollElement = true)
	{
		switch (tabIdx)
		{
		case 0:		
			break;
		case 1:
		{
			Debug.Log1("1");
			m_levelup.UpdateBtnUpPrice();
			// The price is updated before the list so the list is shown with the current event
			// discount.
			m_levelup.UpdateList(m_charMainSelection, m_charSubSelections, isUpdateMainSelection);
			
			if (isUpdateMainSelection)
			{
				MBInfoCharacterData objExpectCharacter = null;
				int addExp = 0;
				
				if (m_charMainSelection != null)
				{
					addExp = MBInfoCharacterData.GetExpectAddExp(m_charSubSelections);
					objExpectCharacter = m_charMainSelection.CreateExpectCharacter(addExp);
				}

				m_levelup.UpdateStatusGroup(m_charMainSelection, 0);
			}
			
			m_levelup.UpdateLevelUpInfo(m_charMainSelection, m_charSubSelections, isUpdateMainSelection);
		}
			break;
		case 2:
		{
			Debug.Log1("2");
			
			m_gradeup.UpdateList(m_charSubSelections);
		}
			break;
		}
				
		if (refreshScrollElement)
			RefreshUserCharacterElement();
	}
	
	public void OnClickedFriendsCollection()
	{
		MBUIStateManager.Instance.PushPopupFriendsInfo();
	}
	
	#region 유틸
	public void OnClickedSortGetTime()
	{
		SortSortUsersCharacterOverlab(MB_DECK_SORT_TYPE.GET_TIME);
	}
	
	public void OnClickedSortGrade()
	{
		SortSortUsersCharacterOverlab(MB_DECK_SORT_TYPE.GRADE);
	}
	
	/// <summary>
	/// Flips the sign of one reverse flag in the settings, using index 0 for grade, 1 for level, 2
	/// for passage price and 3 for get time. It neither re-sorts the list nor redraws the grid.
	/// </summary>
	public void SortSortUsersCharacterOverlab(MB_DECK_SORT_TYPE eSortingType)
	{
		switch (eSortingType)
		{
		case MB_DECK_SORT_TYPE.GRADE:		MBGlobal.Instance().SettingData.m_nCharacterDeckSortingReverse[0] *= -1;		break;
		case MB_DECK_SORT_TYPE.LEVEL:		MBGlobal.Instance().SettingData.m_nCharacterDeckSortingReverse[1] *= -1;		break;
		case MB_DECK_SORT_TYPE.PASSAGE_PRICE:		MBGlobal.Instance().SettingData.m_nCharacterDeckSortingReverse[2] *= -1;		break;
		case MB_DECK_SORT_TYPE.GET_TIME:		MBGlobal.Instance().SettingData.m_nCharacterDeckSortingReverse[3] *= -1;		break;
		}
	}
	
	/// <summary>
	/// Compares by reference; returns -1 when the character isn't in the shown list.
	/// </summary>
	public int GetCharacterIndex(MBInfoCharacterData characterInfo)
	{
		if (m_listCharacter == null)
			return -1;
		
		for (int i = 0; i < m_listCharacter.Count; i++)
		{
			if (m_listCharacter[i] == characterInfo)
				return i;
		}
		
		return -1;
	}
	
	#region 추가 슬롯
	public void OnClickedScrollAdd()
	{
		// The cap counts bought slots plus deck slots; at or above it no purchase flow starts.
		if (MBUserInfo.Instance.m_nCharacterSlotNumber + MBConst.CHARACTER_DECK_COUNT >= MBDesignData.characterInvenCntMax)
		{
			MBBasicBtn1Popup objPopup = MBUIStateManager.Instance.PushPopupBasic1BtnOk(MBText.http_http_error_title, MBText.character_slot_max_add_text);
			return;
		}
		
		// On a completed purchase, the grid and the count label are rebuilt.
		MBUtil.CheckForBuyCharacterInven(0, null, () =>
		                             {
			Debug.Log5("### Add Inventory Result.");
			RefreshUserCharacterElement();
		});
	}
	#endregion
	#endregion
	
	/// <summary>
	/// Moves the tab widget and then runs the same handler a tab tap does. mainChar is used only by
	/// tab 2, which preselects it as the grade-up main card.
	/// </summary>
	public void SetTab(int select, MBInfoCharacterData mainChar = null)
	{
		m_tab.Set(select);
		OnClickedTab(m_tab, mainChar);
	}

	/// <summary>
	/// Switching order matters: hide the tooltip, clear the outgoing tab's materials and update its
	/// panel without a grid rebuild, hide all three panels, then show the new one.
	/// SelectMainSelection then resets the main card, which also rebuilds the grid for the new tab.
	/// </summary>
	void OnClickedTab(MBUiTab tab, MBInfoCharacterData mainChar = null)
	{
		m_helpTooltip.SetActive(false);
		// 선택된 것 취소
		if (m_beforeSelectTabIdx != -1)
		{			
			m_charSubSelections.Clear();
			SelectSubSelection(m_beforeSelectTabIdx, true, false);
		}
		
		// 초기화
		m_characterInfo.gameObject.SetActive(false);
		m_levelup.gameObject.SetActive(false);
		m_gradeup.gameObject.SetActive(false);

		// 캐릭터 강화 튜토리얼
		if(!FMMenuTutorialData.Instance().GetLandMarkTutoState(CharacterPart.CharacterScene) && tab.SelectIndex == 0 && MBUserInfo.Instance.nLevel.Val < 5)
		{
			// The guide runs only before the scene's tutorial is done, on tab 0, for users below
			// level 5. It chains six steps: an intro balloon, then balloons pointing at the stat
			// gauge, the mission button, the two tabs and the shop icon.
			GameObject objTuto = MBUtil.LoadPrefabOrigTransform(MBResConst.UI_COMMON_PATH + "EventGuide_new", this.transform.Find("UIRoot").gameObject, true, 1);
			FMEventGuide objGuide = objTuto.GetComponent<FMEventGuide>();
			objGuide.StartTitleBalloon(CharacterPart.CharacterScene, 1, 1f, null, Vector3.zero, MBText.tutorial_menu_character_center_new2, true, 3f, UIBasicSprite.Flip.Nothing, 0, string.Empty);
			objGuide.SetAutoNextStep(CharacterPart.CharacterScene, 2, EventTutoBalloonType.RightDown, m_StatGauge, new Vector3(172, 205), MBText.tutorial_menu_character_talk1_new2, true, 0f, UIBasicSprite.Flip.Nothing, 0.5f);
			objGuide.InitTouchAction();
			objGuide.SetTouchNextStep(CharacterPart.CharacterScene, 3, EventTutoBalloonType.RightUp, m_friendMissionBT, new Vector3(35, -130), MBText.tutorial_menu_character_talk2_new2, true, 0f, UIBasicSprite.Flip.Horizontally, 0.5f, string.Empty, false);
			objGuide.SetTouchNextStep(CharacterPart.CharacterScene, 4, EventTutoBalloonType.RightUp, m_tabLevelUp, new Vector3(330, -135), MBText.tutorial_menu_character_levelup_tap_new2, true, 0f, UIBasicSprite.Flip.Nothing, 0.5f, string.Empty, false);
			objGuide.SetTouchNextStep(CharacterPart.CharacterScene, 5, EventTutoBalloonType.RightUp, m_tabGradeUp, new Vector3(400, -135), MBText.tutorial_menu_character_revolution_tap_new2, true, 0f, UIBasicSprite.Flip.Nothing, 0.5f, string.Empty, false);
			objGuide.SetTouchNextStep(CharacterPart.CharacterScene, 6, EventTutoBalloonType.RightDown, m_shopAni.gameObject, new Vector3(403, 152), MBText.tutorial_menu_character_talk3_new2, true, 0f, UIBasicSprite.Flip.Nothing, 0.5f, "img_balloon_RD_new", true);


			MBUtil.SetLayerIncludeChild(objTuto, 10);
		}

		
		// 다시 활성
		switch (tab.SelectIndex)
		{
		case 0:		
		{
			m_characterInfo.gameObject.SetActive(true);			
			// 소스 카드	 no use
			SelectMainSelection();
			break;
		}
		case 1:
		{
			m_levelup.gameObject.SetActive(true);
			
			// 소스 카드
			SelectMainSelection();
			break;
		}
		case 2:	
		{
			m_gradeup.gameObject.SetActive(true);
			
			// 소스 카드
			SelectMainSelection(mainChar);
			break;
		}
		}
		
		// 카카오 판매
		
		m_saleFriendsBT_On.SetActive((tab.SelectIndex == 0));
		m_saleFriendsBT_Off.SetActive((!(tab.SelectIndex == 0)));
		
		
		// Remembered so the next switch can clean up this tab's selections.
		m_beforeSelectTabIdx = tab.SelectIndex;
		
		if(m_scrollView != null)
		{
			m_scrollView.ResetPosition();
		}
 
		// Turned off first and then set from the event state, so the badge object is always
		// re-enabled rather than left as it was.
		if(m_friendShopEvent != null) {
			m_friendShopEvent.SetActive(false);
			
			m_friendShopEvent.SetActive(FMDayEvent.IsAvalibleFriendsLvUpEvent());
		}
	}
	



	#region 이벤트 체크
	[SerializeField] GameObject m_friendShopEvent;
	
	bool m_isEvent;
	Coroutine m_coEventCheck;

	/// <summary>
	/// Polls every five seconds while the friends level-up event runs; CheckEventUpdate clears
	/// m_isEvent, which ends the loop.
	/// </summary>
	public System.Collections.IEnumerator CoCheckEvent()
	{
		while (m_isEvent)
		{
			yield return new WaitForSeconds(5.0f);
			CheckEventUpdate();
		}
	}

	/// <summary>
	/// Refreshes the level-up panel's event state and price button, then re-reads availability.
	/// When the event has ended it stops the coroutine and nulls the handle, so OnApplicationPause
	/// can start a new one later.
	/// </summary>
	void CheckEventUpdate()
	{
		if (m_levelup == null)
		{
			return;
		}
		
		m_levelup.CheckLvEvent();
		if(m_friendShopEvent != null){
				m_friendShopEvent.SetActive(FMDayEvent.IsAvalibleFriendsLvUpEvent());
		}
		
		m_levelup.CheckEventPrice();
		m_levelup.UpdateBtnUpPrice();
	
		m_isEvent = FMDayEvent.IsAvalibleFriendsLvUpEvent();
		if (!m_isEvent)
		{
			StopCoroutine(m_coEventCheck);
			m_coEventCheck = null;
		}
	}	
	#endregion

	#region 정렬
	/// <summary>
	/// Sort tab index 0 is grade descending, 1 is grade ascending, 2 is get time ascending and 3 is
	/// get time descending. The saved sort setting is always stored as 0, then the rows are redrawn
	/// from the sorted list.
	/// </summary>
	public void OnClickedSortingTab(MBUiTab tab)
	{
		switch (tab.SelectIndex)	{
		case 1:		m_listCharacter.Sort(MBSort.SortByGradeAscending);		break;
		case 0:		m_listCharacter.Sort(MBSort.SortByGradeDescending);		break;
		case 2:		m_listCharacter.Sort(MBSort.SortByGetTimeAscending);		break;
		case 3:		m_listCharacter.Sort(MBSort.SortByGetTimeDescending);		break;
		}

		MBGlobal.Instance().SettingData.m_nCharacterDeckSortingIdx = 0;
		MBGlobal.Instance().SettingData.SaveUserSetting();
		
		m_gridCards.RefreshScrollElement();
	}
	#endregion
	
	/// <summary>
	/// Blocks main-frame touch and plays the icon animation, then opens the character pack shop 0.6
	/// seconds later so the animation shows first. Touch isn't re-enabled here.
	/// </summary>
	public void OnClickedShop()
	{
		MBGlobal.Instance().m_MainFrame.EnableTouch(false);
		m_shopAni.Play("Friends_icon_selet_ani");
		MBGlobal.Instance().DelayFunc(0.6f, () =>
		                    {
			MBTopInfomation.Instance.OnClickedBtnCharacterPack(false);
		});
	}
	
	#region 익시드
	/// <summary>
	/// Equips the selected card locally and sets the sync flag. It then runs cleanup for the
	/// current tab, plays the voice while the selection is still set, clears the selection,
	/// rebuilds the grid and saves the deck. An event popup is pushed only when the new character
	/// and dice pair has an event with a popup name, m_root is set and that popup isn't already
	/// open.
	/// </summary>
	public void OnClickedEquip()
	{
		if (m_charMainSelection != null)
		{
			IsCardUsingNeedToSync = true;
			MBUserInfo.Instance.usingCharacter = m_charMainSelection;
			switch (m_tab.SelectIndex)
			{
			case 0:	m_characterInfo.Init();	break;
			case 1:											break;
			case 2:	m_gradeup.ClosePop();					break;
			}
			MBSoundManager.Instance().PlayCharacterVoice(m_charMainSelection.m_nId, "gamestart");
			m_charMainSelection = null;
			RefreshUserCharacterElement();

			SyncUsingCardIfNeeded();
			FMCharDiceEvent objEvent = FMCharDiceEvent.GetEventInfo( MBUserInfo.Instance.usingCharacter.m_nId, MBUserInfo.Instance.usingDice.m_dataId );
			
			bool isOpen = FMCharDiceEvent.IsOpenPopup(MBUserInfo.Instance.usingCharacter.m_nId, MBUserInfo.Instance.usingDice.m_dataId );
			
			if( objEvent != null && !string.IsNullOrEmpty( objEvent.PopUpName ) && m_root != null && !isOpen)
			{
				MBUIStateManager.Instance.PushPopUpEventSet( objEvent.PopUpName, m_root );
			}

		}
	}
	
	#endregion
	/// <summary>
	/// Clears the info tab's selection and its panel, then rebuilds the grid.
	/// </summary>
	public void OnclickedNone()
	{
		// Main정보 초기화
		m_characterInfo.Init();
		m_charMainSelection = null;
		RefreshUserCharacterElement();
	}
	
	// 캐릭터 장착 탭에서 누르는 애
	public void OnClickedCharacter(GameObject objSrc)
	{
		// The icon's ID is an inventory id and is turned back into the owned character; an unknown
		// id reaches ClickedCharacter as null and shows the error popup.
		MBUserInfo objUserInfo = MBUserInfo.Instance;
		CharacterIcon objWin = objSrc.GetComponent<CharacterIcon>();

		MBInfoCharacterData objCharacter = objUserInfo.GetCharInfoByInvenId(objWin.ID);
		
		ClickedCharacter(objCharacter);
		
		m_characterInfo.Init_Toggle();
	}

	// 캐릭터 장착 탭에서 누르는 애
	public void OnClickedCharacterNew(GameObject objSrc)
	{
		MBUserInfo objUserInfo = MBUserInfo.Instance;
		CharacterIcon objWin = objSrc.GetComponent<CharacterIcon>();

		MBInfoCharacterData objCharacter = objUserInfo.GetCharInfoByInvenId(objWin.ID);

		ClickedCharacter(objCharacter);

		m_characterInfo.Init_Toggle();

	}
	
	/// <summary>
	/// Routes a card tap by tab. Tab 0 clears the new tag and selects the card. Tabs 1 and 2 make
	/// the first valid tap the main card, and a second tap on it resets both slots. Other taps add
	/// or remove materials, after checks in order for the equipped character, a locked card and a
	/// card already chosen (removed). Tab 1 then checks the main card's max level,
	/// CanPickLevelUpSlot and the 100-card cap. Tab 2 checks a cap of three.
	/// </summary>
	public void ClickedCharacter(MBInfoCharacterData clickedData)
	{
		if(clickedData == null)
		{
			MBUIStateManager.Instance.PushPopupBasic1BtnOk("ERROR", "MainSelection == NULL");
			return ;
		}
		switch (m_tab.SelectIndex)
		{
		case 0:
		{
			if(clickedData != null)
				clickedData.isNewTag = false;
			
			SelectMainSelection( clickedData );
		}
			break;

		case 1:
		{
			if (m_charMainSelection == null)	
			{
				// A level-up main card must not already be at max level.
				if(clickedData.IsLevelMax)
				{
					MBUIStateManager.Instance.PushPopupBasic1BtnOk(MBText.carddeck_select_main_card_error3_title, MBText.carddeck_select_main_card_error3_text);
				}
				else
				{
					SelectMainSelection(clickedData);
				}
			}
			else if (m_charMainSelection == clickedData)
			{
				ResetCharSlot();
			}
			else			
			{
				if(MBUserInfo.Instance.usingCharacter == clickedData)
				{
					MBUIStateManager.Instance.PushPopupBasic1BtnOk(MBText.carddeck_select_main_card_error2_title, MBText.carddeck_select_main_card_error2_text);
				}
				else if(clickedData.m_isLockMaterial == 1)
				{
					MBUIStateManager.Instance.PushPopupBasic1BtnOk(MBText.carddeck_select_main_card_error2_title, MBText.character_revolution_meterial_error_lock);
				}
				else if (m_charSubSelections.Contains(clickedData))
				{       
					m_charSubSelections.Remove(clickedData);
					SelectSubSelection(m_tab.SelectIndex);
				}
				else if (m_charMainSelection.IsLevelMax)
				{
					MBUIStateManager.Instance.PushPopupBasic1BtnOk(MBText.carddeck_select_main_card_error3_title, MBText.carddeck_select_main_card_error3_text);
				}
				else if (!m_charSubSelections.Contains(clickedData) && !MBCharacterManager.CanPickLevelUpSlot(m_charMainSelection, m_charSubSelections, clickedData, SUB_CARD_GROWTHUP_NUMBER_MAX))
				{
					MBUIStateManager.Instance.PushPopupBasic1BtnOk(MBText.popup_character_levelup_enough_material_title, MBText.popup_character_levelup_enough_material_desc);
				}
				else if (m_charSubSelections.Count < SUB_CARD_GROWTHUP_NUMBER_MAX)
				{       
					m_charSubSelections.Add(clickedData);
					SelectSubSelection(m_tab.SelectIndex);
				}
				else
				{
					MBUIStateManager.Instance.PushPopupBasic1BtnOk(MBText.popup_character_levelup_enough_material_title, MBText.carddeck_select_main_card_error4_text);
				}
			}
		}
			break;
			
		case 2:
		{
			if (m_charMainSelection == null)	
			{
				// A grade-up main card must be at max level, not equipped and not locked.
				if(clickedData != null && !clickedData.IsMaxLevel(clickedData.m_nLevel))
				{
					MBUIStateManager.Instance.PushPopupBasic1BtnOk(MBText.character_revolution_error_title, MBText.character_revolution_error_text);
				}
				else
				{	
					if(MBUserInfo.Instance.usingCharacter == clickedData)
					{
						MBUIStateManager.Instance.PushPopupBasic1BtnOk(MBText.carddeck_select_main_card_error2_title, MBText.carddeck_select_main_card_error2_text);
					}
					else if(clickedData.m_isLockMaterial == 1)
					{
						MBUIStateManager.Instance.PushPopupBasic1BtnOk(MBText.carddeck_select_main_card_error2_title, MBText.character_revolution_meterial_error_lock);
					}
					else
					{
						SelectMainSelection(clickedData);
					}
				}
			}
			else if (m_charMainSelection == clickedData)
			{
				ResetCharSlot();
			}
			else
			{
				if(MBUserInfo.Instance.usingCharacter == clickedData)
				{
					MBUIStateManager.Instance.PushPopupBasic1BtnOk(MBText.carddeck_select_main_card_error2_title, MBText.carddeck_select_main_card_error2_text);
				}
				else if(clickedData.m_isLockMaterial == 1)
				{
					MBUIStateManager.Instance.PushPopupBasic1BtnOk(MBText.carddeck_select_main_card_error2_title, MBText.character_revolution_meterial_error_lock);
				}
				else if (m_charSubSelections.Contains(clickedData))
				{       
					m_charSubSelections.Remove(clickedData);
					SelectSubSelection(m_tab.SelectIndex);
				}
				else if (m_charSubSelections.Count < 3)
				{
					if(MBUserInfo.Instance.usingCharacter == clickedData)
					{
						MBUIStateManager.Instance.PushPopupBasic1BtnOk(MBText.carddeck_select_main_card_error2_title, MBText.carddeck_select_main_card_error2_text);
					}
					else
					{
						m_charSubSelections.Add(clickedData);
						SelectSubSelection(m_tab.SelectIndex);
					}
				}
				else
				{
					MBUIStateManager.Instance.PushPopupBasic1BtnOk(MBText.char_guide_select_main, MBText.character_revolution_meterial_error_over);
		}
			}
		}
			break;
		}
	}
	
	/// <summary>
	/// Clears the main card and every material for tabs 1 and 2 and resets that tab's panel; tab 0
	/// has nothing to reset here.
	/// </summary>
	public void ResetCharSlot()
	{
		switch (m_tab.SelectIndex)
		{
		case 1:
		{
			SelectMainSelection();
			m_charSubSelections.Clear();
			SelectSubSelection(m_tab.SelectIndex);
			m_levelup.ResetBT();
		}
			break;
			
		case 2:
		{
			SelectMainSelection();
			m_charSubSelections.Clear();
			SelectSubSelection(m_tab.SelectIndex);
			m_gradeup.SetMainCharacter(null);
		}
			break;
		}
	}

	#region 자동 서브 슬롯 등록
	/// <summary>
	/// Fills level-up materials automatically. If no material is available, it offers a two-button
	/// popup whose first button opens the character pack shop. Otherwise the current materials are
	/// replaced by the list for the grade chosen in the level-up panel, and the preview text is
	/// shown once anything is picked.
	/// </summary>
	public void SelectAutoPick()
	{
		if(m_charMainSelection == null)
		{
			return;
		}
		
		int subCharCount = MBCharacterManager.GetLevelUpSubCount(m_charMainSelection);
		
		if(subCharCount <= 0)
		{
			System.Action onBtn0 = () =>
				{
				Scene400Store1.GoCharacterPackShop(true);
				};

			MBBasicBtn2Popup obj = MBUIStateManager.Instance.PushPopupBasic2BtnYesOrNo(MBText.popup_character_material_lack_titie, MBText.popup_character_material_lack_text, false);
			obj.m_onBtn0 = onBtn0;
			MBSoundManager.Instance().PlayOneShot("lack_source");
			return;
		}

		List<MBInfoCharacterData> newCharList = MBCharacterManager.GetAutoPickList(m_charMainSelection, m_levelup.GetSelectGrade());
		if(newCharList != null)
		{
			m_charSubSelections.Clear ();
			m_charSubSelections.AddRange(newCharList);
			SelectSubSelection(m_tab.SelectIndex);
			MBSoundManager.Instance().PlayOneShot("autocount");
		}

		if(m_charSubSelections.Count > 0)
		{
			m_levelup.SetLevelupText(MBLevelUpPopupNew.eTextMode.kPrewview);
		}
		
		m_levelup.CloseSelectGradePop();
	}

	/// <summary>
	/// Fills the remaining grade-up slots from the cards in the shown list. For example, with one
	/// material already chosen it asks for 3-1 = 2 more and appends them, keeping the existing one.
	/// </summary>
	public void OnClickAutoSlotForGradeUp()
	{
		if (m_charMainSelection == null)
		{
			return;
		}

		List<MBInfoCharacterData> materialList = m_gradeup.GetMaterial(m_listCharacter);
		
		if(materialList.Count <= 0)
		{
			System.Action onBtn0 = () =>
			{
				Scene400Store1.GoCharacterPackShop(true);
			};
			
			MBBasicBtn2Popup obj = MBUIStateManager.Instance.PushPopupBasic2BtnYesOrNo(MBText.popup_character_material_lack_titie, MBText.popup_character_material_lack_text, false);
			obj.m_onBtn0 = onBtn0;
			MBSoundManager.Instance().PlayOneShot("lack_source");
			return;
		}

		List<MBInfoCharacterData> autoPickList = m_gradeup.GetAutoPickList(3-m_charSubSelections.Count, m_listCharacter);
		if(autoPickList != null)
		{
			m_charSubSelections.AddRange(autoPickList);
			SelectSubSelection(m_tab.SelectIndex);
			MBSoundManager.Instance().PlayOneShot("autocount");
		}
	}
	#endregion

	#region 강화
	/// <summary>
	/// The touch block stays on for the whole flow. It is turned off when there are no materials,
	/// when the purchase is cancelled, or when the request fails. The price is read after
	/// UpdateBtnUpPrice so any event discount is current.
	/// </summary>
	public void OnClickedReinforce()
	{
		if (m_charMainSelection == null)
		{
			return;
		}
		m_touchBlock.gameObject.SetActive(true);		

		if (ReinforceConditionCheck())
		{
			MB_SHOP_TYPE_PRICE ePriceType = MB_SHOP_TYPE_PRICE.GOLD;
			m_levelup.UpdateBtnUpPrice();
			int price = m_charMainSelection.GetGrowthUPPrice(m_charSubSelections, m_levelup.DiscountPriceByEvent);
			MBUtil.CheckForBuy(ePriceType, price, () =>
			{
				SyncUsingCardIfNeeded(() =>
				{
					RequestCharacterLevelUp(ePriceType, price);
				});

				// Runs once the sync has started; when no sync is pending, the request has already
				// been started by this point.
				m_levelup.UpdateStatusGroup(m_charMainSelection, 0);
			},() =>
			{
				m_touchBlock.gameObject.SetActive(false);
			});
		}
		else
		{
			m_touchBlock.gameObject.SetActive(false);		
		}
	}
	
	private void RequestCharacterLevelUp(MB_SHOP_TYPE_PRICE priceType, int price, List<MBFriendInfo> listFriend = null)
	{
		// The experience before the request is kept as the start point of the experience
		// animation.
		int exExp = m_charMainSelection.m_nExp;
		isReqCharacterLevelUp = true;
		StartCoroutine(MBNetworkHTTP.Instance().RequestFuncCharacterLevelUp(m_charMainSelection, m_charSubSelections, priceType, price, listFriend,new NetResponse(delegate(NetResponse cardResult) {
			if (cardResult.isSuccess())
			{
				// 로그 전송
				if (ChaSubSelection!=null) {

					// Material logs read the selection after the server succeeds, which works
					// because the list is cleared only in the finish callback of
					// CharacterLevelUPEffect.
					for (int i = 0; i < ChaSubSelection.Count; ++i)
					{
						
						LogDataForKakao data = new LogDataForKakao();
						
						data.label			= "강화재료";
						data.valueStr 		= ChaSubSelection[i].GetCharacterData().m_strName;
						data.memo=ChaSubSelection[i].GetCharacterData().gradeInt.ToString();
						data.actionAttr1 = ChaSubSelection[i].m_nLevel.ToString();
						
						LogForKakao.SendActionLog(LogForKakao.eActionLog.character_sub, data);
						
					}
					
				
				}
				
				RefreshUserCharacterElement();
				StartCoroutine(CharacterLevelUPEffect(exExp));
				MBSoundManager.Instance().PlayOneShot("levelup_plus");
			}
			else
			{
				MBUIStateManager.Instance.PushPopupBasic1BtnOk(MBText.carddeck_levelup_fail_title, MBText.carddeck_levelup_fail_text, 2, 34, false, false, false);
				isReqCharacterLevelUp = false;	// 에러 났을때를 대비해 탈출할수 있도록
				m_touchBlock.gameObject.SetActive(false);
			}
		})));
	}
	
		/// <summary>
		/// Starts the panel's level-up effect, waits 0.75 seconds, then animates experience from
		/// exExp to the new value and logs each level reached. When the animation finishes it
		/// clears the materials, updates the panel without a grid rebuild, reselects the main card
		/// with isUpStat true, rebuilds the grid and clears the pending flag.
		/// </summary>
		private IEnumerator CharacterLevelUPEffect (int exExp)
			{
			StartCoroutine(m_levelup.LevelUPEffect(exExp));
			yield return new WaitForSeconds(0.75f);
			m_levelup.StartExpAni(m_charMainSelection, exExp, m_charMainSelection.m_nExp, (int curLevel) =>
			                      {
				// 강화 로그 전송
				 LogDataForKakao data = new LogDataForKakao();
				
				data.valueStr = m_charMainSelection.GetCharacterData().m_strName;
				data.memo=m_charMainSelection.GetCharacterData().gradeInt.ToString();
				data.actionAttr1 = curLevel.ToString();
				
				LogForKakao.SendActionLog(LogForKakao.eActionLog.character_levelUp, data);
			},() =>
			                      {
				 m_charSubSelections.Clear();
				SelectSubSelection(m_tab.SelectIndex, false, false);			
				SelectMainSelection(m_charMainSelection, true);
				RefreshUserCharacterElement();

				if(m_scrollView != null)
				{
					m_scrollView.ResetPosition();				
				}
				isReqCharacterLevelUp = false;
			});
		}
	
	/// <summary>
	/// A level-up needs at least one material when a main card is set; otherwise it shows a popup
	/// and returns false.
	/// </summary>
	private bool ReinforceConditionCheck()
	{
		if(m_charMainSelection != null && m_charSubSelections.Count < 1)
		    {
			MBUIStateManager.Instance.PushPopupBasic1BtnOk(MBText.popup_character_lvup_nomaterials_title, MBText.popup_character_lvup_nomaterials_text, 2, 34, false, false, false);
			return false;
		}
		return true;
	}
	#endregion
	
	/// <summary>
	/// When the flag is clear, onSynced runs at once. Otherwise it runs only after the deck save
	/// succeeds. On failure the touch block is removed and the flag stays set, so the next call
	/// saves again.
	/// </summary>
	public void SyncUsingCardIfNeeded(Action onSynced = null)
	{
		if (IsCardUsingNeedToSync)
		{
			StartCoroutine(MBNetworkHTTP.Instance().RequestFuncSaveCharacterDeck(new NetResponse(delegate(NetResponse result) {
				if (result.isSuccess())
				{
					IsCardUsingNeedToSync = false;
					if (onSynced != null)
						onSynced();
				}
				else
				{
					m_touchBlock.gameObject.SetActive(false);
				}
			})));
		}
		else
		{
			if (onSynced != null)
				onSynced();
		}
	}
	
	#region 진화
	public void OnClickedGradeUp()
	{
		if (m_charMainSelection == null)
			return;
		
		MB_SHOP_TYPE_PRICE eCurrType = MB_SHOP_TYPE_PRICE.GOLD;
		// The grade-up price depends only on the main card's grade; no cancel callback is given
		// here.
		int	nPrice = MBInfoCharacterData.GetGradeUPPrice(m_charMainSelection.GetCharacterData().m_eGrade);
		MBUtil.CheckForBuy(eCurrType, nPrice, () =>
		{
			SyncUsingCardIfNeeded(() =>
		                      {
				RequestCharacterGradeUp(eCurrType, nPrice);
			});
		});
	}
	
	private void RequestCharacterGradeUp(MB_SHOP_TYPE_PRICE priceType, int price, List<MBFriendInfo> listFriend = null)
	{
		// Input on every UI camera and the top bar is disabled until the effect finishes or the
		// request fails; both paths re-enable it.
		foreach(Camera c in m_cameras)
		{
			UICamera temp = c.GetComponent<UICamera>();
			if (temp != null)
			{
				temp.enabled =false;
			}
		}
		
		
		MBTopInfomation.Instance.EnableTouch(false);
		isReqCharacterGradeUp = true;	// 에러 났을때를 대비해 탈출할수 있도록
		
		
		// 여기서 부터 수정되어있는 request 를 호출함.
		MBCharacterInfoNetworkResult objResult = new MBCharacterInfoNetworkResult();
		objResult.onDone = (NetResponse result) =>{
			if (objResult.isSuccess())
			{
				// 로그 전송
				if (CharMainSelection != null) {
					
					LogDataForKakao data = new LogDataForKakao();
					
					data.label			= "합성대상";
					data.valueStr 		= CharMainSelection.GetCharacterData().m_strName;
					data.memo=CharMainSelection.GetCharacterData().gradeInt.ToString();
					data.actionAttr1 = CharMainSelection.m_nLevel.ToString();
					
					LogForKakao.SendActionLog(LogForKakao.eActionLog.character_sub, data);
				}
				
				if (ChaSubSelection!=null) {
					
					for (int i = 0; i < ChaSubSelection.Count; ++i)
					{
						
						LogDataForKakao data = new LogDataForKakao();
						
						data.label			= "합성재료";
						data.valueStr 		= ChaSubSelection[i].GetCharacterData().m_strName;
						data.memo=ChaSubSelection[i].GetCharacterData().gradeInt.ToString();
						data.actionAttr1 = ChaSubSelection[i].m_nLevel.ToString();
						
						LogForKakao.SendActionLog(LogForKakao.eActionLog.character_sub, data);
						
					}
					
					
				}
				
				// Compared by inventory id because the equipped entry is replaced by the returned
				// card, which then has to be saved to the deck.
				if(MBUserInfo.Instance.usingCharacter.m_i64InvenId == m_charMainSelection.m_i64InvenId)
				{
					MBUserInfo.Instance.usingCharacter = objResult.m_infoCard;
					IsCardUsingNeedToSync = true;
					SyncUsingCardIfNeeded();
				}
				
				// 결과 캐릭터 
				LogDataForKakao data1 = new LogDataForKakao();
				
				data1.label			= "합성결과";
				data1.valueStr 		= objResult.m_infoCard.GetCharacterData().m_strName;
				data1.memo=objResult.m_infoCard.GetCharacterData().gradeInt.ToString();
				
				LogForKakao.SendActionLog(LogForKakao.eActionLog.character_get, data1);
				
				// The effect coroutine clears the materials and restores input afterwards, so the
				// list refresh below runs while the effect plays.
				StartCoroutine(CharacterGradeUPEffect(objResult.m_infoCard));
				
				
				m_gridCards.RefreshScrollElement();
				RefreshUserCharacterElement();
				
			}
			else
			{
				Debug.Log5("### Grade Up Failed.");
				MBUIStateManager.Instance.PushPopupBasic1BtnOk(MBText.carddeck_evolution_fail_title, MBText.carddeck_evolution_fail_text, 2, 34, false, false, false);
				
				foreach(Camera c in m_cameras)
				{
					UICamera temp = c.GetComponent<UICamera>();
					if (temp != null)
					{
						temp.enabled =true;
					}
				}
				
				MBTopInfomation.Instance.EnableTouch(true);
				isReqCharacterGradeUp = false;	// 에러 났을때를 대비해 탈출할수 있도록
			}
		};
		
		
		
		
		
		Debug.Log5("### Send Grade Up");
		// The request list puts the main card first, followed by the materials in their chosen
		// order.
		List<MBInfoCharacterData> dataList = new List<MBInfoCharacterData>();
		dataList.AddRange( m_charSubSelections );
		dataList.Insert( 0, m_charMainSelection );
		Debug.Log5(string.Format("Main Character InvenId: {0}", m_charMainSelection.m_i64InvenId));
		StartCoroutine(MBNetworkHTTP.Instance().RequestFuncCharacterGradeUp(dataList, priceType, price, listFriend, objResult));
	}
	
	/// <summary>
	/// Waits for the panel's grade-up effect, clears the materials, waits 1.5 seconds, plays the
	/// sound and shows the result card, then restores camera and top-bar input and clears the
	/// pending flag.
	/// </summary>
	private IEnumerator CharacterGradeUPEffect(MBInfoCharacterData infoCard)
	{
		
		yield return StartCoroutine(m_gradeup.GradeUPEffect());
		m_charSubSelections.Clear();
		
		
		yield return new WaitForSeconds(1.5f);
		MBSoundManager.Instance().PlayOneShot("get_character2");
		
		
		m_gradeup.SuccessGradeUp(infoCard);
		
		foreach(Camera c in m_cameras)
		{
			UICamera temp = c.GetComponent<UICamera>();
			if (temp != null)
			{
				temp.enabled =true;
			}
		}
		
		MBTopInfomation.Instance.EnableTouch(true);
		
		isReqCharacterGradeUp = false;	// 에러 났을때를 대비해 탈출할수 있도록
		
	}
	#endregion
	
	public void OnClickedLock(GameObject obj)
	{
		if (obj == null)
		{
			return;
		}
		
		if (m_tab.SelectIndex == 0)
		{
			// On the info tab, the tooltip is shown with true only when the tapped object is named
			// "Use".
			m_characterInfo.ShowToolTip(obj.name.CompareTo("Use") == 0);
		}
		
		MBCharacterInfoWin infoWin = obj.GetComponent<MBCharacterInfoWin>();
		if (infoWin == null)
		{
			return;
		}
		
		// Sends a lock value of 1; the request runs on the main frame's coroutine runner, so it
		// keeps going if this scene object is disabled. On success it records the lock hint in
		// PlayerPrefs, shows the lock icon and rebuilds the grid so the card drops out of material
		// lists.
		MBGlobal.Instance().m_MainFrame.StartCoroutine(MBNetworkHTTP.Instance().RequestFuncCharacterIsMaterialLock(infoWin.InvenID, 1, () =>
		{
			
			PlayerPrefs.SetInt(MBUtil.GetTutorialKey(MBUserInfo.Instance.strUID, FM_TOOL_TIP.FriendsLock), 1);
			infoWin.Lock();
			
			RefreshUserCharacterElement();
		}, null));
	}
	
	
	
	
	public void OnClickedUnLock(GameObject obj)
	{
		if (obj == null)
		{
			return;
		}
		
		MBCharacterInfoWin infoWin = obj.GetComponent<MBCharacterInfoWin>();
		if (infoWin == null)
		{
			return;
		}
		
		// Sends a lock value of 0; on success it shows the unlock icon and rebuilds the grid so
		// the card can be chosen as material again.
		MBGlobal.Instance().m_MainFrame.StartCoroutine(MBNetworkHTTP.Instance().RequestFuncCharacterIsMaterialLock(infoWin.InvenID, 0, () =>
		{                                             
			infoWin.UnLock();
			
			RefreshUserCharacterElement();
		}, null));
	}

	
	#region [카카오 이벤트]
	/// <summary>
	/// Static, so each index's open state outlives scene reloads; an index never set reads as open.
	/// </summary>
	public static Dictionary<int, bool> m_eventOpen = new Dictionary<int, bool>();
	
	public static void SetOpenEvent(int idx, bool value)
	{
		if(m_eventOpen.ContainsKey(idx))
			m_eventOpen[idx] = value;
		else
			m_eventOpen.Add(idx, value);
	}
	
	public static bool GetOpenEvent(int idx)
	{
		if(m_eventOpen.ContainsKey(idx))
			return m_eventOpen[idx];
		
		return true;
	}

	/// <summary>
	/// On resume, if no poll coroutine handle is held, event availability is checked again and
	/// polling restarts while the event is on.
	/// </summary>
	public void OnApplicationPause(bool bPause)
	{
		if(!bPause)
		{
			if(m_coEventCheck == null)
			{
				m_isEvent = FMDayEvent.IsAvalibleFriendsLvUpEvent();
				
				if(m_isEvent)
				{
					m_coEventCheck = this.StartCoroutine(CoCheckEvent());
				}
			}
		}
	}
	
	#endregion
}
