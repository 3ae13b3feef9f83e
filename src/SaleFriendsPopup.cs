/*
 * Lists the player's sellable characters in a grid, lets the user pick some or all, and sells them
 * through an HTTP request. Start loads the list from MBUserInfo, sorts it by the selected tab and
 * binds UpdateScrollElement as the grid's element callback. m_listCharacter holds the shown cards
 * and m_listSaleCharacter holds references to the same objects, so the selection survives
 * re-sorting. Every change to the selection runs UpdateSelectCntAndPrice. OnClickedSale asks for
 * confirmation, and a successful sale reloads the list and resets the selection.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class SaleFriendsPopup : MBPopupLayer
{
	static public string StateName = MBResConst.UI_POPUP_PATH + "Popup_sale_friend";

	[Header("[SaleFriendsPopup]")]
	public MBGridOptimized m_grid;
	public UIScrollView m_scrollView;
	public MBUiTab m_tab;
	public GameObject m_priceLabel;
	[SerializeField]UILabel m_selectFriendCnt;
	[SerializeField]GameObject m_checkSelectAll;

	/// <summary>
	/// Displayed cards, in the order set by the current sorting tab.
	/// </summary>
	List<MBInfoCharacterData> m_listCharacter = new List<MBInfoCharacterData>();
	/// <summary>
	/// Cards picked for sale, stored as references into m_listCharacter.
	/// </summary>
	List<MBInfoCharacterData> m_listSaleCharacter = new List<MBInfoCharacterData>();

	double m_totalPrice = 0d;
	string m_saleSuccessText = string.Empty;

	/// <summary>
	/// Static sale price per grade, shared by every popup and filled on the first Start. Every
	/// selected card's grade must be a key, or the price lookup throws.
	/// </summary>
	public static Dictionary<MB_CARD_GRADE, int> GradeDefaultDic = new Dictionary<MB_CARD_GRADE, int>();
	public static int ExpDefaultValue = 50;

	/// <summary>
	/// Loads and sorts the list before base.Start, then seeds the grade prices once per process.
	/// </summary>
	protected override void Start()
	{
		UpdateCharacterList();

		m_tab.Set(1);
		OnClickedSortingTab(m_tab);

		MBUtil.SetTextMultiLabel(m_priceLabel, MBUtil.GetCommaNumber(0));

		m_grid.OnElementUpdate = UpdateScrollElement;

		base.Start();

		if (GradeDefaultDic.Count == 0)
		{
			GradeDefaultDic.Clear();
			GradeDefaultDic.Add(MB_CARD_GRADE.LV_1, 100);
			GradeDefaultDic.Add(MB_CARD_GRADE.LV_2, 200);
			GradeDefaultDic.Add(MB_CARD_GRADE.LV_3, 300);
			GradeDefaultDic.Add(MB_CARD_GRADE.LV_4, 500);
			GradeDefaultDic.Add(MB_CARD_GRADE.LV_5, 5000);
			GradeDefaultDic.Add(MB_CARD_GRADE.LV_6, 10000);
		}
	}

	/// <summary>
	/// When closing over the character management scene, refreshes its list and scroll and clears
	/// its selection before the base close.
	/// </summary>
	public override void CloseStart()
	{
		MBSceneUIState state = MBSceneManager.Instance().GetCurrentSceneState();

		if (state is Scene100CharacterManageNew)
		{
			Scene100CharacterManageNew userFriendManageScene = state as Scene100CharacterManageNew;
			userFriendManageScene.RefreshUserCharacterElement();
			userFriendManageScene.ResetScrollPosition();
			userFriendManageScene.OnclickedNone();
		}

		base.CloseStart();
	}

	void UpdateCharacterList()
	{
		m_listSaleCharacter.Clear();
		m_listCharacter.Clear();

		m_listCharacter = GetSaleFriendsList();

		UpdateGrid();
	}

	/// <summary>
	/// Returns a new list in the same order as MBUserInfo.listCharacter. The current card is
	/// matched by inventory id.
	/// </summary>
	static public List<MBInfoCharacterData> GetSaleFriendsList()
	{
		List<MBInfoCharacterData> list = new List<MBInfoCharacterData>();
		for (int i=0; i<MBUserInfo.Instance.listCharacter.Count; i++)
		{
			//재료에 사용되고 잇는거는 보여주지 않음.
			if (MBUserInfo.Instance.listCharacter[i].m_isLockMaterial == (int)eFRIENDS_LOCK.LOCK)
			{
				continue;
			}

			//대표카드는 보여주지 않음.
			if (MBUserInfo.Instance.listCharacter[i].m_i64InvenId == MBUserInfo.Instance.usingCharacter.m_i64InvenId)
			{
				continue;
			}

			list.Add(MBUserInfo.Instance.listCharacter[i]);

		}

		return list;
	}

	/// <summary>
	/// Rebuilds every slot, reusing existing elements where possible. Type 0 slots show characters
	/// and type 1 slots are empty fillers.
	/// </summary>
	void UpdateGrid()
	{
		m_grid.RemoveAll();

		int count = m_listCharacter.Count;
		for (int i=0; i<count; i++)
		{
			if (i < m_grid.Elements.Count)
			{
				m_grid.SetObject(i, 0);
			}
			else
			{
				((MBGrid)m_grid).InsertObject(i, 0);
			}
		}


		// Pads the last row to five slots. For example, 12 cards give 12 % 5 = 2, so leftEmpty = 3
		// and slots 12 to 14 become fillers. For 10 cards leftEmpty is 5 and no filler is added.
		int leftEmpty = 5 - (m_listCharacter.Count % 5);
		if(leftEmpty != 5)
		{
			for(int i = m_listCharacter.Count; i < m_listCharacter.Count + leftEmpty; i++)
			{
				if (i < m_grid.Elements.Count)
				{
					m_grid.SetObject(i, 1);
				}
				else
				{
					((MBGrid)m_grid).InsertObject(i, 1);
				}
			}
		}

		m_grid.resetPosAll();
		m_scrollView.ResetPosition();
	}

	void UpdateScrollElement(int index, int type, GameObject obj)
	{
		// Filler slots have an index past the list and get no binding.
		if (obj == null || index >= m_listCharacter.Count)
			return;

		CharacterIcon frame = obj.GetComponent<CharacterIcon>();

		frame.SetPosCheck(new Vector3(86f, 80f, 0f));

		var button = obj.GetComponent<UIButton>();
		if(button != null)
		{
			// The callback reads m_listCharacter[index] when clicked, so it acts on whichever card
			// sits at that position then.
			MBNGUIUtil.SetButtonCallback(button, () =>
			{
				if(m_listSaleCharacter.Contains(m_listCharacter[index]))
				{
					frame.SetState(CARDFRAME_STATE.SUB);
					m_listSaleCharacter.Remove(m_listCharacter[index]);
					// Removing any card means the set is no longer all selected. Adding one shows
					// the check only when every card is picked.
					m_checkSelectAll.SetActive(false);
				}
				else
				{
					frame.SetState(CARDFRAME_STATE.SUB_SELECT);
					m_listSaleCharacter.Add(m_listCharacter[index]);
					
					m_checkSelectAll.SetActive(m_listCharacter.Count == m_listSaleCharacter.Count);
				}

				UpdateSelectCntAndPrice();

			});
		}

		MBInfoCharacterData character = null;
		character = m_listCharacter[index];

		frame.SetCharacterInScroll(character, 0.9f, true);
		frame.SetBoxColliderSize(new Vector3(235, 260));

		frame.Off_S_Effect();
		frame.SetNewTag (false);

		if(m_listSaleCharacter.Contains(m_listCharacter[index]))
		{
			frame.SetState(CARDFRAME_STATE.SUB_SELECT);
		}
		else
		{
			frame.SetState(CARDFRAME_STATE.SUB);
		}
	}

	/// <summary>
	/// Price is grade price plus experience times ExpDefaultValue for each selected card. For
	/// example, an LV_3 card with 4 exp gives 300 + 4 * 50 = 500.
	/// </summary>
	void UpdateSelectCntAndPrice()
	{
		m_selectFriendCnt.text = string.Format(MBText.character_sell_select_count, m_listSaleCharacter.Count);

		m_totalPrice = 0;

		for(int i = 0 ; i < m_listSaleCharacter.Count ; ++i)
		{
			m_totalPrice += GradeDefaultDic[m_listSaleCharacter[i].GetCharacterData().m_eGrade];
			m_totalPrice += m_listSaleCharacter[i].m_nExp * ExpDefaultValue;
		}

		MBUtil.SetTextMultiLabel(m_priceLabel, MBUtil.GetCommaNumber(m_totalPrice));
	}

	/// <summary>
	/// Sorts in place and redraws. Index 1 is the default set in Start. An unknown index keeps the
	/// current order but still refreshes.
	/// </summary>
	public void OnClickedSortingTab(MBUiTab tab)
	{
		switch (tab.SelectIndex)
		{
		case 1 : 
			m_listCharacter.Sort(MBSort.SortByGradeAscending);
			break;
		case 0 :
			m_listCharacter.Sort(MBSort.SortByGradeDescending); //전체
			break;
		case 2 :
			m_listCharacter.Sort(MBSort.SortByGetTimeAscending);
			break;
		case 3 :
			m_listCharacter.Sort(MBSort.SortByGetTimeDescending);
			break;
		}

		m_grid.RefreshScrollElement();	
	}

	/// <summary>
	/// The title names only the first selected card, and the multi version adds how many others
	/// there are. The success text is built now, because the total is reset after a successful
	/// sale.
	/// </summary>
	public void OnClickedSale()
	{
		if(m_listSaleCharacter.Count <= 0)
			return;

		string ttllString = string.Empty;

		if(m_listSaleCharacter.Count == 1)
		{
			ttllString = string.Format(MBText.character_sell_text_alone, m_listSaleCharacter[0].GetCharacterData().gradeString, m_listSaleCharacter[0].GetCharacterData().m_strName);
		}
		else
		{
			ttllString = string.Format(MBText.character_sell_text_multi, m_listSaleCharacter[0].GetCharacterData().gradeString, m_listSaleCharacter[0].GetCharacterData().m_strName, m_listSaleCharacter.Count - 1);
		}

		string cont = string.Format(MBText.char_dice_sell_gold, MBUtil.GetCommaNumber(m_totalPrice));

		string warning = MBText.character_sell_text_warning;

		if(m_listSaleCharacter.Count > 1)
		{
			m_saleSuccessText = string.Format(MBText.character_sell_text_result_success_with, m_listSaleCharacter[0].GetCharacterData().gradeString, m_listSaleCharacter[0].GetCharacterData().m_strName, m_listSaleCharacter.Count - 1, MBUtil.GetCommaNumber(m_totalPrice));
		}
		else
		{
			m_saleSuccessText = string.Format(MBText.character_sell_text_result_success, m_listSaleCharacter[0].GetCharacterData().gradeString, m_listSaleCharacter[0].GetCharacterData().m_strName, MBUtil.GetCommaNumber(m_totalPrice));
		}

		var popup = MBUIStateManager.Instance.PushPopupBasic2BtnSell(ttllString, cont, warning);
		popup.m_onBtn0 = () =>
		{
			// Sends the selection list as it stands when the user confirms.
			RequestSaleFriends(m_listSaleCharacter);
		};
	}

	void RequestSaleFriends(List<MBInfoCharacterData> listFriend)
	{
		NetResponse response = new NetResponse((ret) =>
		{
			if(ret.isSuccess())
			{
				//성공했습니다.
				MBUIStateManager.Instance.PushPopupBasic1BtnOk(string.Empty, m_saleSuccessText);
				// UpdateCharacterList clears the selection first, so the count and price that
				// follow drop to zero.
				UpdateCharacterList();
				OnClickedSortingTab(m_tab);
				UpdateSelectCntAndPrice();
				m_checkSelectAll.SetActive(false);
				
			}
			else
			{
				// Each listed code shows its own failure message. Any other code shows no popup.
				int error = (int)ret.errorCode();

				if(error == 1023)
				{
					MBUIStateManager.Instance.PushPopupBasic1BtnOk(string.Empty, MBText.character_sell_text_result_fail_nothave);
				}
				else if(error == 1037)
				{
					MBUIStateManager.Instance.PushPopupBasic1BtnOk(string.Empty, MBText.character_sell_text_result_fail);
				}
				else if(error == 1052)
				{
					MBUIStateManager.Instance.PushPopupBasic1BtnOk(string.Empty, MBText.character_sell_text_result_fail_use);
				}
				else if(error == 1053)
				{
					MBUIStateManager.Instance.PushPopupBasic1BtnOk(string.Empty, MBText.character_sell_text_result_fail_lock);
				}
				else if(error == 1054)
				{
					MBUIStateManager.Instance.PushPopupBasic1BtnOk(string.Empty, MBText.character_sell_text_result_fail_takegold);
				}
			}
			
		});
		
		StartCoroutine(MBNetworkHTTP.Instance().RequestFuncCharacterSell(listFriend, response));
	}

	/// <summary>
	/// Toggles the check mark and makes the selection match it. The grid is rebuilt so that every
	/// frame redraws its selected state.
	/// </summary>
	public void OnClickSelectAll()
	{
		m_checkSelectAll.SetActive(!m_checkSelectAll.activeInHierarchy);
		if(m_checkSelectAll.activeInHierarchy)
		{
			m_listSaleCharacter.Clear();
			m_listSaleCharacter.AddRange(m_listCharacter);
		}
		else
		{
			m_listSaleCharacter.Clear();
		}

		UpdateGrid();
		UpdateSelectCntAndPrice();
	}
}
