/*
 * Drives the building-parts deck panel. Enabling it points the card inventory at building parts,
 * shows and resets it, hides two common top-bar UI elements and refreshes the parts-count label.
 * Disabling it shows those top-bar elements again and hides the inventory. Selling a card goes
 * through a yes/no popup whose confirmation starts an HTTP sell request as a coroutine on this
 * component and resets the inventory on success. A static helper clears the user's building-deck
 * sync flag and then runs a callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class MBUIBuildingPartsDeck : MonoBehaviour {

    public delegate void OnAddedBuildingCard(MBInfoCard cardInfo);
    public delegate void OnArragementLand(int nationCode);
    public delegate void OnRemovedBuildingCard(int deckNation, long inventoryId);

    public UILabel labelPartsCount;
    public MBUIBuildingCardInventory inventory;

    /// <summary>
    /// Static, so every deck instance and any other caller share one set of callbacks; each starts
    /// out null.
    /// </summary>
    public static OnAddedBuildingCard onAdded;
    public static OnArragementLand onArrangementLand;
    public static OnRemovedBuildingCard onRemoved = null;

    public static bool m_isCardUsingNeedToSync;


    void Awake() {

    }

    /// <summary>
    /// The type is assigned before ResetInventory so the reset runs with BuildingParts as the
    /// inventory type.
    /// </summary>
    void OnEnable() {
        if(inventory != null) {
            inventory.inventoryType = MBUIBuildingCardInventory.InventoryType.BuildingParts;
            inventory.gameObject.SetActive(true);
            inventory.ResetInventory();
        }

        if(MBCommonUIManager.Instance != null) {
            MBCommonUIManager.Instance.SetActiveUI(MB_COMMONUI.TOPBACK2, false);
            MBCommonUIManager.Instance.SetActiveUI(MB_COMMONUI.TOPINFO, false);
        }

        UpdateInfo();
    }

    void OnDisable() {
        if(MBCommonUIManager.Instance != null) {
            MBCommonUIManager.Instance.SetActiveUI(MB_COMMONUI.TOPBACK2, true);
            MBCommonUIManager.Instance.SetActiveUI(MB_COMMONUI.TOPINFO, true);
        }

        if(inventory != null) {
            inventory.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Fills the format string's placeholder with the user's total building-parts count, and is
    /// skipped when no label is wired.
    /// </summary>
    public void UpdateInfo() {
        if(labelPartsCount != null) {
            labelPartsCount.text = string.Format(MBText.building_parts_count, MBUserInfo.Instance.GetBuildingPartsTotalCount().ToString());
        }
    }

    /// <summary>
    /// Requires inventory to be assigned; it re-applies the BuildingParts type and only refreshes
    /// the scroll list, without resetting the inventory.
    /// </summary>
    public void OnFinishedTweenAlphaMain() {
        inventory.inventoryType = MBUIBuildingCardInventory.InventoryType.BuildingParts;
        inventory.gameObject.SetActive(true);

        inventory.RefreshScrollElement(null, null);
    }

    public void OnClose() {
        this.gameObject.SetActive(false);
    }

    public void OnClickedCardRemove(GameObject objClicked) {

    }

    public void OnClickedCardStorage(GameObject obj) {

    }

    public void OnClickedCardInfoSell(MBCardInfoPopupAdded popup) {
        if(popup == null) {
            return;
        }

        if(popup.cardInfo == null) {
            return;
        }

        // A card in use cannot be sold: the player only gets an OK popup and no request is sent.
        if(popup.cardInfo.m_bUsing) {
            MBUIStateManager.Instance.PushPopupBasic1BtnOk(MBText.carddeck_using_card_target_title, MBText.carddeck_using_card_target_text, 2, 34, false, false, false);
            return;
        }

        // The sell price shown is (grade + 1) * 50, so grade 0 gives 50 and grade 2 gives 150.
        MBBasicBtn2Popup popupId = MBUIStateManager.Instance.PushPopupBasic2BtnYesOrNo(MBText.carddeck_user_card_sell_popup_title, string.Format(MBText.carddeck_user_card_sell_popup_text, ((int)popup.cardInfo.grade + 1) * 50));
        // Assigned to the popup's first button; on a successful response the sell sound plays and
        // the inventory is reloaded through ResetInventory.
        popupId.m_onBtn0 = delegate () {
            int index = MBUserInfo.Instance.listCard.IndexOf(popup.cardInfo);
            
            StartCoroutine(MBNetworkHTTP.Instance().RequestFuncCardSell(popup.cardInfo, new NetResponse(delegate (NetResponse rersult) {
                if (rersult.isSuccess()) {
                    MBSoundManager.Instance().PlayOneShot("sell_card", 1.0f);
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
    /// Invokes onSynced synchronously in both branches, so a caller's continuation runs exactly
    /// once per call when given; if the user's building-deck sync flag is set, it is cleared first.
    /// </summary>
    public static void SyncUsingCardIfNeeded(MonoBehaviour behaviour, System.Action onSynced = null) {
        if(MBUserInfo.Instance.m_needToSyncBuildingDeck) {

            List<MBInfoCard> listRemoveCard = new List<MBInfoCard>(MBUserInfo.Instance.listCard.Count);
            for(int i=0;i<MBUserInfo.Instance.listCard.Count;i++) {
                if(MBUserInfo.Instance.listCard[i].m_deckNation != 0) {
                    listRemoveCard.Add(MBUserInfo.Instance.listCard[i]);
                }
            }

            MBUserInfo.Instance.m_needToSyncBuildingDeck = false;

            if(onSynced != null) {
                onSynced();
            }
        }
        else {
            if(onSynced != null) {
                onSynced();
            }
        }
    }
}
