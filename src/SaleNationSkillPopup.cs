/*
 * Shows a sellable list of the user's nation skills, lets the player tick skills to sell, totals
 * their sell price and sends the chosen item indexes to the server. Skills come from MBUserInfo
 * and only those with a deck nation code of 0 are listed; m_listNationSkill is what the grid shows
 * and m_listSellNationSkill is the ticked subset. The optimized grid calls UpdateScrollElement to
 * bind each row to the skill at its index. Start loads the list, sorts it by grade and then hooks
 * that callback. After a successful sale the list is rebuilt, re-sorted, the selection is reset
 * and the skill-manage scene's inventory view is refreshed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 국가스킬 판매 팝업
/// </summary>
public class SaleNationSkillPopup : MBPopupLayer
{
	/// <summary>
	/// Resource path of the popup prefab, built from the UI popup folder constant.
	/// </summary>
	public static string StateName =  MBResConst.UI_POPUP_PATH+"Popup_sale_skill";


	[Header("[FMNationSkillSellPopup]")]
	public MBGridOptimized m_grid;
	public UIScrollView m_scrollView;

	public MBUiTab m_tab;					// 정렬 옵션
	public GameObject m_priceLabel;
	public List<UISprite> m_listArrow;		// 정렬 옵션

	public UIToggledObjects m_toggleGrade;

	[SerializeField] UILabel		m_selectFriendCnt;
	[SerializeField] GameObject		m_checkSelectAll;

	/// <summary>
	/// One flag per sort tab: acquisition, level, grade. A true flag means the next click sorts
	/// ascending and turns the arrow 180 degrees; a false flag means the next click sorts
	/// descending.
	/// </summary>
	bool[] m_arrToggle = { true, true, true };		// 정렬 옵션
	/// <summary>
	/// The rows the grid shows. Sorting this list reorders the rows, because rows read it by index.
	/// </summary>
	List<FMNationSkillServerData> m_listNationSkill = new List<FMNationSkillServerData>();

	double m_totalPrice = 0;
	/// <summary>
	/// The ticked skills. Membership is checked with List.Contains, so it follows the element
	/// type's equality.
	/// </summary>
	List<FMNationSkillServerData>	m_listSellNationSkill = new List<FMNationSkillServerData>();
	/// <summary>
	/// Built before the confirm popup opens so that the network callback can show it after a
	/// successful sale.
	/// </summary>
	string							m_saleSuccessText = string.Empty;


	protected override void Start()
	{
		// 국가스킬 리스트 등록
		UpdateNationSkillList();

		// 정렬 : 별순
		m_tab.Set(2, false);
		// SortingCurrentTab picks the direction from m_toggleGrade, not from the tab that was just
		// set.
		SortingCurrentTab();

		MBUtil.SetTextMultiLabel(m_priceLabel, MBUtil.GetCommaNumber(0));

		// From here on, each grid element update is bound to a skill through UpdateScrollElement.
		m_grid.OnElementUpdate = this.UpdateScrollElement;

		base.Start();
	}

	public override void CloseStart()
	{
		MBSceneUIState sceneState = MBSceneManager.Instance().GetCurrentSceneState();		

		if(sceneState is Scene300SkillManage)
		{
			Scene300SkillManage skillScene = sceneState as Scene300SkillManage;
		}

		base.CloseStart();
	}

	void UpdateNationSkillList()
	{
		m_listSellNationSkill.Clear();
		m_listNationSkill.Clear();
		// The cleared list is replaced by a new one, so the Clear only empties the old list.
		m_listNationSkill = GetSellNationSkillList();
		UpdateGrid();
	}

	/// <summary>
	/// 판매할 국가스킬 리스트 반환
	/// </summary>
	/// <returns>The sell nation skill list.</returns>
	public static List<FMNationSkillServerData> GetSellNationSkillList()
	{
		List<FMNationSkillServerData> listNationSkill = new List<FMNationSkillServerData>();

		// 국가스킬 리스트
		for (int i = 0; i < MBUserInfo.Instance.m_listNationSkillSeverData.Count; i++)
		{
			// Skills with any nonzero deck nation code are left out. Only entries with code 0 are
			// offered for sale.
			if (MBUserInfo.Instance.m_listNationSkillSeverData[i].deck_nation_code != 0)
				continue;

			listNationSkill.Add(MBUserInfo.Instance.m_listNationSkillSeverData[i]);
		}

		return listNationSkill;
	}

	void UpdateGrid()
	{
		m_grid.RemoveAll();

		for (int i = 0; i < m_listNationSkill.Count; i++)
		{
			// Indexes inside the grid's current element count are reset with SetObject, and later
			// indexes are inserted. For example, with 5 skills and 3 elements, indexes 0 to 2 are
			// set and 3 to 4 are inserted.
			if (i < m_grid.Elements.Count)
			{
				m_grid.SetObject(i, 0, -1);
			}
			else
			{
				m_grid.InsertObject(i);
			}
		}

		m_grid.resetPosAll();
		m_scrollView.ResetPosition();
	}
	
	void UpdateScrollElement(int index, int type, GameObject obj)
	{
		// Skips elements whose index is past the current list, for example after the list has
		// shrunk.
		if (obj == null || index >= m_listNationSkill.Count)
			return;

		FMShopSkillListItem frame = obj.GetComponent<FMShopSkillListItem>();
		frame.SetWidgetDepth(100);

		UIButton btnSkill = obj.GetComponent<UIButton>();
		if (btnSkill != null)
		{
			// The click handler is set again on every bind and captures index. A click therefore
			// toggles whichever skill sits at that index in the list when clicked, which the grid
			// refresh after a sort keeps in step.
			MBNGUIUtil.SetButtonCallback(
				btnSkill,
				delegate () {
					if (m_listSellNationSkill.Contains(m_listNationSkill[index]))
					{
						frame.SetChecked(false);
						m_listSellNationSkill.Remove(m_listNationSkill[index]);
						m_checkSelectAll.SetActive(false);
					}
					else
					{
						frame.SetChecked(true);
						m_listSellNationSkill.Add(m_listNationSkill[index]);
						// The select-all mark turns on only when every listed skill is ticked, for
						// example 4 of 4.
						m_checkSelectAll.SetActive(m_listNationSkill.Count == m_listSellNationSkill.Count);
					}

					UpdateSelectCntAndPrice();
					return;
				}
			);
		}

		FMNationSkillServerData nationSkill = null;
		nationSkill = m_listNationSkill[index];
		frame.SetData(FMShopSkillListItem.eViewType.ViewType_Normal, nationSkill, null, false, 1f, false, 0f);

		frame.SetNewTag(false);

		// Elements are reused, so the check mark is restored from the selection rather than kept
		// from an earlier row.
		if (m_listSellNationSkill.Contains(m_listNationSkill[index]))
		{
			frame.SetChecked(true);
		}
		else
		{
			frame.SetChecked(false);
		}
	}

	/// <summary>
	/// 선택된 국가스킬 갯수/가격 계산
	/// </summary>
	void UpdateSelectCntAndPrice()
	{
		m_selectFriendCnt.text = string.Format(MBText.skill_sell_select_count, m_listSellNationSkill.Count);
		// The total is rebuilt from zero on each call. For example, two skills whose grades sell
		// for 100 and 300 give 400.
		m_totalPrice = 0;

		for (int i = 0; i < m_listSellNationSkill.Count; i++)
		{
			m_totalPrice += MBDesignData.GetNationSkillSellPrice(m_listSellNationSkill[i].grade);
		}

		MBUtil.SetTextMultiLabel(m_priceLabel, MBUtil.GetCommaNumber(m_totalPrice));
	}
	#region Button Callback End

	public void OnClickedSortingGrade(UIToggledObjects sender)
	{
		if(!sender.IsToggle())
		{
			// Toggle off sorts by grade ascending, toggle on sorts descending.
			m_listNationSkill.Sort(MBSort.SortByGradeAscending);
		}
		else
		{
			m_listNationSkill.Sort(MBSort.SortByGradeDescending);
		}

		m_grid.RefreshScrollElement();
	}

	//정렬옵션선택
	public void OnClickedSortingTab(MBUiTab tab)
	{
		switch(tab.SelectIndex)
		{
		// 획득순
		case 0:
			// Acquisition order has one comparer: descending is the ascending sort followed by
			// Reverse.
			if (m_arrToggle[0])
			{
				m_arrToggle[0] = false;
				m_listArrow[0].transform.localRotation = Quaternion.Euler(0f, 0f, 180f);

				m_listNationSkill.Sort(MBSort.SortByGetTimeAscending);
			}
			else
			{
				m_arrToggle[0] = true;
				m_listArrow[0].transform.localRotation = Quaternion.Euler(0f, 0f, 0f);

				m_listNationSkill.Sort(MBSort.SortByGetTimeAscending);
				m_listNationSkill.Reverse();
			}
			break;

		// 레벨순
		case 1:
			if (m_arrToggle[1])
			{
				m_arrToggle[1] = false;
				m_listArrow[1].transform.localRotation = Quaternion.Euler(0f, 0f, 180f);

				m_listNationSkill.Sort(MBSort.SortByLevelAscending);
			}
			else
			{
				m_arrToggle[1] = true;
				m_listArrow[1].transform.localRotation = Quaternion.Euler(0f, 0f, 0f);

				m_listNationSkill.Sort(MBSort.SortByLevelDescending);
			}
			break;

		// 별순
		case 2:
			// Same flag and arrow convention as SortingCurrentTab uses for the grade tab.
			if (m_arrToggle[2])
			{
				m_arrToggle[2] = false;
				m_listArrow[2].transform.localRotation = Quaternion.Euler(0f, 0f, 180f);

				m_listNationSkill.Sort(MBSort.SortByGradeAscending);
			}
			else
			{
				m_arrToggle[2] = true;
				m_listArrow[2].transform.localRotation = Quaternion.Euler(0f, 0f, 0f);

				m_listNationSkill.Sort(MBSort.SortByGradeDescending);
			}
			break;
		}

		// Rebinds the visible rows to the newly ordered list without rebuilding the grid.
		m_grid.RefreshScrollElement();
	}

	
	public void SortingCurrentTab()
	{
		//최상단 별순 선택
		if (m_toggleGrade != null)
		{
			bool bButtonSet = m_toggleGrade.IsToggle();
			if (!bButtonSet)
			{
				m_arrToggle[2] = false;
				m_listArrow[2].transform.localRotation = Quaternion.Euler(0f, 0f, 180f);

				m_listNationSkill.Sort(MBSort.SortByGradeAscending);
			}
			else
			{
				m_arrToggle[2] = true;
				m_listArrow[2].transform.localRotation = Quaternion.Euler(0f, 0f, 0f);

				m_listNationSkill.Sort(MBSort.SortByGradeDescending);
			}
		}

		m_grid.RefreshScrollElement();

	}
	
	public void OnClickedSale()
	{
		// With nothing ticked, no confirm popup opens.
		if (m_listSellNationSkill.Count <= 0)
			return;
		string takeText = string.Empty;
		
		// The messages name only the first ticked skill. The multi-skill text also gets the count
		// of the other skills, so 3 ticked skills pass 2.
		FMNationSkillDesignData nationSkill = MBDesignData.GetNationSkillData(m_listSellNationSkill[0].id);
		if (m_listSellNationSkill.Count == 1)
		{
			takeText = string.Format(MBText.skill_sell_text_alone, MBUtil.GetSkillGradeName(m_listSellNationSkill[0].grade), nationSkill.name);
		}
		else
		{
			takeText = string.Format(MBText.skill_sell_text_multi, MBUtil.GetSkillGradeName(m_listSellNationSkill[0].grade), nationSkill.name, m_listSellNationSkill.Count - 1);
		}

		string price = string.Format(MBText.skill_sell_gold, MBUtil.GetCommaNumber(m_totalPrice));

		string content = MBText.skill_sell_text_warning;

		// The result text uses the same first-skill-plus-others form and the total computed by
		// UpdateSelectCntAndPrice.
		if (m_listSellNationSkill.Count > 1)
		{
			m_saleSuccessText = string.Format(MBText.skill_sell_text_result_success_with, MBUtil.GetSkillGradeName(m_listSellNationSkill[0].grade), nationSkill.name, m_listSellNationSkill.Count - 1, MBUtil.GetCommaNumber(m_totalPrice));
		}
		else
		{
			m_saleSuccessText = string.Format(MBText.skill_sell_text_result_success, MBUtil.GetSkillGradeName(m_listSellNationSkill[0].grade), nationSkill.name, MBUtil.GetCommaNumber(m_totalPrice));
		}

		MBBasicBtn2PopupSell popup = MBUIStateManager.Instance.PushPopupBasic2BtnSell(takeText, price, content);
		// The request is sent only when the first button of the confirm popup is pressed, and it
		// reads the selection as it is at that moment.
		popup.m_onBtn0 = delegate ()
		{
			RequestSellNationSkill(m_listSellNationSkill);
		};
	}
	
	// 서버 요청
	void RequestSellNationSkill(List<FMNationSkillServerData> listNationSkill)
	{
				NetResponse netCallback = new NetResponse((NetResponse ret) =>
					{
						if (ret.isSuccess() == true)
						{
							MBUIStateManager.Instance.PushPopupBasic1BtnOk(string.Empty, m_saleSuccessText, 2, 34);
							
							// Rebuilding the list also clears the selection, so the count and
							// price shown afterwards go back to zero.
							UpdateNationSkillList();
							SortingCurrentTab();
							UpdateSelectCntAndPrice();
							m_checkSelectAll.SetActive(false);

							// 판매후 슬롯정보 갱신
							MBSceneUIState sceneState = MBSceneManager.Instance().GetCurrentSceneState();
							// Refreshes the inventory view that matches the skill scene's current
							// tab: merge, level-up, or all for any other tab.
							if(sceneState is Scene300SkillManage)
							{
								Scene300SkillManage skillScene = sceneState as Scene300SkillManage;
								if (skillScene != null)
								{
									if (skillScene.m_eTab == Scene300SkillManage.eTab.eMerge)
									{
										skillScene.RefreshInventoryElement(Scene300SkillManage.eInvenState.eMergeView, true);
									}
									else if (skillScene.m_eTab == Scene300SkillManage.eTab.eLevelUp)
									{
										skillScene.RefreshInventoryElement(Scene300SkillManage.eInvenState.eLevelUpView, true);
									}
									else
									{
										skillScene.RefreshInventoryElement(Scene300SkillManage.eInvenState.eAllView, true);
									}
								}
							}
						}
						else
						{
							// Only these four error codes show a message. Any other failure closes
							// nothing and shows nothing.
							eMTOS_ERRORCODE errorCode = ret.errorCode();

							if (errorCode == eMTOS_ERRORCODE.MTOS_ERRORCODE_NATION_ITEM_SELL_INVALIDE_ITEM_IDX)
							{
								MBUIStateManager.Instance.PushPopupBasic1BtnOk(string.Empty, MBText.skill_sell_text_result_fail_nothave, 2, 34);
							}
							else if (errorCode == eMTOS_ERRORCODE.MTOS_ERRORCODE_MISSING_INFO)
							{
								MBUIStateManager.Instance.PushPopupBasic1BtnOk(string.Empty, MBText.skill_sell_text_result_fail, 2, 34);
							}
							else if (errorCode == eMTOS_ERRORCODE.MTOS_ERRORCODE_ATTACH_NATION_ITEM_NOT_OWNED_BY_USER)
							{
								MBUIStateManager.Instance.PushPopupBasic1BtnOk(string.Empty, MBText.skill_sell_text_result_fail_use, 2, 34);
							}
							else if (errorCode == eMTOS_ERRORCODE.MTOS_ERRORCODE_GIVE_GOLD_FAILED)
							{
								MBUIStateManager.Instance.PushPopupBasic1BtnOk(string.Empty, MBText.skill_sell_text_result_fail_takegold, 2, 34);
							}
						}
					});



		// Duplicate item indexes are dropped, so each owned item is requested once.
		List<int> listIdx = new List<int>();

		for (int i = 0; i < listNationSkill.Count; i++)
		{
			if (listIdx.Contains(listNationSkill[i].my_nation_item_idx) == false)
				listIdx.Add(listNationSkill[i].my_nation_item_idx);
		}


		// The HTTP request runs as a coroutine on this component and calls back through
		// netCallback.
		StartCoroutine(MBNetworkHTTP.Instance().RequestFuncNationItemSell(
			listIdx,
			netCallback));

	}

	#endregion
	#region Button Callback

	// 모두 선택
	public void OnClickSelectAll()
	{
		// Flips the select-all mark and then selects either every listed skill or none. UpdateGrid
		// then rebinds every row so that the check marks match.
		m_checkSelectAll.SetActive(!m_checkSelectAll.activeInHierarchy);
		if (m_checkSelectAll.activeInHierarchy)
		{
			m_listSellNationSkill.Clear();
			m_listSellNationSkill.AddRange(m_listNationSkill);
		}
		else
		{
			m_listSellNationSkill.Clear();
		}

		UpdateGrid();
		UpdateSelectCntAndPrice();
	}
	
	
	#endregion  Button Callback End
}
