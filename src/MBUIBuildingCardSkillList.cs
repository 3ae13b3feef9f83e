/*
 * Handles the building-card skill reroll screen. The player picks a main card from a SkillUp
 * inventory, and the panel then shows that card's skill slots, a description of the highlighted
 * skill and the gold and diamond prices. A purchase passes through a buy check, a building-deck
 * sync and a server request, in that order. The chosen reset type, currency and price are held in
 * fields because the callbacks along this chain take no arguments. On success a slot-machine
 * animation shows the result with touch disabled, and the panel is then rebuilt from the same
 * card.
 */
using System.Collections.Generic;
using UnityEngine;

public class MBUIBuildingCardSkillList : MonoBehaviour {
	public delegate void OnBuySkill(MBInfoCard card);

	public static event OnBuySkill onSkillUpList;

	public MBUIBuildingCardInventory inventory;
	public MBCardFrame m_objCardSkill;
	public GameObject m_objCardSkillEffect;
	public GameObject m_objCardSkillSelector;
	public UILabel m_labelCardSkillDesc;
	public GameObject m_objCardSkillDescBG;
	public List<MBUIBinder> m_listIconSkill;
	public MBImgRandomPicker m_objSkillPicker;
	public MBBuyButton buyNormalButton;
	public MBBuyButton buyPremiumButton;
	public MBUIBinder binderDayEventSkillChance;
	/// <summary>
	/// When true (the default), the inventory is hidden after setup and OnClickedSkillCard does not
	/// clear the selection.
	/// </summary>
	[HideInInspector]public bool isLockMainSlot = true;

	public MBInfoCard m_cardMainSelection;
	/// <summary>
	/// These three fields hold the pending purchase from the click until RequestCardSkillReset
	/// reads them.
	/// </summary>
	private MB_CARD_SKILL_RESET_TYPE eResetType;
	private MB_SHOP_TYPE_PRICE ePriceType;
	private int price;

	/// <summary>
	/// The inventory is reset, scrolled to the top and briefly activated so it builds its elements,
	/// then left visible only if the main slot is unlocked. Each enable starts with no card
	/// selected.
	/// </summary>
	void OnEnable() {
		if(inventory != null) {
			inventory.inventoryType = MBUIBuildingCardInventory.InventoryType.SkillUp;
			inventory.ResetInventory();
			inventory.inventoryGrid.SetScroll(0);
			inventory.gameObject.SetActive(true);
			inventory.ResetInventory();
			inventory.gameObject.SetActive(!isLockMainSlot);
		}
		SelectMainSelection(null);
	}

	/// <summary>
	/// Clicking the card that is already selected deselects it, and any other card becomes the main
	/// selection.
	/// </summary>
	public void OnClickedCardStorage(GameObject obj) {
		MBCardFrame frame = obj.GetComponent<MBCardFrame>();
		if(frame == null) {
			return;
		}
		MBUserInfo u = MBUserInfo.Instance;

		long id = frame.id;
		MBInfoCard infoCard = u.GetCardInfoByInvenId(id);
		if(m_cardMainSelection == infoCard) {
			SelectMainSelection(null);
		} else {
			SelectMainSelection(infoCard);
		}
	}
	
