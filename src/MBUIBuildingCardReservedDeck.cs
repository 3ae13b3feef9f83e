/*
 * Drives the reserved building-card screen, which wraps an MBUIBuildingCardInventory: enabling it
 * puts the inventory into reserved mode and hides two common top bars, and disabling it restores
 * them. The card-count label comes from the user's unused building cards. Selling asks for
 * confirmation and resets the inventory once the server reports success. A static helper runs a
 * callback after the building-deck sync flag is handled, whether or not the flag was set.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class MBUIBuildingCardReservedDeck : MonoBehaviour {
	public delegate void OnAddedBuildingCard(MBInfoCard cardInfo);
	public delegate void OnRemovedBuildingCard(int deckNation, long inventoryId);
	public delegate void OnArragementLand(int nationCode);

	public static OnAddedBuildingCard onAdded = null;
	public static OnRemovedBuildingCard onRemoved = null;
	public static OnArragementLand onArrangementLand = null;

	public UILabel labelBuildingCardCount;
	public MBUIBuildingCardInventory inventory;

	public static bool m_isCardUsingNeedToSync;

	void Awake() {
	}

	/// <summary>
	/// The inventory mode is set before ResetInventory so the reset rebuilds the list for reserved
	/// cards.
	/// </summary>
	void OnEnable() {
		if(inventory != null) {
			inventory.gameObject.SetActive(true);
			inventory.inventoryType = MBUIBuildingCardInventory.InventoryType.BuildingCardReserved;
			inventory.gameObject.SetActive(true);
			inventory.ResetInventory();
		}

		if(MBCommonUIManager.Instance != null) {
			MBCommonUIManager.Instance.SetActiveUI(MB_COMMONUI.TOPBACK2,false);
			MBCommonUIManager.Instance.SetActiveUI(MB_COMMONUI.TOPINFO,false);
		}

		UpdateInfo();
	}

	/// <summary>
	/// Puts back the top bars that OnEnable hid, so other screens show them again.
	/// </summary>
	void OnDisable() {
		if(MBCommonUIManager.Instance != null) {
			MBCommonUIManager.Instance.SetActiveUI(MB_COMMONUI.TOPBACK2,true);
			MBCommonUIManager.Instance.SetActiveUI(MB_COMMONUI.TOPINFO,true);
		}
		inventory.gameObject.SetActive(false);
	}

	/// <summary>
	/// The label text is the MBText format string with the current count of unused building cards
	/// filled in.
	/// </summary>
	public void UpdateInfo() {
		if(labelBuildingCardCount != null) {
			labelBuildingCardCount.text = string.Format(MBText.building_parts_count, MBUserInfo.Instance.GetUnUsingBuildingCardCount().ToString());
		}
	}

	public void OnFinishedTweenAlphaMain() {
		inventory.inventoryType = MBUIBuildingCardInventory.InventoryType.BuildingParts;
		inventory.gameObject.SetActive(true);
		inventory.RefreshScrollElement(null);
	}

	public void OnClose() {
		gameObject.SetActive(false);
	}

	public void OnClickedCardRemove(GameObject objClicked) {
	}

	public void OnClickedCardStorage(GameObject obj) {
	}

	/// <summary>
	/// Cards flagged as in use cannot be sold and get an information popup instead.
	/// </summary>
	public void OnClickedCardInfoSell(MBCardInfoPopupAdded popup) {
		if(popup == null) return;
		if(popup.cardInfo == null) return; 
		if(popup.cardInfo.m_bUsing == true) {
			MBUIStateManager.Instance.PushPopupBasic1BtnOk(MBText.carddeck_using_card_target_title, MBText.carddeck_using_card_target_text, 2, 34);
			return;
		}
	
		// The offered price is (grade + 1) * 50, so grade 0 shows 50 and grade 2 shows 150.
		MBBasicBtn2Popup thisPopup = MBUIStateManager.Instance.PushPopupBasic2BtnYesOrNo(MBText.carddeck_user_card_sell_popup_title, string.Format(MBText.carddeck_user_card_sell_popup_text, ((int)popup.cardInfo.grade + 1) * 50), false);
		thisPopup.m_onBtn0 = () => {
			int index = MBUserInfo.Instance.listCard.IndexOf(popup.cardInfo);
			StartCoroutine(MBNetworkHTTP.Instance().RequestFuncCardSell(popup.cardInfo, new NetResponse((NetResponse rersult) => {
				if(rersult.isSuccess() == true) {
					inventory.ResetInventory();
				}
			})));
		};
	}
						
	public void OnClickedArrangementBuildingCard() {
		inventory.inventoryGrid.RefreshScrollElement();
	}

	public void RemoveBuildingCardFrame(MBCardFrame frame) {
	}
	
	/// <summary>
	/// When the flag is set, it collects cards whose deck nation is nonzero (placed in a deck),
	/// clears the flag and then calls onSynced. Without the flag it only calls onSynced, so a given
	/// callback runs in both cases.
	/// </summary>
	public static void SyncUsingCardIfNeeded(MonoBehaviour behaviour, System.Action onSynced = null) {
		if(MBUserInfo.Instance.m_needToSyncBuildingDeck == true) {
			List<MBInfoCard> usingCardList = new List<MBInfoCard>(MBUserInfo.Instance.listCard.Count);
			for(int i = 0; i < MBUserInfo.Instance.listCard.Count ; i++) {
				if(MBUserInfo.Instance.listCard[i].m_deckNation != 0) {
					usingCardList.Add(MBUserInfo.Instance.listCard[i]);
				}
			}

			MBUserInfo.Instance.m_needToSyncBuildingDeck = false;
			if(onSynced != null)
				onSynced.Invoke();
		} else if(onSynced != null) {
			onSynced();
		}
	}
}
