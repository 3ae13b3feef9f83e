/*
 * Fills one row of a mailbox list in one of two modes. SetData shows a mail with its reward icon,
 * amount, description, expiry and a receive button. SetMessageData shows a player message with a
 * shortened preview, its send date and a way to open it. Each mode turns on its own child object
 * and hides the other, so the same row can show either kind. SetMessageData stores the message and
 * delete callback that OpenMessage later hands to a popup, and both setters skip the profile image
 * request when index is not below totalCnt.
 */
using System;
using UnityEngine;

public class ElementMail : MonoBehaviour 
{
    public UILabel m_title = null;
    public UILabel m_desc = null;
    public UITexture m_senderProfile = null;
    public ImageDownloader m_downLoader = null;
    public UILabel m_textTime = null;
    public UIButton m_recvBT = null;

    public UISprite m_rewardIcon = null;
    public UILabel m_rewardCnt = null;

    /// <summary>
    /// Set only by SetMessageData and read by OpenMessage.
    /// </summary>
    private MessageInfo m_messageInfo = null;
    public GameObject m_mailObj = null;
    public GameObject m_messageObj = null;
    
    public UILabel m_remainTime = null;
    public UIButton m_openMessageBT = null;

    /// <summary>
    /// Delete callback kept from SetMessageData so OpenMessage can pass it to the popup.
    /// </summary>
    private Action<MessageInfo> m_deleteMessage = null;
    
    public void SetData(MBMailInfo mail, Action<MBMailInfo> recvCB, int totalCnt, int index)
    {
        m_mailObj.SetActive(true);
        m_messageObj.SetActive(false);

        m_title.text = mail.title;

        string rewardmessage = string.Empty;

        // Only Kakao mails carry their own text, and a non-empty one replaces the generated reward
        // description in _GetMailDescription.
        if( mail.mail_type == MAIL_TYPE.KAKAO_MAIL)
        {
            rewardmessage = mail.message;
        }

        // Mail rows use a narrower description label than message rows, which use 900.
        m_desc.width = 700;
        m_desc.text = _GetMailDescription(mail.reward,rewardmessage);

        m_textTime.color = new Color(0.13333334f, 0.13333334f, 0.13333334f, 1f);
        
            string temp = MBUtil.TimestampToLangStr(mail.remain_time, false, true);
            // An expire_check of 0 shows the unlimited text instead of the formatted remaining
            // time.
            m_textTime.text = (mail.expire_check == 0 ? MBText.mail_unlimited_text : temp);

        // Under 60 remaining, the time turns dark red; otherwise it stays dark grey. This check
        // runs even when the unlimited text is shown.
        if (mail.remain_time < 60)
        {
            m_textTime.color = new Color(0.7f, 0, 0, 1);
        }
        else
        {
            m_textTime.color = new Color(0.13333334f, 0.13333334f, 0.13333334f, 1f);
        }

        // Get Icon
        string reward_icon = string.Empty;
        // If the item type has no entry, or a null one, the sprite name stays empty.
        if (MBGlobal.Instance().mDicItemTypeInfo.ContainsKey((int)mail.reward.itemType))
        {
            FMItemTypeInfo itemTypeInfo = MBGlobal.Instance().mDicItemTypeInfo[(int)mail.reward.itemType];
            if (itemTypeInfo != null)
            {
                reward_icon = FMPackageIconData.GetIconSpriteNameById(itemTypeInfo.nIconID);
            }
        }

        m_rewardIcon.spriteName = reward_icon;

        // A zero or negative amount shows no count. Non-money amounts are cast to int, which
        // truncates, so 2.9 shows as 2.
        if (mail.reward.amount > 0f)
        {
            if (mail.reward.itemType == MB_SHOP_TYPE_ITEM.INGAME_MONEY)
            {
                m_rewardCnt.text = MBUtil.GetMoneyStringTwoLayer(mail.reward.amount);
            }
            else
            {
                m_rewardCnt.text = MBUtil.NumberXFormat((int)mail.reward.amount);
            }
        }
        else
        {
            m_rewardCnt.text = string.Empty;
        }

        // The closure captures this mail object, so the button hands that same mail to recvCB.
        MBNGUIUtil.SetButtonCallback(m_recvBT, delegate
        {
            recvCB(mail);
        });

        if (totalCnt <= index) return;

        Texture2D mailTexture = null;

        // Admin mails use the manager image as the fallback texture and all others the default
        // profile, while the sender URL is requested at 128x128 in RGB565.
        if (mail.mail_type == MAIL_TYPE.ADMIN)
        {
            mailTexture = MBImageDownload.Instance.GetManagerProfile();
        }
        else
        {
            mailTexture = MBImageDownload.Instance.GetDefaultProfile();
        }

        m_downLoader.RequestProfileFromURLOrCache(m_senderProfile, 128, 128, TextureFormat.RGB565, mail.sender_profile_url, mailTexture, true);
    }
    
