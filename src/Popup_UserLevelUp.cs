/*
 * Level-up popup: SetData reads the user's current level from MBUserInfo and looks it up in
 * MBUserLevelData. It fills the level labels and clones one reward icon per reward of that level,
 * and when a next level exists it also fills the bonus change and the next level's reward icons.
 * Awake must run first, because it caches the labels, panels and the two template objects that
 * SetData clones into rewardGroup and nextRewardGroup. OK and the back key both close the popup
 * and then run the callback stored by SetData.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using CustomEnum;

public class Popup_UserLevelUp : MBPopupLayer
{
    /// <summary>
    /// Resource path of the popup prefab, built from the shared popup folder constant.
    /// </summary>
    public static string StateName = string.Format("{0}{1}", MBResConst.UI_POPUP_PATH, "Popup_Levelup_new");

    UILabel m_labelLevel;
    UILabel m_labelLevelBg;
    UILabel m_labelConBonus;
    UILabel m_labelNotify;
    UILabel m_labelNextLevel;

    UIPanel gamePanel;
    UIPanel rootPanel;

    Action m_callback;

    public int[] rewardPos = new int[] { 0, 250, 215, 180, 170 }; //보상 이미지 위치
    private int[] nextRewardPos = new int[] { 0, 140, 145, 150, 150 }; //다음 레벨 보상 이미지 위치

    /// <summary>
    /// Group scale, indexed by reward count minus one; e.g. four rewards use index 3, so the group
    /// shrinks to 0.75.
    /// </summary>
    public float[] m_rewardScale = new float[] { 1, 1, 0.9f, 0.75f, 0.6f };
    public float[] m_nextRewardScale = new float[] { 1, 1, 0.95f, 0.85f, 0.8f };

    GameObject m_reward;
    GameObject m_nextReward;
    GameObject m_rewardGroup;
    GameObject m_nextRewardGroup;

    void Awake()
    {
        // Children are resolved by fixed paths under UIRoot; if a child is renamed or moved, Find
        // returns null and the following GetComponent or gameObject access throws.
        Transform trUIRoot = transform.Find("UIRoot");
        gamePanel  = gameObject.GetComponent<UIPanel>();
        rootPanel  = trUIRoot.GetComponent<UIPanel>();
        m_labelConBonus = trUIRoot.Find("Edit_1").GetComponent<UILabel>();
        m_labelNotify   = trUIRoot.Find("Stretch/shop_building/pop_box1/Edit_4").GetComponent<UILabel>();
        m_labelNextLevel = trUIRoot.Find("Stretch/shop_building/pop_box2/Edit_5").GetComponent<UILabel>();
        m_labelLevel = trUIRoot.Find("Stretch/shop_building/pop/Edit_8").GetComponent<UILabel>();
        m_labelLevelBg = trUIRoot.Find("Stretch/shop_building/pop/Edit_8/Edit_9").GetComponent<UILabel>();
        m_reward = trUIRoot.Find("Model/reward").gameObject;
        m_nextReward = trUIRoot.Find("Model/nextReward").gameObject;
        m_rewardGroup = trUIRoot.Find("rewardGroup").gameObject;
        m_nextRewardGroup = trUIRoot.Find("nextRewardGroup").gameObject;
    }

    protected override void Start()
    {
        base.Start();
    }

    /// <summary>
    /// Wraps one cloned reward object and caches its "icon" sprite and "count" label, so every
    /// clone must keep those child names.
    /// </summary>
    class RewardIcon
    {
        public UISprite m_iconSprite;
        public UILabel m_countLabel;
        public GameObject m_body;
        public RewardIcon(GameObject go) {
            m_body = go;
            m_iconSprite = go.transform.Find("icon").GetComponent<UISprite>();
            m_countLabel = go.transform.Find("count").GetComponent<UILabel>();
        }
    }

    /// <summary>
    /// Reads the reward key as an MB_SHOP_TYPE_ITEM and returns the number used in the sprite name;
    /// e.g. BUILDING_CARD_PACK gives 7, formatted later as icon_reward_07. Any unlisted type falls
    /// back to 1.
    /// </summary>
    public int GetGiftIndexToImageIndex(int index) {
        switch ((MB_SHOP_TYPE_ITEM)index)
        {
            case MB_SHOP_TYPE_ITEM.DIAMOND: //엔젤
                return 1;
            case MB_SHOP_TYPE_ITEM.GOLD: //코인
                return 2;
            case MB_SHOP_TYPE_ITEM.ENERGY: //핫타임
                return 3;
            case MB_SHOP_TYPE_ITEM.CHARACTER_CARD_PACK: //캐릭터 일반 팩
                return 5;
            case MB_SHOP_TYPE_ITEM.CHARACTER_CARD_PACK_PREMIUM: //캐릭터 프리미엄 팩
                return 4;
            case MB_SHOP_TYPE_ITEM.BUILDING_CARD_PACK: //건물 일반 팩
                return 7;
            case MB_SHOP_TYPE_ITEM.BUILDING_CARD_PACK_PREMIUM: //건물 프리미엄 팩
                return 6;
            default:
                return 1;

        }
    }

    /// <summary>
    /// ENERGY rewards show MAX whatever their count; every other type shows X and the count, e.g. 3
    /// becomes X3.
    /// </summary>
    public string GetGiftIndexToCountStr(int index, int count) {
        if (((MB_SHOP_TYPE_ITEM)index) == MB_SHOP_TYPE_ITEM.ENERGY)
        {
            return "MAX";
        }
        else
        {
            return String.Format("X{0}", count);
        }
    }

    public void SetData(Action callback = null, int uiRootSorting = 0)
    {
        // The callback is kept for OnClickOK and OnClickedBackKey; uiRootSorting becomes the inner
        // panel's sortingOrder.
        m_callback = callback;

        if (gamePanel != null) {
            gamePanel.depth = 541;
        }
        if (rootPanel != null) {
            rootPanel.GetComponent<UIPanel>().depth = 1200;
            rootPanel.GetComponent<UIPanel>().sortingOrder = uiRootSorting;
        }
        // Both the current and the next entry are keyed from this one value. If the current level
        // has no entry in dicUserLevelData, the labels and groups are left untouched.
        int prevLevel = MBUserInfo.Instance.nLevel.Val;
        bool maxLevel = (prevLevel >= MBConst.USER_MAX_LEVEL);
        
        if (MBUserLevelData.dicUserLevelData.ContainsKey(prevLevel)) {
            UserLevelData data = MBUserLevelData.dicUserLevelData[prevLevel];
            int i = 0;
            // Horizontal offsets for one to five icons, keyed by how many there are; e.g. three
            // rewards sit at -198, 0 and 198, centred on the group.
            Dictionary<int, float[]> pos = new Dictionary<int, float[]>();
            pos.Add(1, new float[1] { 0 });
            pos.Add(2, new float[2] { -105, 105 });
            pos.Add(3, new float[3] { -198, 0, 198 });
            pos.Add(4, new float[4] { -288, -96, 96, 288 });
            pos.Add(5, new float[5] { -384, -192, 0, 192, 384 });
            int rewardCount = data.rewardDic.Count; //보상 종류 개수
            int count = rewardCount - 1;
            // Clamped so an empty reward dictionary still picks index 0 of m_rewardScale; the loop
            // then creates no icons.
            if (count < 0)
            {
                count = 0;
            }
            m_rewardGroup.transform.localScale = Vector3.one * m_rewardScale[count]; //보상 종류에 맞게 크기 조절
            m_rewardGroup.transform.localPosition = new Vector3(0f, 137f);
            foreach (KeyValuePair<int, int> pair in data.rewardDic)
            {
                // Each icon is a fresh clone of the m_reward template, named with the template
                // name and its index.
                RewardIcon rw = new RewardIcon(Instantiate(m_reward));
                rw.m_body.name = string.Format("{0}_{1}", m_reward.name, i);
                // Assigning the parent keeps the clone's world transform, so its local scale and
                // position are set afterwards to place it inside the scaled group.
                rw.m_body.transform.parent = m_rewardGroup.transform;
                rw.m_body.transform.localScale = Vector3.one;
                rw.m_iconSprite.spriteName = string.Format("icon_reward_{0:00}", GetGiftIndexToImageIndex(pair.Key));
                rw.m_countLabel.text = GetGiftIndexToCountStr(pair.Key, pair.Value);
                rw.m_body.transform.localPosition = new Vector3(pos[rewardCount][i], 0f);
                i++;
            }
            
            m_labelNotify.text = MBText.popup_levelup_gifttext;
            maxLevel = (prevLevel >= MBConst.USER_MAX_LEVEL);
            // With no next level, only the max-level text is set; the bonus label and the
            // next-reward group are not filled.
            if (maxLevel || !MBUserLevelData.dicUserLevelData.ContainsKey(prevLevel + 1))
            {
                m_labelNextLevel.text = MBText.popup_levelup_maxlevel_text;
            }
            else
            {
                UserLevelData nextData = MBUserLevelData.dicUserLevelData[prevLevel + 1];
                // Writes the bg values of this level and the next into the bonus label as a
                // percentage change.
                m_labelConBonus.text = string.Format("콘 보너스 {0}%→{1}% 증가!!", data.bg, nextData.bg);
                m_labelNextLevel.text = string.Format(MBText.popup_levelup_nextlevel_text, prevLevel + 1);
                
                // Same placement scheme with tighter spacing for the next-level icons; e.g. two
                // rewards sit at -65 and 65.
                i = 0;
                pos.Clear();
                pos.Add(1, new float[1] { 0 });
                pos.Add(2, new float[2] { -65, 65 });
                pos.Add(3, new float[3] { -125, 0, 125 });
                pos.Add(4, new float[4] { -195, -65, 65, 195 });
                pos.Add(5, new float[5] { -240, -120, 0, 120, 240 });
                rewardCount = nextData.rewardDic.Count;
                count = rewardCount - 1;
                if (count < 0)
                {
                    count = 0;
                }
                m_nextRewardGroup.transform.localScale = Vector3.one * m_nextRewardScale[count];
                m_nextRewardGroup.transform.localPosition = new Vector3(0f, -81f, 0f);
                foreach (KeyValuePair<int, int> pair in nextData.rewardDic)
                {
                    RewardIcon rw = new RewardIcon(Instantiate(m_nextReward));
                    rw.m_body.name = string.Format("{0}_{1}", m_reward.name, i);
                    rw.m_body.transform.parent = m_nextRewardGroup.transform;
                    rw.m_body.transform.localScale = Vector3.one;
                    rw.m_iconSprite.spriteName = string.Format("icon_reward_{0:00}", GetGiftIndexToImageIndex(pair.Key));
                    rw.m_countLabel.text = GetGiftIndexToCountStr(pair.Key, pair.Value);
                    rw.m_body.transform.localPosition = new Vector3(pos[rewardCount][i], 0f);
                    i++;
                }
            }

            // The same level number goes to the main label and to its child label.
            m_labelLevel.text = prevLevel.ToString();
            m_labelLevelBg.text = prevLevel.ToString();
        }
    }

    public void OnClickOK()
    {   
        // Closes first and then runs the callback, so the callback runs while the popup is already
        // closing.
        CloseStart();
        if (m_callback != null)
        {
            m_callback();
        }
    }

    public override void OnClickedBackKey()
    {
        // The back key behaves exactly like OK.
        CloseStart();       
        if (m_callback != null)
        {
            m_callback();
        }
    }
}
