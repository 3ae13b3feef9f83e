/*
 * Maps the card-deck scene's tab bar onto actions: the four line tabs and the all-cards tab select
 * the matching nation group in the scene's land tab, and the shop tab opens the building pack
 * shop. When a card tab is chosen while the user's card list is empty, the inventory is first
 * fetched over HTTP in a coroutine, and the tab change is replayed once the fetch completes.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class MBUIBuildingTab : MonoBehaviour {
    /// <summary>
    /// Values double as tab indices, with ALL_CARD at 0 and SHOP at 5, so m_tabRoot.SelectIndex
    /// casts straight to this enum.
    /// </summary>
    public enum BUILDINGTAB_TYPE {
        NULL = -1,
        ALL_CARD,
        LINE1_CARD,
        LINE2_CARD,
        LINE3_CARD,
        LINE4_CARD,
        SHOP,
        MAX
    };

    public MBUiTab m_tabRoot;

    [HideInInspector]
    public float selectorDuration = 0.2f;

    /// <summary>
    /// NULL until the first tab change goes through; it is the selection restored when a change is
    /// deferred or the shop is opened.
    /// </summary>
    private BUILDINGTAB_TYPE currentTab = BUILDINGTAB_TYPE.NULL;

    /// <summary>
    /// True only while OnListCardUpdate replays the change, so a list that is still empty after the
    /// fetch does not start another fetch.
    /// </summary>
    private bool listCardFetched = false;

    private Scene021CardDeck mainScene;

    void Awake() {
        mainScene = this.GetComponent<Scene021CardDeck>();
    }

    private void OnEnable() {
        // Index 0 matches ALL_CARD, which keeps the tab bar and the shown group in step.
        m_tabRoot.Set(0, true);
        ChangeCardDectType(BUILDINGTAB_TYPE.ALL_CARD);
    }

    public void Reset() {
        ChangeCardDectType((BUILDINGTAB_TYPE)m_tabRoot.SelectIndex);
    }

    private IEnumerator OnListCardUpdate(BUILDINGTAB_TYPE type) {
        // The request runs on the main frame's MonoBehaviour, and this coroutine waits for it
        // before replaying the tab change.
        yield return MBGlobal.Instance().m_MainFrame.StartCoroutine(MBNetworkHTTP.Instance().RequestFuncBuildingInven(null));
        listCardFetched = true;
        ChangeCardDectType(type);
        m_tabRoot.Set((int)type, true);
        listCardFetched = false;
    }

    public void OnClickedTab(MBUiTab tab) {
        ChangeCardDectType((BUILDINGTAB_TYPE) tab.SelectIndex);
    }

    void ChangeCardDectType(BUILDINGTAB_TYPE type) {
        switch(type) {
            case BUILDINGTAB_TYPE.SHOP:
                // Moves the tab highlight back to the tab selected before the shop was chosen.
                m_tabRoot.Set((int)currentTab, true);
                break;
            case BUILDINGTAB_TYPE.ALL_CARD:
            case BUILDINGTAB_TYPE.LINE1_CARD:
            case BUILDINGTAB_TYPE.LINE2_CARD:
            case BUILDINGTAB_TYPE.LINE3_CARD:
            case BUILDINGTAB_TYPE.LINE4_CARD: {
                    // An empty card list defers the change: the fetch starts, the highlight
                    // reverts, and currentTab stays as it was until the replay.
                    if(MBUserInfo.Instance.listCard.Count == 0 && !listCardFetched) {
                        StartCoroutine(OnListCardUpdate(type));
                        m_tabRoot.Set((int)currentTab, true);
                        return;
                    }
                }
                break;
        }

        currentTab = type;

        switch(type) {
            case BUILDINGTAB_TYPE.SHOP:
                Scene400Store1.GoBuildingPackShop(true, false, false);
                break;
            case BUILDINGTAB_TYPE.LINE1_CARD:
                mainScene.m_landTab.SelectedTap(MB_NATION_GROUP.FIRST_LINE, false);
                break;
            case BUILDINGTAB_TYPE.LINE2_CARD:
                mainScene.m_landTab.SelectedTap(MB_NATION_GROUP.SECOND_LINE, false);
                break;
            case BUILDINGTAB_TYPE.LINE3_CARD:
                mainScene.m_landTab.SelectedTap(MB_NATION_GROUP.THIRD_LINE, false);
                break;

            case BUILDINGTAB_TYPE.LINE4_CARD:
                mainScene.m_landTab.SelectedTap(MB_NATION_GROUP.FOURTH_LINE, false);
                break;

            case BUILDINGTAB_TYPE.ALL_CARD:
                mainScene.m_landTab.SelectedTap(MB_NATION_GROUP.ALL, false);
                break;
        }
    }
}