    public void SetMessageData(MessageInfo msg, Action<MessageInfo> deleteCB, int totalCnt,int index)
    {
        m_messageInfo = msg;

        //message size
        m_desc.width = 900;

        m_mailObj.SetActive(false);
        m_messageObj.SetActive(true);
        
        m_title.text = string.Format("[{0}]", msg.m_senderName);
        m_desc.text = msg.m_message;

        // Previews wider than 700 are shortened. Starting at 20 characters, or the whole length if
        // shorter, the prefix grows one character at a time with "..." appended, and the loop
        // stops at the first prefix whose printed width passes 700.
        if (m_desc.printedSize.x > 700)
        {
            int m = System.Math.Min(20,msg.m_message.Length);
            for(int i=m; i < msg.m_message.Length; ++i)
            {
                m_desc.text = string.Format("{0}...",msg.m_message.Substring(0,i));

                if (m_desc.printedSize.x > 700)
                    break;
            }

        }

        //date
        int year = msg.m_sendTime.Year %100;
        // The year keeps only its last two digits and every field is zero-padded, so a month of 3
        // prints as 03. The format receives year, month, day, hour and minute in that order.
        m_remainTime.text = string.Format(MBText.year_month_day, string.Format("{0:00}", year), string.Format("{0:00}", msg.m_sendTime.Month), string.Format("{0:00}", msg.m_sendTime.Day), string.Format("{0:00}", msg.m_sendTime.Hour), string.Format("{0:00}", msg.m_sendTime.Minute));
        
        m_deleteMessage = deleteCB;

        if (totalCnt <= index) return;

        Texture2D mailTexture = MBImageDownload.Instance.GetDefaultProfile();
        
        // The profile URL is derived from the sender's player ID, with the default profile as the
        // fallback texture.
        string playerid = LeaderBoardForKakao.GetFriendInProfileURL(msg.m_playerID);
        
        m_downLoader.RequestProfileFromURLOrCache(m_senderProfile, 128, 128, TextureFormat.RGB565, playerid, mailTexture, true);
    }

    /// <summary>
    /// Picks a format by reward type: money uses the money format with the two-layer amount string,
    /// the landmark reward group uses its own format, and every other type uses the generic one.
    /// Each format gets the item name from the type table, which is empty if the type is missing. A
    /// non-empty rewardmessage overrides all of these, and leading whitespace is trimmed.
    /// </summary>
    string _GetMailDescription(MBRewardInfo reward,string rewardmessage)
    {
        string item_name = string.Empty;
        if (MBGlobal.Instance().mDicItemTypeInfo.ContainsKey((int)reward.itemType))
        {
            FMItemTypeInfo itemTypeInfo = MBGlobal.Instance().mDicItemTypeInfo[(int)reward.itemType];
            
            if (itemTypeInfo != null)
            {
                item_name = itemTypeInfo.strName;
            }
        }

        string reward_description = string.Empty;
        string itemName = item_name;
        if (reward.itemType == MB_SHOP_TYPE_ITEM.INGAME_MONEY)
        {
            reward_description = string.Format(MBText.mail_message_reward_money, itemName, MBUtil.GetMoneyStringTwoLayer(reward.amount));
        }
        else if (PopUpMailBox.GetRewardGroup(reward.itemType) == eREWARDGROUP.kLANDMARK)
        {
            reward_description = string.Format(MBText.mail_message_reward_landmark, itemName, reward.amount.ToString());
        }
        else
        {
            reward_description = string.Format(MBText.mail_message_reward, itemName, reward.amount.ToString());
        }
        
        if (rewardmessage != string.Empty)
        {
            reward_description = rewardmessage;
        }
        
        reward_description = reward_description.TrimStart();

        return reward_description;
    }

    bool IsLandMarkType(MB_SHOP_TYPE_ITEM type)
    {
        if (type == MB_SHOP_TYPE_ITEM.BUILDING_CARD_PACK || type == MB_SHOP_TYPE_ITEM.BUILDING_CARD_PACK_PREMIUM ||
            type == MB_SHOP_TYPE_ITEM.BUILDING_CARD || type == MB_SHOP_TYPE_ITEM.M_BUILDING_CARD_PACK_1 ||
            type == MB_SHOP_TYPE_ITEM.M_BUILDING_CARD_PACK_2 || type == MB_SHOP_TYPE_ITEM.M_BUILDING_CARD_PACK_3 ||
            type == MB_SHOP_TYPE_ITEM.BUILDING_CARD_PACK_LEGEND || type == MB_SHOP_TYPE_ITEM.CHARACTER_CARD_PACK_LEGEND ||
            type == MB_SHOP_TYPE_ITEM.BUILDING_CARD_BY_PARTS || type == MB_SHOP_TYPE_ITEM.BUILDING_PARTS ||
            type == MB_SHOP_TYPE_ITEM.FREE_BUILDING_CARD_PACK || type == MB_SHOP_TYPE_ITEM.FREE_BUILDING_PRIMIUM_CARD_PACK ||
            type == MB_SHOP_TYPE_ITEM.BUILDING_NATION_GROUP1_CARD_PACK || type == MB_SHOP_TYPE_ITEM.BUILDING_NATION_GROUP2_CARD_PACK ||
            type == MB_SHOP_TYPE_ITEM.BUILDING_NATION_GROUP3_CARD_PACK || type == MB_SHOP_TYPE_ITEM.BUILDING_NATION_GROUP4_CARD_PACK)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Pushes the message popup and passes it the message and callback stored by SetMessageData;
    /// both are null if that method never ran on this row.
    /// </summary>
    public void OpenMessage()
    {
        MBUIStateMessage state = new MBUIStateMessage(MessageViewPopup.StateName);
        MessageViewPopup popup = MBUIStateManager.Instance.PushState(state, FM_COMMON_POPUPTYPE.Null) as MessageViewPopup;
        popup.SetData(m_messageInfo, m_deleteMessage);
    }
}