	/// <summary>
	/// A card with zero slots is rejected with a popup and sound, and the previous selection stays
	/// in place with the inventory refreshed around it.
	/// </summary>
	public void SelectMainSelection(MBInfoCard card) {
		if(card != null && card.m_nSlotNum == 0) {
			MBUIStateManager.Instance.PushPopupBasic1BtnOk(MBText.popup_skillup_lack_slot_title
			                                               , MBText.popup_skillup_lack_slot_text, true);
			MBSoundManager.Instance().PlayOneShot("lack_source");
			inventory.RefreshScrollElement(m_cardMainSelection);
			inventory.ResetInventory();
			return;
		}
		m_cardMainSelection = card;
		
		int cardSkillCounts = 0;
		if(m_cardMainSelection == null) {
			m_objCardSkill.gameObject.SetActive(false);
			m_objCardSkillEffect.SetActive(true);
		} else {
			m_objCardSkill.gameObject.SetActive(true);
			m_objCardSkillEffect.SetActive(false);
			m_objCardSkill.SetCard(m_cardMainSelection);
			cardSkillCounts = m_cardMainSelection.GetSkillNumber();
		}
		// Resets the description to the no-skill text and hides the selector before the icons are
		// rebuilt.
		SelectSkillIcon(null, null);
		
		// Icons past the card's slot count are hidden. Slots that exist but hold no skill show an
		// empty frame with its tooltip disabled. For example, with 3 slots and 1 skill, icon 0
		// shows its sprite and level, icons 1 and 2 appear empty, and the rest are hidden.
		for(int i = 0; i < m_listIconSkill.Count; ++i) {
			if(m_cardMainSelection == null || i >= m_cardMainSelection.m_nSlotNum) {
				m_listIconSkill[i].gameObject.SetActive(false);
				continue;
			}
			m_listIconSkill[i].gameObject.SetActive(true);
			MBUIBinder skillBinder = m_listIconSkill[i];
			MBTooltip tooltip = skillBinder.GetComponent<MBTooltip>();
			if(i < cardSkillCounts) {
				MBCardSkill skill = m_cardMainSelection.m_cardSkill[i];
				m_listIconSkill[i].GetUI(0).SetActive(true);
				m_listIconSkill[i].GetUI(0).GetComponent<UISprite>().spriteName = "skill_" + skill.m_nSkill.ToString();
				m_listIconSkill[i].GetUI(1).SetActive(true);
				m_listIconSkill[i].GetUI(1).GetComponent<UILabel>().text = skill.m_nLv.ToString();
				tooltip.isTooltip = true;
				tooltip.reset();
				tooltip.onTooltip = (GameObject objTooltip) => {
					SelectSkillIcon(skillBinder, skill);
				};
				
			} else {
				m_listIconSkill[i].GetUI(0).SetActive(false);
				m_listIconSkill[i].GetUI(1).SetActive(false);
				tooltip.isTooltip = false;
			}
		}
		// The first slot is highlighted by default. With no card or no slots, the description area
		// is hidden entirely.
		if(m_cardMainSelection != null && m_cardMainSelection.m_nSlotNum > 0) {
			MBCardSkill skill = m_cardMainSelection.m_cardSkill[0];
			SelectSkillIcon(m_listIconSkill[0], skill);
			
		} else {
			m_labelCardSkillDesc.gameObject.SetActive(false);
			m_objCardSkillDescBG.gameObject.SetActive(false);
		}
		UpdatePriceButtonText();
		UpdateButtonColor(true);
		inventory.RefreshScrollElement(m_cardMainSelection);
		inventory.ResetInventory();
		
		// StartCoroutine needs an active GameObject, so the tutorial only starts while this panel
		// is active and the card has at least one slot.
		if(gameObject.activeSelf == true && m_cardMainSelection != null && m_cardMainSelection.m_nSlotNum > 0) {
			StartCoroutine(MBMenuTutorialManager.PlayBuildingSkillUp(this, this));
		}
	}
	
	/// <summary>
	/// Because of the short-circuit, skill is not read when selectBinder is null, which lets
	/// callers pass (null, null) to show the no-skill text.
	/// </summary>
	void SelectSkillIcon(MBUIBinder selectBinder, MBCardSkill skill) {
		if(selectBinder == null || skill.m_nSkill <= 0) {
			m_objCardSkillDescBG.gameObject.SetActive(true);
			m_labelCardSkillDesc.gameObject.SetActive(true);
			m_labelCardSkillDesc.text = MBText.popup_text_noskill;
			m_objCardSkillSelector.SetActive(false);
			return;
		}
		m_objCardSkillDescBG.gameObject.SetActive(true);
		m_labelCardSkillDesc.gameObject.SetActive(true);
		var skillData = MBSkillData.GetBuildingSkillByID(skill.m_nSkill);

		// The name and the info are split by a newline, and the info is given an NGUI color tag
		// before the title format wraps both.
		m_labelCardSkillDesc.text = skillData.strName + "\n[7cfaff]" + skillData.strInfo;
		m_labelCardSkillDesc.text = string.Format(MBText.building_skill_tooltip_title, m_labelCardSkillDesc.text);
		
		m_objCardSkillSelector.SetActive(true);
		m_objCardSkillSelector.transform.position = selectBinder.transform.position;
	}
	
	/// <summary>
	/// Both prices stay 0 when no card is selected. The day-event binder is refreshed on every
	/// call.
	/// </summary>
	void UpdatePriceButtonText() {
		int priceNormal = 0;
		int pricePremium = 0;
		if(m_cardMainSelection != null) {
			priceNormal = m_cardMainSelection.GetSkillUpPriceNormal();
		}
		if(m_cardMainSelection != null) {
			pricePremium = m_cardMainSelection.GetSkillUpPricePremium();
		}
		MBDayEvent.UpdateBinder(MB_DAY_EVENT_ID.MENU_BD_SKILL_RESET, binderDayEventSkillChance);

		buyNormalButton.SetPriceType(MB_SHOP_TYPE_PRICE.GOLD);
		buyNormalButton.SetPrice(priceNormal);
		buyPremiumButton.SetPriceType(MB_SHOP_TYPE_PRICE.DIAMOND);
		buyPremiumButton.SetPrice(pricePremium);
	}
	
	/// <summary>
	/// The buy buttons are shown only while a main card is selected.
	/// </summary>
	void UpdateButtonColor(bool blnDirect = false) {
		var toggle = m_cardMainSelection != null;
		buyNormalButton.gameObject.SetActive(toggle);
		buyPremiumButton.gameObject.SetActive(toggle);
	}
	
