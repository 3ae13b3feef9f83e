/*
 * Displays one building-card slot in one of three states: empty, matched nation or unmatched
 * nation. SetBuildingCard with an inventory index looks the card up in the user's card list and
 * falls back to the empty state when the index is out of range. SetBuildingCard with a card info
 * stores it and switches the state objects, grade labels and max-level markers to match. The
 * cardInfo setter only stores the value and does not update any display object.
 */
using UnityEngine;

public class MBUILandBuildingCard : MonoBehaviour {
    public UILabel uiMatchedGradeLabel;
    public UILabel uiUnmatchedGradeLabel;
    public GameObject matchedGameObject;
    public GameObject unmatchedGameObject;
    public GameObject emptyGameObject;
    public GameObject maxLevelEffectObject;

    public GameObject matchedMaxLevelObject;
    public GameObject unmatchedMaxLevelObject;

    MBInfoCard _cardInfo = null;

    /// <summary>
    /// False when the slot is empty; otherwise the card's own matched flag.
    /// </summary>
    public bool isMatchedNation {
        get {
            if(_cardInfo == null) {
                return false;
            }

            return _cardInfo != null && _cardInfo.isMatchedNation;
        }
    }

    public bool hasCard {
        get {
            return _cardInfo != null;
        }
    }

    public MBInfoCard cardInfo {
        get {
            return _cardInfo;
        }

        set {
            _cardInfo = value;
        }
    }

    /// <summary>
    /// Any index outside 0 to Count - 1 shows the empty slot; with 4 cards, for example, both -1
    /// and 4 give the empty state.
    /// </summary>
    public void SetBuildingCard(int inventoryIndex) {
        if(0 <= inventoryIndex && inventoryIndex < MBUserInfo.Instance.listCard.Count) {
            SetBuildingCard(MBUserInfo.Instance.listCard[inventoryIndex]);
        }
        else {
            SetBuildingCard(null);
        }
    }

    public void SetBuildingCard(MBInfoCard info) {
        _cardInfo = info;

        // Null clears the slot: only the empty object stays on, and every max-level marker that is
        // wired is hidden.
        if(info == null) {
            emptyGameObject.SetActive(true);
            matchedGameObject.SetActive(false);
            unmatchedGameObject.SetActive(false);

            if(matchedMaxLevelObject != null) {
                matchedMaxLevelObject.SetActive(false);
            }
            if(unmatchedMaxLevelObject != null) {
                unmatchedMaxLevelObject.SetActive(false);
            }
            if(maxLevelEffectObject != null) {
                maxLevelEffectObject.SetActive(false);
            }
            return;
        }

        if(info.isMatchedNation) {
            emptyGameObject.SetActive(false);
            matchedGameObject.SetActive(true);
            unmatchedGameObject.SetActive(false);

            // Grades are stored from 0, so grade 0 displays as 1; both labels get the text, but
            // only the shown label's colours come from the building config.
            uiMatchedGradeLabel.text = ((int)info.grade + 1).ToString();
            uiUnmatchedGradeLabel.text = ((int)info.grade + 1).ToString();
            uiMatchedGradeLabel.color = MBGlobal.Instance().config.configBuilding.GetColorGradeText(info.grade);
            uiMatchedGradeLabel.effectColor = MBGlobal.Instance().config.configBuilding.GetColorGradeTextShadow(info.grade);
            UISprite sprite = matchedGameObject.GetComponent<UISprite>();
            if(sprite != null) {
                sprite.spriteName = "Card_S01_Matching_1";
            }
        }
        else {
            emptyGameObject.SetActive(false);
            matchedGameObject.SetActive(false);
            unmatchedGameObject.SetActive(true);

            uiMatchedGradeLabel.text = ((int)info.grade + 1).ToString();
            uiUnmatchedGradeLabel.text = ((int)info.grade + 1).ToString();
            uiUnmatchedGradeLabel.color = MBGlobal.Instance().config.configBuilding.GetColorGradeTextUnmatched(info.grade);
            uiUnmatchedGradeLabel.effectColor = MBGlobal.Instance().config.configBuilding.GetColorGradeTextShadowUnmatched(info.grade);
        }

        // The max-level objects are null-checked here, as in the empty branch above.
        if(matchedMaxLevelObject != null) {
            // Both markers follow IsLevelMax, whichever state object is shown.
            matchedMaxLevelObject.SetActive(info.IsLevelMax());
        }

        if(unmatchedMaxLevelObject != null) {
            unmatchedMaxLevelObject.SetActive(info.IsLevelMax());
        }

        if(maxLevelEffectObject != null) {
            maxLevelEffectObject.SetActive(info.IsLevelMax());
        }
    }
}
