/*
 * Shows a scrollable grid of collectible characters, one cell per model, grouped into channels by
 * the hundreds of their collection sort value, and previews the selected model with an animation.
 * Awake builds the model table and its sorted order, whose positions serve as grid indexes for
 * every index-based method. SetData must run after the popup is set up; it selects the character
 * in use, fills the grid and scrolls to that character's channel. Clicking a cell loads its model
 * once through a coroutine, caches it and shows it while hiding the others. Update then applies
 * the animation picked with the left and right buttons every half second.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Popup_FriendsCollection : MBPopupLayer
{
	/// <summary>
	/// Pairs a model key with its collection sort value so models can be ordered for the grid.
	/// </summary>
	public class ModelOrder
	{
		public string strModel;
		public int collectionSort;
	}

	public static string StateName = string.Format("{0}{1}", MBResConst.UI_POPUP_PATH, "Popup_friends_collection");

	[Header("Popup_FriendsCollection")] 
	public UIPanel m_rootPanel;
	public UIScrollView m_scrollView;
	public MBGridOptimized m_grid;
	public Transform m_rootCharacter; 

	/// <summary>
	/// Channel buttons in order; button i stands for the group whose enum value is i + 1, and each
	/// needs on and off children with a Label under them.
	/// </summary>
	public List<GameObject> m_channelBT = new List<GameObject>();

	/// <summary>
	/// Filled once from the on and off children of m_channelBT by the first RefreshGrid; until then
	/// SetSelectFriends toggles nothing.
	/// </summary>
	private List<GameObject> m_radioBT = new List<GameObject>();
	private List<GameObject> m_radioOffBT = new List<GameObject>();

	private eFriendsType m_curFriendsType = eFriendsType.MUZI;
	
	/// <summary>
	/// One character per model, the one with the lowest id; characters with collection use 2 are
	/// left out.
	/// </summary>
	private Dictionary<string, MBCharacterData> m_dicCharacterData = new Dictionary<string, MBCharacterData>();
	/// <summary>
	/// Loaded preview models by model key, kept for the popup's life so each model is loaded only
	/// once.
	/// </summary>
	private Dictionary<string, MBChessMan> m_dicChessman = new Dictionary<string, MBChessMan>();

	/// <summary>
	/// Models sorted by collection sort; a position in this list is the grid index.
	/// </summary>
	private List<ModelOrder> m_listModelOrderIndex = new List<ModelOrder>();

	/// <summary>
	/// Grid index of the selected model, -1 before any selection.
	/// </summary>
	private int m_nSelectIndex = -1;
	/// <summary>
	/// Grid cell whose back_on highlight is currently on.
	/// </summary>
	private GameObject m_objElement;

	private Animator m_animCurCharacter;
	private List<string> m_listAnimParam = new List<string>();
	/// <summary>
	/// Animation the left and right buttons point at, as an index into m_listAnimParam.
	/// </summary>
	private int m_nCurAnimIndex = 0;
	/// <summary>
	/// Animation last applied to the animator; Update compares it with m_nCurAnimIndex.
	/// </summary>
	private int m_nAfterAnimIndex;
	
	/// <summary>
	/// Seconds since the last half-second check in Update.
	/// </summary>
	private float m_fUpdateTime = 0.0f;

	/// <summary>
	/// Indicator sprites, one per animation index; the one at m_nCurAnimIndex is tinted.
	/// </summary>
	public List<UISprite> m_listAnimIndexImage = new List<UISprite>();
	
	/// <summary>
	/// Number of characters per group, counted on first use and used to turn a group into a scroll
	/// row.
	/// </summary>
	public Dictionary<eFriendsType, int> m_dicStartLine = new Dictionary<eFriendsType, int>();

	void Awake()
	{
		m_dicCharacterData.Clear();
		m_listModelOrderIndex.Clear();
		// A repeated model keeps the character with the smaller id, but its order entry keeps the
		// sort value of the first one seen.
		for (int i = 0; i < MBCharacterData.s_listCharacter.Count; i++)
		{
			if (MBCharacterData.s_listCharacter[i].m_nCollectionUse == 2)
			{
				continue;
			}
			if (m_dicCharacterData.ContainsKey(MBCharacterData.s_listCharacter[i].m_strModel) == false)
			{
				m_dicCharacterData.Add(MBCharacterData.s_listCharacter[i].m_strModel, MBCharacterData.s_listCharacter[i]);
				var order = new ModelOrder();
				order.strModel = MBCharacterData.s_listCharacter[i].m_strModel;
				order.collectionSort = MBCharacterData.s_listCharacter[i].m_nCollectionSort;
				m_listModelOrderIndex.Add(order);
			}
			else
			{
				if (m_dicCharacterData[MBCharacterData.s_listCharacter[i].m_strModel].m_nId > MBCharacterData.s_listCharacter[i].m_nId)
				{
					m_dicCharacterData.Remove(MBCharacterData.s_listCharacter[i].m_strModel);
					m_dicCharacterData.Add(MBCharacterData.s_listCharacter[i].m_strModel, MBCharacterData.s_listCharacter[i]);
				}
			}
		}

		// Ascending by collection sort; ties compare equal and List.Sort is not stable, so tied
		// models have no fixed order.
		m_listModelOrderIndex.Sort((x, y) =>
		{
			if (x.collectionSort == y.collectionSort)
			{
				return 0;
			}
			else if (x.collectionSort > y.collectionSort)
			{
				return 1;
			}
			else
			{
				return -1;
			}
		});
		
		for (int i = 0; i < m_listModelOrderIndex.Count; i++)
		{
			Debug.LogRed(string.Format("{0}: {1}", m_listModelOrderIndex[i].strModel, m_listModelOrderIndex[i].collectionSort));
		}
		
		// Order matters: Update treats indexes 0 and 3 as looping and 1 and 2 as one-shot.
		m_listAnimParam.Add("menu");
		m_listAnimParam.Add("success01");
		m_listAnimParam.Add("fail01");
		m_listAnimParam.Add("run01");

		SetAnimationCountImage();
	}

	// Use this for initialization
	protected override void Start ()
	{
		// The grid calls UpdateScrollElement to fill each cell it creates.
		m_grid.OnElementUpdate = UpdateScrollElement;
		base.Start();
	}

	public override void CloseStart()
	{
		base.CloseStart();
	}

	public override void OnClickedBackKey()
	{
		CloseStart();
	}

	/// <summary>
	/// Every 0.5 seconds while a model is shown: after menu or run01 the animation is switched only
	/// when the chosen index differs, while after success01 or fail01 it waits until the animator
	/// is back in Default and then applies the chosen one, replaying it if unchanged.
	/// </summary>
	protected override void Update()
	{
		if (m_animCurCharacter != null)
		{
			m_fUpdateTime += Time.deltaTime;

			if (m_fUpdateTime >= 0.5f)
			{
				m_fUpdateTime = 0f;

				if (m_nAfterAnimIndex == 0 || m_nAfterAnimIndex == 3)
				{
					if (m_nAfterAnimIndex != m_nCurAnimIndex)
					{
						GoAnimation();
					}
				}
				else
				{
					if (m_animCurCharacter.GetCurrentAnimatorStateInfo(0).IsName("Default"))
					{
						GoAnimation();
					}
				}	 
			}
		}	
	}

	/// <summary>
	/// Lights the group's radio and scrolls to its first row, the sum of count / 4 over all groups
	/// with a smaller enum value: with 9 characters in group 1 and 5 in group 2, group 3 gives 9/4
	/// + 5/4 = 2 + 1 = 3.
	/// </summary>
	private void SetSelectFriends(eFriendsType friendsType)
	{
		for (int i = 0; i < m_radioBT.Count; i++)
		{
			// Group value 1 matches radio 0.
			bool isCurrent = (i + 1) == (int)friendsType;
			m_radioBT[i].SetActive(isCurrent);
			m_radioOffBT[i].SetActive(!isCurrent);
		}
		
		// Counts are built once from the model table, which Awake has already fixed.
		if (m_dicStartLine.Count <= 0)
		{
			var iter = m_dicCharacterData.GetEnumerator();
			while (iter.MoveNext())
			{
				var characterType = GetTypeFromSort(iter.Current.Value.m_nCollectionSort);

				if (m_dicStartLine.ContainsKey(characterType))
				{
					m_dicStartLine[characterType]++;
				}
				else
				{
					m_dicStartLine.Add(characterType, 1);
				}
			}
		}
		
		int line = 0;
		int friendsTypeId = (int)friendsType;
		var iter2 = m_dicStartLine.GetEnumerator();
		while (iter2.MoveNext())
		{
			if ((int)iter2.Current.Key < friendsTypeId)
			{
				line += (iter2.Current.Value / 4);
			}
		}
		
		GoLine(line);
	}
	
	// 호출되는시점: 팝업 셋팅이 끝난후(MBPopupLayer 와 호출순서가 중요함)
	public void SetData()
	{
		eFriendsType selectedType = eFriendsType.MUZI;
		
		MBInfoCharacterData charData = MBUserInfo.Instance.usingCharacter;
		if (charData != null)
		{
			selectedType = GetTypeFromSort(charData.GetCharacterData().m_nCollectionSort);
			// The model table has as many entries as the sort list, so every grid index is tried.
			for (int i = 0; i < m_dicCharacterData.Count; i++)
			{
				if (charData.GetCharacterData().m_strModel.CompareTo(IndexToModel(i)) == 0)
				{
					OnClickedCharacter(i);
					break;
				}
			}
		}
		
		RefreshGrid(selectedType);
		SetSelectFriends(selectedType);
	}

	/// <summary>
	/// Rebuilds every cell with the grid hidden, then resets grid and scroll positions; the group
	/// argument does not change which cells appear.
	/// </summary>
	private void RefreshGrid(eFriendsType friendsType)
	{
		m_grid.gameObject.SetActive(false);

		// Channel labels and radio lists are set up only on the first call.
		if (m_radioBT.Count <= 0)
		{
			// 캐릭터 채널
			for (int i = 0; i < m_channelBT.Count; i++)
			{
				m_channelBT[i].transform.Find("off/Label").GetComponent<UILabel>().text = TypeToName((eFriendsType)(i + 1));
				MBUtil.SetTextMultiLabel(m_channelBT[i].transform.Find("on/Label").gameObject, TypeToName((eFriendsType)(i + 1)));

				m_radioBT.Add(m_channelBT[i].transform.Find("on").gameObject);
				m_radioOffBT.Add(m_channelBT[i].transform.Find("off").gameObject);
			}
		}

		// Existing elements are reused and refilled; any further cells are inserted.
		m_grid.RemoveAll();
		for (int i = 0; i < m_dicCharacterData.Count; ++i)
		{
			if (i < m_grid.Elements.Count)
			{
				m_grid.SetObject(i, 0, -1, 0.0f);

				//강제로 콜백 실행해줌. 다이렉트 텍스쳐 업데이트 그리드는 m_grid.SetObject(i, 0, -1, 0.0f) 로 실행안됨.
				UpdateScrollElement(i, 0, m_grid.Elements[i].gameObject);
			}
			else
			{
				m_grid.InsertObject(i, 0, false, 0.0f);
			}
		}

		m_grid.gameObject.SetActive(true);
		m_grid.resetPosAll();
		m_scrollView.ResetPosition();
	}

	/// <summary>
	/// Springs the panel so the given row is on top; row n sits at y = -135 + 270 * n, so row 3
	/// gives 675. Negative rows are ignored.
	/// </summary>
	private void GoLine(int lineNum)
	{
		if (lineNum < 0)
		{
			return;
		}
		
		Vector3 resultPos = m_scrollView.panel.cachedTransform.localPosition;
		resultPos.y = -135 + (lineNum * 270);
		SpringPanel.Begin(m_scrollView.panel.cachedGameObject, resultPos, 8.0f);
	}

	/// <summary>
	/// Grid fill callback: draws the cell at a grid index from the model table and wires its
	/// clicks.
	/// </summary>
	void UpdateScrollElement(int index, int type, GameObject obj)
	{
		if(obj == null)
			return;

		string strModel = IndexToModel(index);
		MBCharacterData data = m_dicCharacterData[strModel];
		
		// Remembers the selected cell so a later click can turn its highlight off.
		bool isSelect = m_nSelectIndex == index;
		if (isSelect)
		{
			m_objElement = obj;
		}

		bool isGot = MBUserInfo.Instance.IsGotCharacter(data.m_strModel);

		obj.transform.Find("back_on").gameObject.SetActive(isSelect);

		// Children whose names contain bg_ are numbered from 1 in child order; only the one equal
		// to m_nCharBg is shown, with its icon when the model is owned.
		int bgCountUp = 1;
		for (int j = 0; j < obj.transform.childCount; ++j)
		{
			if (obj.transform.GetChild(j).name.Contains("bg_"))
			{
				bool isCurBg = data.m_nCharBg == bgCountUp;
				obj.transform.GetChild(j).gameObject.SetActive(isCurBg);

				if (isCurBg)
				{
					obj.transform.GetChild(j).Find("icon").gameObject.SetActive(isGot);
				}
				
				bgCountUp++;
			}
		}

		//캐릭터 타이틀
		Transform charTxtTile = obj.transform.Find("char_txt_title");
		if(charTxtTile != null)
		{
			charTxtTile.gameObject.SetActive(true);
			charTxtTile.GetComponent<UILabel>().text = data.m_strCharText;
		}

		//프렌즈 썸네일
		UISprite spriteFriends = obj.transform.Find("friends").GetComponent<UISprite>();
		if(spriteFriends != null)
		{
			// The sprite changes only if the atlas has it; models with collection use 0 are tinted
			// black.
			if (spriteFriends.atlas.GetSprite(data.m_strThumbFile) != null)
			{
				spriteFriends.spriteName = data.m_strThumbFile;
				if (data.m_nCollectionUse == 0)
				{
					spriteFriends.color = Color.black;
				}
				else
				{
					spriteFriends.color = Color.white;
				}
			}
			
			// MakePixelPerfect resizes to the sprite's size; the saved scale is put back so the
			// cell keeps its layout scale.
			Vector3 scale = spriteFriends.transform.localScale;
			spriteFriends.MakePixelPerfect();
			spriteFriends.transform.localScale = scale;
		}
		
		//프렌즈 이름
		UILabel labelName = obj.transform.Find("name").GetComponent<UILabel>();
		if(labelName != null)
			labelName.text = data.m_strName;
		
		// Models not owned get the hide overlay and a thumbnail at 120/255 alpha.
		if (!isGot)
		{
			Transform hide = obj.transform.Find("friends_hide"); 
			if(hide != null)
				hide.gameObject.SetActive(true);

			MBWidgetUtil.SetAlpha(obj.transform.Find("friends").gameObject, 120f / 255f);
		}
		else
		{
			Transform hide = obj.transform.Find("friends_hide");
			if (hide != null)
				hide.gameObject.SetActive(false);
			
			MBWidgetUtil.SetAlpha(obj.transform.Find("friends").gameObject, 1f);
		}
				
		// The cell is renamed to its grid index.
		obj.name = index.ToString();
		
		// Cells with collection use 0 get no click; the others get two callbacks, one that selects
		// and loads the model and one that moves the highlight here.
		if (data.m_nCollectionUse == 0)
		{
			MBNGUIUtil.RemoveButtonCallback(obj.GetComponent<UIButton>());
		}
		else
		{
			MBNGUIUtil.AddButtonCallback(obj.GetComponent<UIButton>(), () =>
			{
				OnClickedCharacter(index);
			});

			MBNGUIUtil.AddButtonCallback(obj.GetComponent<UIButton>(), () =>
			{
				OnClickedCharacter(obj);
			});
		}
		
		obj.SetActive(true);
	}

	/// <summary>
	/// Returns the text for a group's channel label, or - for any value not listed.
	/// </summary>
	public string TypeToName(eFriendsType friendsType)
	{
		if (m_dicCharacterData != null)
		{
			switch (friendsType)
			{
				case eFriendsType.MUZI: return MBText.button_character_Muji;
				case eFriendsType.FRODO: return MBText.button_character_Prodo;
				case eFriendsType.NEO: return MBText.button_character_Neo;
				case eFriendsType.TUBE: return MBText.button_character_Tube;
				case eFriendsType.APEACH: return MBText.button_character_Apeach;
				case eFriendsType.JAYG: return MBText.button_character_JayG;
				case eFriendsType.RYAN: return MBText.button_character_Ryan;
			}
		}
		
		return "-";
	}
	
	/// <summary>
	/// The hundreds of the sort value give the group: 305 gives 3.
	/// </summary>
	public eFriendsType GetTypeFromSort(int collectionSort)
	{
		int typeIndex = collectionSort / 100;
		return (eFriendsType)typeIndex;
	}

	/// <summary>
	/// Grid index to model key; an index outside the sort list throws.
	/// </summary>
	public string IndexToModel(int index)
	{
		return m_listModelOrderIndex[index].strModel;
	}
	
	/// <summary>
	/// Ignores a repeat click on the current cell and models with collection use 0; otherwise
	/// records the selection and loads the model, which is shown when loading finishes.
	/// </summary>
	public void OnClickedCharacter(int index)
	{
		if (m_nSelectIndex == index)
		{
			return;
		}
		
		string strModel = IndexToModel(index);
		if (!m_dicCharacterData.ContainsKey(strModel))
			return;
		
		var charData = m_dicCharacterData[strModel];
		if (charData.m_nCollectionUse == 0)
		{
			// 이 캐릭터는 버튼 지원 안함!
			return;
		}

		// Set before loading, so when another cell is clicked mid-load, the completion shows
		// whichever model was selected last.
		m_nSelectIndex = index;
		StartCoroutine(LoadCharacter(index, delegate () {
			OnOffChanracter();
		}));
	}

	/// <summary>
	/// Moves the back_on highlight from the remembered cell to this one.
	/// </summary>
	public void OnClickedCharacter(GameObject obj)
	{
		if (m_objElement != null)
		{
			m_objElement.transform.Find("back_on").gameObject.SetActive(false);
		}

		obj.transform.Find("back_on").gameObject.SetActive(true);
		m_objElement = obj;
	}
	
	/// <summary>
	/// Shows the selected model's cached preview, hides all others, restarts its animation at index
	/// 0 and switches the channel to the model's group.
	/// </summary>
	public void OnOffChanracter()
	{
		string collectionKey = IndexToModel(m_nSelectIndex);
		
		bool isCurView = false;
		var iter = m_dicChessman.GetEnumerator();
		while (iter.MoveNext())
		{
			if (isCurView)
			{
				iter.Current.Value.gameObject.SetActive(false);
				continue;
			}
			
			if (iter.Current.Key.CompareTo(collectionKey) == 0)
			{
				iter.Current.Value.gameObject.SetActive(true);
				
				// A new model resets both indexes to menu, so Update starts from the looping idle.
				m_animCurCharacter = iter.Current.Value.GetComponent<Animator>();
				m_nCurAnimIndex = 0;
				m_nAfterAnimIndex = 0;
				SetAnimationCountImage();
				GoAnimation();
				isCurView = true;
			}
			else
			{
				iter.Current.Value.gameObject.SetActive(false);
			}
		}
		
		if (m_dicCharacterData.ContainsKey(collectionKey))
		{
			SetSelectFriends(GetTypeFromSort(m_dicCharacterData[collectionKey].m_nCollectionSort));
		}
	}
	
	/// <summary>
	/// Ends the animation at m_nAfterAnimIndex (a runend trigger after run01, the menu bool off
	/// after menu), records the chosen index as applied, then fires the chosen trigger or sets the
	/// chosen bool while turning every other bool off.
	/// </summary>
	public void GoAnimation()
	{
		if (m_animCurCharacter == null)
		{
			return;
		}
		
		// 인덱스가 유효한가?
		if (m_listAnimParam.Count > m_nAfterAnimIndex || 0 <= m_nAfterAnimIndex)
		{
			string afterAnimParam = m_listAnimParam[m_nAfterAnimIndex];
			if (afterAnimParam.CompareTo("run01") == 0)
			{
				m_animCurCharacter.SetTrigger("runend");
			}
			else if (afterAnimParam.CompareTo("menu") == 0)
			{
				m_animCurCharacter.SetBool("menu", false);
			}
		}

		m_nAfterAnimIndex = m_nCurAnimIndex;
		
		//Trigger Param          
		//String success01
		//String fail01
		//String run01
		//String runend
		
		//Bool Param
		//menu
		
		string curAnimParam = m_listAnimParam[m_nCurAnimIndex];
		// Only the first matching trigger is fired; once a match is found, any later bool is
		// turned off.
		bool isParamFinded = false;
		for (int i = 0; i < m_animCurCharacter.parameters.Length; i++)
		{
			if(m_animCurCharacter.parameters[i].type == AnimatorControllerParameterType.Trigger)
			{
				if (isParamFinded)
					continue;
				
				if (curAnimParam.CompareTo(m_animCurCharacter.parameters[i].name) == 0)
				{
					// A leftover runend trigger would cut the new run short, so it is cleared
					// first.
					if (curAnimParam.CompareTo("run01") == 0)
					{
						m_animCurCharacter.ResetTrigger("runend");
					}
					m_animCurCharacter.SetTrigger(curAnimParam);
					isParamFinded = true;
				}
			}
			else if(m_animCurCharacter.parameters[i].type == AnimatorControllerParameterType.Bool)
			{
				if (isParamFinded)
				{
					m_animCurCharacter.SetBool(m_animCurCharacter.parameters[i].name, false);
				}
				else
				{
					if (curAnimParam.CompareTo(m_animCurCharacter.parameters[i].name) == 0)
					{
						m_animCurCharacter.SetBool(curAnimParam, true);
						isParamFinded = true;
					}
					else
					{
						m_animCurCharacter.SetBool(m_animCurCharacter.parameters[i].name, false);
					}
				}
			}
		}
	}

	/// <summary>
	/// Loads a model's preview once. A cached model completes at once; a model not in the table or
	/// with collection use 0 stops without calling complet.
	/// </summary>
	private IEnumerator LoadCharacter(int index, System.Action complet = null)
	{
		string strModel = IndexToModel(index);
		if (!m_dicCharacterData.ContainsKey(strModel))
			yield break;
	
		if (m_dicChessman.ContainsKey(strModel))
		{
			if (complet != null)
				complet();
			
			yield break;
		}
	
		MBCharacterData data = m_dicCharacterData[strModel];
		if (data.m_nCollectionUse == 0)
		{
			// 이 캐릭터는 버튼 지원 안함!
			yield break;
		}
			
		// Each loaded model is hidden with its component disabled, placed at y -30, scaled by 800
		// times m_fCharScale when that is positive (1.5 gives 1200) and moved to layer 14 with its
		// children.
		yield return StartCoroutine(MBUtil.LoadChessmanObject(data, m_rootCharacter.gameObject, delegate (MBChessMan chessMan) {
			if (chessMan != null)
			{
				chessMan.enabled = false;
				chessMan.gameObject.SetActive(false);
				chessMan.transform.localPosition = new Vector3(0, -30, 0);
				chessMan.transform.localRotation = Quaternion.Euler(0, 0, 0);
				float modelScale = 800f;
				if(data.m_fCharScale > 0)
				{ 
					modelScale = 800f * data.m_fCharScale;
				}
				chessMan.transform.localScale = Vector3.one * modelScale;
				MBUtil.SetLayerIncludeChild(chessMan.gameObject, 14);
				
				// Keyed by the loaded model's own key; complet runs even when loading returns
				// nothing.
				if (!m_dicChessman.ContainsKey(chessMan.CharacterData.m_strModel))
				{
					m_dicChessman.Add(chessMan.CharacterData.m_strModel, chessMan);
				}
			}
			
			if (complet != null)
				complet();
		}, true));
	}

	/// <summary>
	/// Tints the indicator at m_nCurAnimIndex and sets the rest to white.
	/// </summary>
	private void SetAnimationCountImage()
	{
		for (int i = 0; i < m_listAnimIndexImage.Count; i++)
		{
			if (m_nCurAnimIndex == i)
			{
				m_listAnimIndexImage[i].color = new Color(1f, 0.8862745f, 0.1254902f);
			}
			else
			{
				m_listAnimIndexImage[i].color = Color.white;
			}
		}
	}
	
	/// <summary>
	/// Steps the chosen animation back, wrapping from 0 to the last; only the index and indicator
	/// change, and Update applies it on its next check.
	/// </summary>
	public void OnClickedLeft()
	{
		int index = m_nCurAnimIndex - 1;
		
		if (m_listAnimParam.Count <= index)
		{
			index = 0;
		}
		
		if (index < 0)
		{
			index = m_listAnimParam.Count-1;
		}

		m_nCurAnimIndex = index;
		SetAnimationCountImage();
	}

	/// <summary>
	/// Steps forward, wrapping from the last index to 0.
	/// </summary>
	public void OnClickedRight()
	{
		int index = m_nCurAnimIndex + 1;

		if (m_listAnimParam.Count <= index)
		{
			index = 0;
		}
		
		if (index < 0)
		{
			index = m_listAnimParam.Count-1;
		}
		
		m_nCurAnimIndex = index;
		
		SetAnimationCountImage();
	}

	/// <summary>
	/// Channel buttons only scroll to their group; the selected model stays.
	/// </summary>
	public void OnClickedChannel1()
	{
		SetSelectFriends(eFriendsType.MUZI);
	}

	public void OnClickedChannel2()
	{
		SetSelectFriends(eFriendsType.FRODO);
	}

	public void OnClickedChannel3()
	{
		SetSelectFriends(eFriendsType.NEO);
	}

	public void OnClickedChannel4()
	{
		SetSelectFriends(eFriendsType.TUBE);
	}

	public void OnClickedChannel5()
	{
		SetSelectFriends(eFriendsType.APEACH);
	}

	public void OnClickedChannel6()
	{
		SetSelectFriends(eFriendsType.JAYG);
	}

	public void OnClickedChannel7()
	{
		SetSelectFriends(eFriendsType.RYAN);
	}
}