	/// <summary>
	/// The normal reroll skips the confirmation popup and goes straight to the buy check. Its chain
	/// is OnCheckForBuy, then SyncBuildingDeck, then RequestCardSkillReset.
	/// </summary>
	public void OnClickedSkillNormal() {
		if(m_cardMainSelection == null) {
			MBUIStateManager.Instance.PushPopupBasic1BtnOk(MBText.carddeck_select_main_card_title, MBText.carddeck_select_main_card_text, true);
			return;
		}
		eResetType = MB_CARD_SKILL_RESET_TYPE.NORMAL;
		ePriceType = MB_SHOP_TYPE_PRICE.GOLD;
		price = m_cardMainSelection.GetSkillUpPriceNormal();
		MBUtil.CheckForBuy(ePriceType, price, OnCheckForBuy);
	}
	
	/// <summary>
	/// The premium reroll first asks for confirmation showing the diamond price, and the Yes button
	/// then enters the same buy-check chain.
	/// </summary>
	public void OnClickedSkillPremium() {
		if(m_cardMainSelection == null) {
			MBUIStateManager.Instance.PushPopupBasic1BtnOk(MBText.carddeck_select_main_card_title, MBText.carddeck_select_main_card_text, true);
			return;
		}
		
		eResetType = MB_CARD_SKILL_RESET_TYPE.LUCKY;
		ePriceType = MB_SHOP_TYPE_PRICE.DIAMOND;
		price = m_cardMainSelection.GetSkillUpPricePremium();
		
		MBBasicBtn2Popup thisPopup = MBUIStateManager.Instance.PushPopupBasic2BtnYesOrNo(MBText.carddeck_skill_ask_title, string.Format(MBText.carddeck_skill_ask_text, price), true);
		thisPopup.m_onBtn0 = OnPopupYesBuySkill;
	}

	public void OnClickedSkillCard() {
		if(!isLockMainSlot) {
			SelectMainSelection(null);
		}
	}

	void OnPopupYesBuySkill() {
		MBUtil.CheckForBuy(ePriceType, price, OnCheckForBuy);
	}

	void OnCheckForBuy() {
		MBUtilBuilding.SyncBuildingDeck(this, OnSyncUsingCardIfNeeded);
	}

	void OnSyncUsingCardIfNeeded() {
		RequestCardSkillReset(ePriceType, price, eResetType);
	}

	/// <summary>
	/// The panel is refreshed from the current card before the request is sent. The result callback
	/// uses m_cardMainSelection at response time, so the selection must stay on the same card until
	/// the reply arrives.
	/// </summary>
	void RequestCardSkillReset(MB_SHOP_TYPE_PRICE priceType, int price, MB_CARD_SKILL_RESET_TYPE resetType) {
		SelectMainSelection(m_cardMainSelection);
		StartCoroutine(MBNetworkHTTP.Instance().RequestFuncCardSkillReset(m_cardMainSelection, priceType, price, resetType, new NetResponse((NetResponse result) => {
			if(result.isSuccess()) {

				if(onSkillUpList != null) {
					onSkillUpList.Invoke(m_cardMainSelection);
				}

				// The reel lists hold every skill icon from DICE_CONTROL while its integer is
				// below 16, and the slot level labels "1" through "9". The result lists take the
				// card's skills and levels in slot order.
				List<string> listSkillIconName = new List<string>();
				for(MB_CARD_SKILL v = MB_CARD_SKILL.DICE_CONTROL; (int)v < 16; ++v) {
					int i = (int)v;
					listSkillIconName.Add("skill_" + i);
				}
				List<string> listSLotIconName = new List<string>();
				for(int i = 1; i < 10; i++) {
					listSLotIconName.Add(i.ToString());
				}
				
				List<string> listSKillResult = new List<string>();
				int cardSkillCounts = 0;
				if(m_cardMainSelection != null) {
					cardSkillCounts = m_cardMainSelection.GetSkillNumber();
				}
				for(int i = 0; i < cardSkillCounts; i++) {
					listSKillResult.Add("skill_" + m_cardMainSelection.m_cardSkill[i].m_nSkill.ToString());
				}
				List<string> listSKillResultLv = new List<string>();
				for(int i = 0; i < cardSkillCounts; i++) {
					listSKillResultLv.Add(m_cardMainSelection.m_cardSkill[i].m_nLv.ToString());
				}
				// Touch stays off for the whole animation and is turned back on in its completion
				// callback, where the panel is rebuilt.
				MBGlobal.Instance().m_MainFrame.EnableTouch(false);
				m_objSkillPicker.StartAni(m_cardMainSelection.m_nSlotNum, listSkillIconName, listSKillResult, listSLotIconName, listSKillResultLv, () => {
					MBGlobal.Instance().m_MainFrame.EnableTouch(true);
					SelectMainSelection(m_cardMainSelection);
				});
			} else {
				MBUIStateManager.Instance.PushPopupBasic1BtnOk(MBText.carddeck_skill_fail_title, MBText.carddeck_skill_fail_text, true);
			}
		})));
	}

	/// <summary>
	/// A static entry point that lets other code raise onSkillUpList for a card without holding an
	/// instance.
	/// </summary>
	public static void NotifySkillUp(MBInfoCard infoCard) {
		if(onSkillUpList != null) {
			onSkillUpList.Invoke(infoCard);
		}
	}
}
