/*
 * Builds and sends card, deck, mail and message requests as Unity coroutines, then applies each
 * server reply to the shared MBUserInfo singleton. Each request follows one pattern: a
 * JsonWriterWrapper writes an outer object, WriteRequestHeder adds the command name, and a nested
 * payload object follows. The text is converted to bytes and passed to NetCall, whose coroutine is
 * awaited. On success the method updates local state such as the card list, currency, mail lists
 * and counters. OnDone is then called on the response whatever the outcome, so callers who need
 * the result must pass their own response object.
 */
using LitJson;
using SimpleJSON;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public partial class MBNetworkHTTP : MonoBehaviour
{
    /// <summary>
    /// Levels up the main card by consuming material cards, or through a social invite when
    /// priceType is SNS_INVITE. On success the cost is deducted using the caller-supplied price,
    /// not a value from the reply. The main card is then refreshed in place from retdata, so the
    /// same MBInfoCard object stays wherever it is referenced.
    /// </summary>
    public IEnumerator RequestFuncCardLevelUp(MBInfoCard infoCardMain, List<MBInfoCard> listInfoCardSub, MB_SHOP_TYPE_PRICE priceType, int price, List<MBFriendInfo> listFriend, NetResponse result = null)
    {
        JsonWriterWrapper writer = new JsonWriterWrapper();

        writer.WriteObjectStart();
        WriteRequestHeder(writer, "FuncCardLevelUp_v2");

        // Opens the payload object that follows the header; the two WriteObjectEnd calls near the
        // end close it and then the outer object, so starts and ends must stay paired.
        writer.WriteObjectStart();
        writer.WritePair("type", 71);
        writer.WritePair("mycard_id", infoCardMain.m_i64InvenId.ToString());
        writer.WritePair("price_type", (int)priceType);
        // The invite list is written only for SNS_INVITE payments. Friends without socialInfo are
        // skipped, and the same filter is applied after success, so the expiry records match the
        // friends that were sent.
        if (priceType == MB_SHOP_TYPE_PRICE.SNS_INVITE && listFriend != null)
        {
            writer.WritePropertyName("invite_list");
            writer.WriteArrayStart();
            foreach (MBFriendInfo friend in listFriend)
            {
                if (friend.socialInfo == null)
                    continue;

                writer.WriteObjectStart();
                writer.WritePair("sns_uid", friend.socialInfo.UserID);
                writer.WritePair("sns_name", friend.socialInfo.NickName);
                writer.WriteObjectEnd();
            }
            writer.WriteArrayEnd();
        }

        writer.WritePropertyName("material");
        writer.WriteArrayStart();
        // A null material list still produces an empty "material" array. Ids are written as
        // strings, so inventory id 1234 goes out as "1234".
        if (listInfoCardSub != null)
        {
            for (int i = 0; i < listInfoCardSub.Count; ++i)
                writer.Write(listInfoCardSub[i].m_i64InvenId.ToString());
        }
        writer.WriteArrayEnd();

        writer.WriteObjectEnd();

        writer.WriteObjectEnd();

        // A response created here is never handed back, so a caller who wants the outcome has to
        // supply one.
        if (result == null)
            result = new NetResponse();
        yield return StartCoroutine(NetCall(MBUtil.StrToByteArray(writer.ToString()), result, false, false, false));
        if (result.isSuccess())
        {
            // No cost is taken on failure; PayCost takes a double, hence the conversion of the
            // integer price.
            MBUserInfo.Instance.PayCost(priceType, Convert.ToDouble(price));

            infoCardMain.SetData(result.retdata);

            if (priceType == MB_SHOP_TYPE_PRICE.SNS_INVITE && listFriend != null)
            {
                foreach (MBFriendInfo friend in listFriend)
                {
                    if (friend.socialInfo == null)
                        continue;

                    SocialExtension.Instance.m_SocialLogInfo.AddExpireInfo(friend.socialInfo.UserID, friend.socialInfo.NickName);
                }
            }
        }

        // Called after both success and failure, so anything waiting on the response is notified
        // either way.
        result.OnDone();
    }

    /// <summary>
    /// Grade-up request with the same payload layout as the level-up call, but listInfoCardSub must
    /// be non-null because its Count is read without a check. On success the upgraded card is built
    /// as a new MBInfoCard from retdata and exposed as result.m_infoCard. The main card and the
    /// material cards are removed from the user's card list.
    /// </summary>
    public IEnumerator RequestFuncCardGradeUp(MBInfoCard infoCardMain, List<MBInfoCard> listInfoCardSub, MB_SHOP_TYPE_PRICE priceType, int price, List<MBFriendInfo> listFriend, MBCardInfoNetworkResult result = null)
    {
        JsonWriterWrapper writer = new JsonWriterWrapper();

        writer.WriteObjectStart();
        WriteRequestHeder(writer, "FuncGradeUp");

        writer.WriteObjectStart();
        writer.WritePair("type", 71);
        writer.WritePair("mycard_id", infoCardMain.m_i64InvenId.ToString());
        writer.WritePair("price_type", (int)priceType);
        if (priceType == MB_SHOP_TYPE_PRICE.SNS_INVITE && listFriend != null)
        {
            writer.WritePropertyName("invite_list");
            writer.WriteArrayStart();
            foreach (MBFriendInfo friend in listFriend)
            {
                if (friend.socialInfo == null)
                    continue;

                writer.WriteObjectStart();
                writer.WritePair("sns_uid", friend.socialInfo.UserID);
                writer.WritePair("sns_name", friend.socialInfo.NickName);
                writer.WriteObjectEnd();
            }
            writer.WriteArrayEnd();
        }

        writer.WritePropertyName("material");
        writer.WriteArrayStart();
        for (int i = 0; i < listInfoCardSub.Count; ++i)
            writer.Write(listInfoCardSub[i].m_i64InvenId.ToString());
        writer.WriteArrayEnd();

        writer.WriteObjectEnd();

        writer.WriteObjectEnd();

        if (result == null)
        {
            result = new MBCardInfoNetworkResult();
        }
        yield return StartCoroutine(NetCall(MBUtil.StrToByteArray(writer.ToString()), result, false, false, false));
        if (result.isSuccess())
        {
            MBUserInfo.Instance.PayCost(priceType, Convert.ToDouble(price));

            // The new card takes the deck nation and slot index of the card it replaces, so its
            // deck placement carries over; the two flags set above mark it as new.
            result.m_infoCard = new MBInfoCard(result.retdata);
            result.m_infoCard.isNewTag = true;
            result.m_infoCard.tagEventQueueArrangement = true;
            result.m_infoCard.m_deckNation = infoCardMain.m_deckNation;
            result.m_infoCard.m_deckNationSlotIndex = infoCardMain.m_deckNationSlotIndex;
            // List.Remove drops the first element equal to each card and does nothing when there
            // is no match, so cards missing from listCard are ignored.
            MBUserInfo.Instance.listCard.Remove(infoCardMain);
            foreach (MBInfoCard infoCardSub in listInfoCardSub)
                MBUserInfo.Instance.listCard.Remove(infoCardSub);

            if (priceType == MB_SHOP_TYPE_PRICE.SNS_INVITE && listFriend != null)
            {
                foreach (MBFriendInfo friend in listFriend)
                {
                    if (friend.socialInfo == null)
                        continue;

                    SocialExtension.Instance.m_SocialLogInfo.AddExpireInfo(friend.socialInfo.UserID, friend.socialInfo.NickName);
                }
            }

            // The add_point value from the reply is stored on the result for the caller to read.
            result.add_point = result.retdata["add_point"].AsInt;
        }
        result.OnDone();
    }

    /// <summary>
    /// Combined level-and-grade-up. On success the charge comes from the reply's excute_price
    /// rather than the price argument. The new card is read from retdata["card_info"] and takes
    /// over the main card's deck slot. The main card is removed, and the new card is registered
    /// through AddBDCard.
    /// </summary>
    public IEnumerator RequestFuncCardLevelAndGradeUp(MBInfoCard infoCardMain, List<MBInfoCard> listInfoCardSub, MB_SHOP_TYPE_PRICE priceType, int price, List<MBFriendInfo> listFriend, CardLevelAndGradeResponse result = null)
    {
        JsonWriterWrapper writer = new JsonWriterWrapper();

        writer.WriteObjectStart();
        WriteRequestHeder(writer, "FuncCardLevelAndGradeUp");

        writer.WriteObjectStart();
        writer.WritePair("type", 71);
        writer.WritePair("mycard_id", infoCardMain.m_i64InvenId.ToString());
        writer.WritePair("price_type", (int)priceType);
        if (priceType == MB_SHOP_TYPE_PRICE.SNS_INVITE && listFriend != null)
        {
            writer.WritePropertyName("invite_list");
            writer.WriteArrayStart();
            foreach (MBFriendInfo friend in listFriend)
            {
                if (friend.socialInfo == null)
                    continue;

                writer.WriteObjectStart();
                writer.WritePair("sns_uid", friend.socialInfo.UserID);
                writer.WritePair("sns_name", friend.socialInfo.NickName);
                writer.WriteObjectEnd();
            }
            writer.WriteArrayEnd();
        }

        writer.WritePropertyName("material");
        writer.WriteArrayStart();
        for (int i = 0; i < listInfoCardSub.Count; ++i)
            writer.Write(listInfoCardSub[i].m_i64InvenId.ToString());
        writer.WriteArrayEnd();

        writer.WriteObjectEnd();

        writer.WriteObjectEnd();

        if (result == null)
        {
            result = new CardLevelAndGradeResponse();
        }
        yield return StartCoroutine(NetCall(MBUtil.StrToByteArray(writer.ToString()), result, false, false, false));
        if (result.isSuccess())
        {
            double excute_price = result.retdata["excute_price"].AsDouble;
            MBUserInfo.Instance.PayCost(priceType, excute_price);

            MBInfoCard bdCard = new MBInfoCard(result.retdata["card_info"]);
            bdCard.isNewTag = true;
            bdCard.tagEventQueueArrangement = true;
            bdCard.m_deckNation = infoCardMain.m_deckNation;
            bdCard.m_deckNationSlotIndex = infoCardMain.m_deckNationSlotIndex;
            MBUserInfo.Instance.listCard.Remove(infoCardMain);
            MBUserInfo.Instance.AddBDCard(bdCard);

            result.resultBuldingInfo = bdCard;
            // The bonuses come from the reply keys level_bouns and grade_bouns; these key strings
            // must match the reply exactly or the bonuses will not be found.
            result.levelBonus = result.retdata["level_bouns"].AsFloat;
            result.grade_bonus = result.retdata["grade_bouns"].AsInt;
            // Material cards leave the card list only on success; a failed call leaves them and
            // the main card as they were.
            foreach (MBInfoCard infoCardSub in listInfoCardSub)
                MBUserInfo.Instance.listCard.Remove(infoCardSub);

            if (priceType == MB_SHOP_TYPE_PRICE.SNS_INVITE && listFriend != null)
            {
                foreach (MBFriendInfo friend in listFriend)
                {
                    if (friend.socialInfo == null)
                        continue;

                    SocialExtension.Instance.m_SocialLogInfo.AddExpireInfo(friend.socialInfo.UserID, friend.socialInfo.NickName);
                }
            }
        }

        result.OnDone();
    }

    /// <summary>
    /// Sends only the card id and the reset type; the price is not part of the payload. The price
    /// is deducted locally only on success, after which the card reloads its data from the reply.
    /// </summary>
    public IEnumerator RequestFuncCardSkillReset(MBInfoCard infoCardMain, MB_SHOP_TYPE_PRICE priceType, int price, MB_CARD_SKILL_RESET_TYPE eResetType, NetResponse result = null)
    {
        JsonWriterWrapper writer = new JsonWriterWrapper();

        writer.WriteObjectStart();
        WriteRequestHeder(writer, "FuncCardSkillReset");

        writer.WriteObjectStart();
        writer.WritePair("type", 71);
        writer.WritePair("mycard_id", infoCardMain.m_i64InvenId.ToString());
        writer.WritePair("reset_type", (int)eResetType);
        writer.WriteObjectEnd();

        writer.WriteObjectEnd();

        if (result == null)
            result = new NetResponse();
        yield return StartCoroutine(NetCall(MBUtil.StrToByteArray(writer.ToString()), result, false, false, false));
        if (result.isSuccess())
        {
            MBUserInfo.Instance.PayCost(priceType, Convert.ToDouble(price));

            infoCardMain.SetData(result.retdata);
        }

        result.OnDone();
    }

    /// <summary>
    /// Sells one card. Here mycard_id is written as a number, not as a string as in the upgrade
    /// calls. The gold granted comes from the reply's refund_gold, and the card is removed by
    /// reference with List.Remove.
    /// </summary>
    public IEnumerator RequestFuncCardSell(MBInfoCard sellCard, NetResponse result = null)
    {
        JsonWriterWrapper writer = new JsonWriterWrapper();

        writer.WriteObjectStart();
        WriteRequestHeder(writer, "FuncCardSell");

        writer.WriteObjectStart();

        writer.WritePair("mycard_id", sellCard.m_i64InvenId);

        writer.WriteObjectEnd();

        writer.WriteObjectEnd();

        if (result == null)
            result = new NetResponse();
        yield return StartCoroutine(NetCall(MBUtil.StrToByteArray(writer.ToString()), result, false, false, false));
        if (result.isSuccess())
        {
            int refund_gold = result.retdata["refund_gold"].AsInt;

            MBUserInfo.Instance.listCard.Remove(sellCard);

            MBRewardInfo.Reward(MB_SHOP_TYPE_ITEM.GOLD, string.Empty, refund_gold);
        }

        result.OnDone();
    }

    /// <summary>
    /// Batch sell under the same command name, with mycard_id written as an array. Null entries are
    /// skipped in the payload and again in both loops after success.
    /// </summary>
    public IEnumerator RequestFuncCardSell(List<MBInfoCard> sellCardList, NetResponse result = null)
    {
        JsonWriterWrapper writer = new JsonWriterWrapper();

        writer.WriteObjectStart();
        WriteRequestHeder(writer, "FuncCardSell");

        writer.WriteObjectStart();
        writer.WritePropertyName("mycard_id");
        writer.WriteArrayStart();
        for (int i = 0; i < sellCardList.Count; ++i)
        {
            if (sellCardList[i] != null)
                writer.Write(sellCardList[i].m_i64InvenId);
        }
        writer.WriteArrayEnd();

        writer.WriteObjectEnd();

        writer.WriteObjectEnd();

        if (result == null)
            result = new NetResponse();
        yield return StartCoroutine(NetCall(MBUtil.StrToByteArray(writer.ToString()), result, false, false, false));
        if (result.isSuccess())
        {
            // Gold is computed locally per card as (grade + 1) * 50. For example, a card whose
            // grade casts to 2 yields 150 gold, and three such cards make three Reward calls
            // totalling 450.
            for (int i = 0; i < sellCardList.Count; ++i)
            {
                if (sellCardList[i] != null)
                    MBRewardInfo.Reward(MB_SHOP_TYPE_ITEM.GOLD, string.Empty, (((int)sellCardList[i].grade) + 1) * 50);
            }

            // Cards are matched by inventory id, not by reference. The inner break stops at the
            // first match, so each sold card removes at most one entry and the index shift caused
            // by RemoveAt never affects the rest of that scan.
            for (int i = 0; i < sellCardList.Count; ++i)
            {
                for (int j = 0; j < MBUserInfo.Instance.listCard.Count; ++j)
                {
                    if (sellCardList[i] != null && sellCardList[i].m_i64InvenId == MBUserInfo.Instance.listCard[j].m_i64InvenId)
                    {
                        MBUserInfo.Instance.listCard.RemoveAt(j);
                        break;
                    }
                }
            }
        }

        result.OnDone();
    }

    /// <summary>
    /// Saves the deck as an array of [inventory id, deck nation] pairs in slot order. A null slot
    /// is written as [0, 0] so later slots keep their positions; for example, slots A, null, B
    /// become [[idA, nA], [0, 0], [idB, nB]]. On success bdcard_avg_grade replaces nBuildingGrade
    /// and the dependent experience is recomputed.
    /// </summary>
    public IEnumerator RequestFuncSaveDeck(List<MBInfoCard> listCardUsing, NetResponse result = null)
    {
        Debug.Log(MBDebug.TEXT_COLOR.ORANGE, "### RequestFuncSaveDeck");
        JsonWriterWrapper writer = new JsonWriterWrapper();

        writer.WriteObjectStart();
        WriteRequestHeder(writer, "FuncSaveDeck");

        writer.WriteObjectStart();
        writer.WritePair("type", 71);

        writer.WritePropertyName("deck_card");
        writer.WriteArrayStart();

        for (int i = 0; i < listCardUsing.Count; ++i)
        {
            writer.WriteArrayStart();
            writer.Write(listCardUsing[i] != null ? listCardUsing[i].m_i64InvenId : 0L);
            writer.Write(listCardUsing[i] != null ? listCardUsing[i].m_deckNation : 0);
            writer.WriteArrayEnd();
        }
        writer.WriteArrayEnd();

        writer.WriteObjectEnd();

        writer.WriteObjectEnd();

        if (result == null)
            result = new NetResponse();
        // Logs the full request JSON before it is sent.
        Debug.Log5("[SendMsg] " + writer.ToString());
        yield return StartCoroutine(NetCall(MBUtil.StrToByteArray(writer.ToString()), result, false, false, false));
        if (result.isSuccess())
        {
            MBUserInfo.Instance.nBuildingGrade.Val = result.retdata["bdcard_avg_grade"].AsInt;
            MBUserInfo.Instance.UpdateBuildingGradeExp();
        }

        result.OnDone();
    }

    /// <summary>
    /// Same payload and success handling as RequestFuncSaveDeck, sent under the FuncSaveDeck_v2
    /// command and without the logging.
    /// </summary>
    public IEnumerator RequestFuncSaveDeck_v2(List<MBInfoCard> listCardUsing, NetResponse result = null)
    {
        JsonWriterWrapper writer = new JsonWriterWrapper();

        writer.WriteObjectStart();
        WriteRequestHeder(writer, "FuncSaveDeck_v2");

        writer.WriteObjectStart();
        writer.WritePair("type", 71);

        writer.WritePropertyName("deck_card");
        writer.WriteArrayStart();

        for (int i = 0; i < listCardUsing.Count; ++i)
        {
            writer.WriteArrayStart();
            writer.Write(listCardUsing[i] != null ? listCardUsing[i].m_i64InvenId : 0L);
            writer.Write(listCardUsing[i] != null ? listCardUsing[i].m_deckNation : 0);
            writer.WriteArrayEnd();
        }
        writer.WriteArrayEnd();

        writer.WriteObjectEnd();

        writer.WriteObjectEnd();

        if (result == null)
            result = new NetResponse();
        yield return StartCoroutine(NetCall(MBUtil.StrToByteArray(writer.ToString()), result, false, false, false));
        if (result.isSuccess())
        {
            MBUserInfo.Instance.nBuildingGrade.Val = result.retdata["bdcard_avg_grade"].AsInt;
            MBUserInfo.Instance.UpdateBuildingGradeExp();
        }

        result.OnDone();
    }

    /// <summary>
    /// Sends the two card indexes and only signals completion; nothing local is changed here, so
    /// the caller has to apply any outcome from the response.
    /// </summary>
    public IEnumerator RequestFuncCardMix(int mainIdx, int materialIdx, NetResponse result = null)
    {
        JsonWriterWrapper writer = new JsonWriterWrapper();

        writer.WriteObjectStart();
        WriteRequestHeder(writer, "FuncCardMix");

        writer.WriteObjectStart();

        writer.WritePair("buff_card_idx", mainIdx);
        writer.WritePair("material_card_idx", materialIdx);

        writer.WriteObjectEnd();

        writer.WriteObjectEnd();

        if (result == null)
            result = new NetResponse();
        yield return StartCoroutine(NetCall(MBUtil.StrToByteArray(writer.ToString()), result, false, false, false));

        result.OnDone();
    }

    /// <summary>
    /// Reloads both mail boxes. The "basic" array replaces nowMailList and the "social" array
    /// replaces socialList, and each list is cleared first so it mirrors the reply. Both sizes are
    /// stored, and iMailCount becomes basic + social + the iMessageCnt kept from the last message
    /// fetch.
    /// </summary>
    public IEnumerator RequestFuncMail(MB_LANGUAGE lang, NetResponse result = null, bool resetEventQueue = false)
    {
        JsonWriterWrapper writer = new JsonWriterWrapper();
        writer.WriteObjectStart();
        WriteRequestHeder(writer, "FuncMail");

        writer.WriteObjectStart();
        writer.WritePair("language", (int)lang);
        writer.WriteObjectEnd();

        writer.WriteObjectEnd();

        if (result == null)
            result = new NetResponse();
        yield return StartCoroutine(NetCall(MBUtil.StrToByteArray(writer.ToString()), result, false, false, false));
        if (result.isSuccess())
        {
            //일반 mail
            JSONArray list = result.retdata["basic"].AsArray;
            string strUID = string.Empty;
            MBFriendInfo friendInfo = null;

            MBUserInfo.Instance.nowMailList.Clear();
            for (int i = 0; i < list.Count; ++i)
            {
                MBMailInfo mailInfo = new MBMailInfo();
                friendInfo = null;
                mailInfo.mailID = (string)list[i]["mail_id"];
                mailInfo.mail_type = (MAIL_TYPE)list[i]["mail_type"].AsInt;
                mailInfo.reward = new MBRewardInfo();
                mailInfo.reward.itemType = (MB_SHOP_TYPE_ITEM)list[i]["reward_item_type"].AsInt;
                mailInfo.reward.detail = (string)list[i]["reward_detail"];
                mailInfo.reward.amount = list[i]["reward_amount"].AsDouble;
                mailInfo.expire_check = list[i]["expire_check"].AsInt;
                // expire_time arrives as a string; any value that long.TryParse rejects is stored
                // as 0.
                if (!long.TryParse((string)list[i]["expire_time"], out mailInfo.expire_time))
                    mailInfo.expire_time = 0;
                // The message text is copied only for KAKAO_MAIL entries.
                if(mailInfo.mail_type == MAIL_TYPE.KAKAO_MAIL)
                    mailInfo.message = (string)list[i]["message"];
                string strSendUID = (string)list[i]["send_uid"];
                // A send_uid of "0" takes the title from the reply. Any other id is looked up
                // among the loaded friends for the profile URL and nickname. If that lookup fails
                // or the friend has no socialInfo, the sender name and image from the reply are
                // used instead.
                if (strSendUID == "0")
                {
                    mailInfo.title = (string)list[i]["title"];
                }
                else
                {
                    strUID = (string)list[i]["send_uid"];
                    friendInfo = LeaderBoardForKakao.GetKakaoFriendBystrUID(strUID);
                    if (friendInfo != null && friendInfo.socialInfo != null)
                    {
                        mailInfo.sender_profile_url = friendInfo.ProfileURL;
                        mailInfo.GenMessageByUser(friendInfo.socialInfo.NickName, mailInfo.mail_type);
                    }
                    else
                    {
                        mailInfo.sender_profile_url = (string)list[i]["sender_profile_image"];
                        mailInfo.GenMessageByUser((string)list[i]["sender_name"], mailInfo.mail_type);
                    }
                }
                MBUserInfo.Instance.nowMailList.Add(mailInfo);
            }
            MBUserInfo.Instance.iNorMailCnt = MBUserInfo.Instance.nowMailList.Count;

            //소셜 mail
            JSONArray social_list = result.retdata["social"].AsArray;
            strUID = string.Empty;
            friendInfo = null;

            MBUserInfo.Instance.socialList.Clear();
            // Built like the basic list, except the sender id is also kept in senderUID and no
            // message field is read.
            foreach (JSONNode node in social_list)
            {
                MBMailInfo socialInfo = new MBMailInfo();
                friendInfo = null;
                socialInfo.mailID = (string)node["mail_id"];
                socialInfo.mail_type = (MAIL_TYPE)node["mail_type"].AsInt;
                socialInfo.reward = new MBRewardInfo();
                socialInfo.reward.itemType = (MB_SHOP_TYPE_ITEM)node["reward_item_type"].AsInt;
                socialInfo.reward.detail = (string)node["reward_detail"];
                socialInfo.reward.amount = node["reward_amount"].AsDouble;

                socialInfo.expire_check = node["expire_check"].AsInt;
                if (!long.TryParse((string)node["expire_time"], out socialInfo.expire_time))
                    socialInfo.expire_time = 0;
                string strSendUID = (string)node["send_uid"];

                if (strSendUID == "0")
                {
                    socialInfo.title = (string)node["title"];
                }
                else
                {
                    strUID = (string)node["send_uid"];
                    socialInfo.senderUID = strUID;
                    friendInfo = LeaderBoardForKakao.GetKakaoFriendBystrUID(strUID);
                    if (friendInfo != null && friendInfo.socialInfo != null)
                    {
                        socialInfo.sender_profile_url = friendInfo.ProfileURL;
                        socialInfo.GenMessageByUser(friendInfo.socialInfo.NickName, socialInfo.mail_type);
                    }
                    else
                    {
                        socialInfo.sender_profile_url = (string)node["sender_profile_image"];
                        socialInfo.GenMessageByUser((string)node["sender_name"], socialInfo.mail_type);
                    }
                }

                MBUserInfo.Instance.socialList.Add(socialInfo);
            }

            MBUserInfo.Instance.iSocialCnt = MBUserInfo.Instance.socialList.Count;

            // The total is rebuilt from the stored counts, so it comes out the same whichever of
            // this method and RequestFuncMessage ran last.
            MBUserInfo.Instance.iMailCount.Val = MBUserInfo.Instance.iSocialCnt + MBUserInfo.Instance.iNorMailCnt;
            MBUserInfo.Instance.iMailCount.Val += MBUserInfo.Instance.iMessageCnt;
        }

        result.OnDone();
    }

    /// <summary>
    /// Fetches the sent-message list with an empty payload and rebuilds messageList from it. When
    /// send_cnt is present it updates m_MessageCnt. Each entry's create_dt must be a string that
    /// DateTime.Parse accepts under the current culture, or the parse throws.
    /// </summary>
    public IEnumerator RequestFuncMessage(NetResponse result = null, bool resetEventQueue = false)
    {
        JsonWriterWrapper writer = new JsonWriterWrapper();
        writer.WriteObjectStart();
        WriteRequestHeder(writer, "FuncSendMessageList");

        writer.WriteObjectStart();
        writer.WriteObjectEnd();

        writer.WriteObjectEnd();

        if (result == null)
            result = new NetResponse();
        yield return StartCoroutine(NetCall(MBUtil.StrToByteArray(writer.ToString()), result, false, false, false));
        if (result.isSuccess())
        {
            JSONArray list = result.retdata["list"].AsArray;

            if (result.retdata["send_cnt"] != null)
                MBUserInfo.Instance.m_MessageCnt = result.retdata["send_cnt"].AsInt;
           
            string strUID = string.Empty;
            MBUserInfo.Instance.messageList.Clear();

            // readyCount counts only entries whose push_yn is present and equal to 0. That count
            // becomes iMessageCnt and is added into the total below.
            int readyCount = 0;
            for (int i = 0; i < list.Count; ++i)
            {
                MessageInfo messageInfo = new MessageInfo();
                messageInfo.m_idx = list[i]["idx"].AsInt;
                strUID = (string)list[i]["send_uid"];
                messageInfo.m_sendUid = strUID;
                strUID = (string)list[i]["message"];
                messageInfo.m_message = strUID;
                strUID = (string)list[i]["send_nickname"];
                messageInfo.m_senderName = strUID;
                strUID = (string)list[i]["send_player_id"];
                messageInfo.m_playerID = strUID;
                strUID = (string)list[i]["create_dt"];
                messageInfo.m_sendTime = DateTime.Parse(strUID);
                if (list[i]["push_yn"] != null && list[i]["push_yn"].AsInt == 0)
                {
                    messageInfo.m_isReady = list[i]["push_yn"].AsInt == 1;
                    ++readyCount;
                }
                MBUserInfo.Instance.messageList.Add(messageInfo);
            }
            MBUserInfo.Instance.iMessageCnt = readyCount;

            MBUserInfo.Instance.iMailCount.Val = MBUserInfo.Instance.iSocialCnt + MBUserInfo.Instance.iNorMailCnt;
            MBUserInfo.Instance.iMailCount.Val += MBUserInfo.Instance.iMessageCnt;
        }

        result.OnDone();
    }

    /// <summary>
    /// Deletes one message by index. On success only m_MessageCnt is refreshed from send_cnt;
    /// messageList is left as it is, so the list has to be fetched again to reflect the deletion.
    /// </summary>
    public IEnumerator RequestFuncSendMessageDelete(int messageIdx, NetResponse result = null)
    {
        JsonWriterWrapper writer = new JsonWriterWrapper();
        writer.WriteObjectStart();
        WriteRequestHeder(writer, "FuncSendMessageDelete");

        writer.WriteObjectStart();
        writer.WritePair("idx", messageIdx);
        writer.WriteObjectEnd();

        writer.WriteObjectEnd();

        if (result == null)
            result = new NetResponse();
        yield return StartCoroutine(NetCall(MBUtil.StrToByteArray(writer.ToString()), result, false, false, false));
        if (result.isSuccess())
        {
            if (result.retdata["send_cnt"] != null)
                MBUserInfo.Instance.m_MessageCnt = result.retdata["send_cnt"].AsInt;
        }
        result.OnDone();
    }

    /// <summary>
    /// Buys channel goods. Balances in the reply are applied only when its uid equals the current
    /// user's strUID, so a reply for another uid changes no local balance. Entries in iteminfo are
    /// only logged here.
    /// </summary>
    public IEnumerator RequestFuncChannelGoodsBuy(int goods_gametype, int goods_channel, NetResponse result = null)
    {
        JsonWriterWrapper writer = new JsonWriterWrapper();

        writer.WriteObjectStart();
        WriteRequestHeder(writer, "FuncChannelGoodsBuy");

        writer.WriteObjectStart();
        writer.WritePair("goods_gametype", goods_gametype);
        writer.WritePair("goods_channel", goods_channel);
        writer.WriteObjectEnd();

        writer.WriteObjectEnd();

        if (result == null)
            result = new NetResponse();
        yield return StartCoroutine(NetCall(MBUtil.StrToByteArray(writer.ToString()), result, false, false, false));
        if (result.isSuccess())
        {
            string retUID = (string)result.retdata["uid"];
            if (MBUserInfo.Instance.strUID == retUID)
            {
                MBUserInfo.Instance.nDiamond.Val = result.retdata["diamond"].AsInt;
                MBUserInfo.Instance.dGame_Money = result.retdata["g_money"].AsDouble;
                MBUserInfo.Instance.dGame_Safe_Money = result.retdata["g_safe_money"].AsDouble;
                Debug.Log(string.Format("### FuncChannelGoodsBuy, uid:{0} diamond:{1} money:{2} safeMoney:{3}", retUID, MBUserInfo.Instance.nDiamond.Val, MBUserInfo.Instance.dGame_Money, MBUserInfo.Instance.dGame_Safe_Money));
            }

            JSONArray itemArray = result.retdata["iteminfo"].AsArray;
            for (int i = 0; i < itemArray.Count; ++i)
            {
                int itemType = itemArray[i]["item_type"].AsInt;
                double itemAmount = itemArray[i]["item_amount"].AsDouble;
                int isSendMail = itemArray[i]["send_mail"].AsInt;

                Debug.Log(string.Format("### FuncChannelGoodsBuy, [{0}] item_type:{1} item_amount:{2} send_mail:{3}", i, itemType, itemAmount, isSendMail));
            }
        }

        result.OnDone();
    }

    /// <summary>
    /// Sends a message to receiverIdx under the recive_uid key, along with replyIdx and the text.
    /// On success the send count is refreshed and a message_send action log carrying the receiver
    /// id is sent.
    /// </summary>
    public IEnumerator RequestFuncSendMessage(string receiverIdx, int replyIdx, string message, NetResponse result = null)
    {
        JsonWriterWrapper writer = new JsonWriterWrapper();
        writer.WriteObjectStart();
        WriteRequestHeder(writer, "FuncSendMessage");

        writer.WriteObjectStart();

        writer.WritePair("recive_uid", receiverIdx);
        writer.WritePair("reply_idx", replyIdx);
        writer.WritePair("message", message);

        writer.WriteObjectEnd();

        writer.WriteObjectEnd();
        
		if (result == null)
            result = new NetResponse();
        yield return StartCoroutine(NetCall(MBUtil.StrToByteArray(writer.ToString()), result, false, false, false));
        if (result.isSuccess())
        {
            if (result.retdata["send_cnt"] != null)
                MBUserInfo.Instance.m_MessageCnt = result.retdata["send_cnt"].AsInt;

            LogDataForKakao kakaoLog = new LogDataForKakao();
            kakaoLog.actionAttr3 = string.Format("{0}", receiverIdx);
            LogForKakao.SendActionLog(LogForKakao.eActionLog.message_send, kakaoLog);
        }
        result.OnDone();
    }

    /// <summary>
    /// Converts the list to an array and defers to the array overload, so both overloads share one
    /// implementation.
    /// </summary>
    public IEnumerator RequestFuncMailForEventQueue(MB_LANGUAGE lang, List<MB_SHOP_TYPE_ITEM> listType, NetResponse result = null, bool setupIssueList = false)
    {
        yield return StartCoroutine(RequestFuncMailForEventQueue(lang, listType.ToArray(), result, setupIssueList));
    }

    /// <summary>
    /// Fetches mail for the given reward types and rebuilds listMailForEventQueue. The previous
    /// entries are first indexed by mailID; their ids must be unique, since Dictionary.Add throws
    /// on a duplicate key. When setupIssueList is set, each rebuilt mail whose id was not in the
    /// previous list gets tagEventQueue. For example, old ids {a, b} and new ids {b, c} flag only
    /// c.
    /// </summary>
    public IEnumerator RequestFuncMailForEventQueue(MB_LANGUAGE lang, MB_SHOP_TYPE_ITEM[] listType, NetResponse result = null, bool setupIssueList = false)
    {
        JsonWriterWrapper writer = new JsonWriterWrapper();
        writer.WriteObjectStart();
        WriteRequestHeder(writer, "FuncMailForEventQueue");

        writer.WriteObjectStart();
        writer.WritePair("language", (int)lang);

        writer.WritePropertyName("type");
        writer.WriteArrayStart();
        foreach (MB_SHOP_TYPE_ITEM mailType in listType)
            writer.Write((int)mailType);
        writer.WriteArrayEnd();

        writer.WriteObjectEnd();

        writer.WriteObjectEnd();

        if (result == null)
            result = new NetResponse();
        yield return StartCoroutine(NetCall(MBUtil.StrToByteArray(writer.ToString()), result, false, false, false));
        if (result.isSuccess())
        {
            Dictionary<string, MBMailInfo> mailInfo = new Dictionary<string, MBMailInfo>(MBUserInfo.Instance.listMailForEventQueue.Count);
            for (int i = 0; i < MBUserInfo.Instance.listMailForEventQueue.Count; ++i)
                mailInfo.Add(MBUserInfo.Instance.listMailForEventQueue[i].mailID, MBUserInfo.Instance.listMailForEventQueue[i]);
            MBUserInfo.Instance.listMailForEventQueue.Clear();

            // When present, mail_total_cnt overwrites the total directly instead of summing the
            // separate counts.
            if (result.retdata["mail_total_cnt"] != null)
                MBUserInfo.Instance.iMailCount.Val = result.retdata["mail_total_cnt"].AsInt;

            JSONArray list = result.retdata["mail_list"].AsArray;

            foreach (JSONNode node in list)
            {
                MBMailInfo mailForEventQueue = new MBMailInfo();
                mailForEventQueue.mailID = (string)node["mail_id"];
                mailForEventQueue.reward = new MBRewardInfo();
                mailForEventQueue.reward.itemType = (MB_SHOP_TYPE_ITEM)node["reward_item_type"].AsInt;
                mailForEventQueue.reward.amount = node["reward_amount"].AsInt;
                mailForEventQueue.reward.detail = (string)node["reward_detail"];
                // reward_detail_2 is handed to SetBuildingData as a raw JSON node.
                mailForEventQueue.reward.SetBuildingData(node["reward_detail_2"]);
                if (!long.TryParse((string)node["expire_time"], out mailForEventQueue.expire_time))
                    mailForEventQueue.expire_time = 0;

                MBUserInfo.Instance.listMailForEventQueue.Add(mailForEventQueue);
            }

            if (setupIssueList)
            {
                for (int i = 0; i < MBUserInfo.Instance.listMailForEventQueue.Count; ++i)
                {
                    MBMailInfo newMail = MBUserInfo.Instance.listMailForEventQueue[i];
                    if (newMail != null && newMail.reward != null && !mailInfo.ContainsKey(newMail.mailID))
                        newMail.tagEventQueue = true;
                }
            }
        }

        result.OnDone();
    }

    /// <summary>
    /// Wraps a single mail in a one-element list and defers to the list overload, passing every
    /// other argument through unchanged.
    /// </summary>
    public IEnumerator RequestFuncMailReward(MBMailInfo mail, Container<List<MBInfoCard>> bdCards, Container<List<MBInfoCharacterData>> chaCards, Container<List<FMNationSkillServerData>> skills, bool applyEventQueue = false, MailResponse result = null, FM_MailType eMailType = FM_MailType.Normal)
    {
        List<MBMailInfo> mailInfoList = new List<MBMailInfo>();
        mailInfoList.Add(mail);
        yield return StartCoroutine(RequestFuncMailReward(mailInfoList, bdCards, chaCards, skills, applyEventQueue, result, eMailType));
    }
}
