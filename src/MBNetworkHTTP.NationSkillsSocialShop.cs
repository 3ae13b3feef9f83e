/*
 * Sends game-server requests as coroutines and applies the replies to shared client state: nation
 * card upgrade, sale and deck size, game friends, social messages and invites, the social log,
 * design data and shop contents. Each request builds a JSON body with an outer object that holds
 * the header from WriteRequestHeder and an inner object that holds the call's parameters. It then
 * yields on NetCall with the encoded text and a NetResponse. On isSuccess it copies fields from
 * retdata into singletons such as MBUserInfo.Instance, MBGlobal.Instance() and
 * SocialExtension.Instance, and most paths end with result.OnDone. The SNS message overloads split
 * the work by message type, and the SocialUser overload forwards to the single-friend one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

public partial class MBNetworkHTTP : MonoBehaviour
{
    /// <summary>
    /// (Nation Card) : 재료 카드로 등급 업.
    /// </summary>
    public IEnumerator RequestFuncNationItemGradelUp(List<int> material_item_idx, Container<int> errorCode = null, NetResponse result = null)
    {
        // The body nests two objects: the header goes in the outer one and this call's parameters
        // in the inner one. The two WriteObjectEnd calls at the end close the inner object first
        // and then the outer one. Removing either call leaves the text unbalanced.
        JsonWriterWrapper writer = new JsonWriterWrapper();
        writer.WriteObjectStart();
        WriteRequestHeder(writer, "FuncNationItemGradeUp");
        writer.WriteObjectStart();
        writer.WritePropertyName("arr_material_nation_item_idx");
        writer.WriteArrayStart();
        // Each material index becomes one array element. An empty list sends an empty array.
        for (int i = 0; i < material_item_idx.Count; ++i)
        {
            writer.Write(material_item_idx[i]);
        }

        writer.WriteArrayEnd();
        writer.WriteObjectEnd();
        writer.WriteObjectEnd();

        // A caller can pass its own NetResponse and read retcode or retdata after the coroutine
        // ends. Otherwise a local one is made, and the reply reaches only the shared user data.
        if (result == null) result = new NetResponse();

        // This replaces any ignoreRetcodes array already set on a caller's NetResponse. The codes
        // reach NetCall through result, and the real code is still reported through errorCode.
        result.ignoreRetcodes = new int[]
        {
            1210,
            1215,
            1217,
            1218,
            1220
        };

        // Execution pauses here until NetCall finishes, so everything below reads a response that
        // is already filled in.
        yield return StartCoroutine(NetCall(MBUtil.StrToByteArray(writer.ToString()), result));

        // errorCode is written on failure as well as success, so a caller can branch on any of the
        // listed retcodes.
        if (errorCode != null) errorCode.contents = result.retcode;

        if (result.isSuccess())
        {
            // New or changed items are applied before deletions. Each array is null-checked, so a
            // reply without one of the keys leaves that part of the user data untouched.
            var arrJsonNewNationItemList = result.retdata["new_nation_item"].AsArray;

            if(arrJsonNewNationItemList != null)
            {
                MBUserInfo.Instance.SetNationSkillServerData_Update(arrJsonNewNationItemList);
            }

            var arrDeleteIndexList = result.retdata["delete_idx_list"].AsArray;

            if(arrDeleteIndexList != null)
            {
                MBUserInfo.Instance.SetNationSkillServerData_Remove(arrDeleteIndexList);
            }
        }

        // OnDone runs on both success and failure, after the shared nation skill data has been
        // updated.
        result.OnDone();
    }

    /// <summary>
    /// Card Delete from User Havest Cards
    /// (Nation Card) : 맴버에서 카드 삭제.
    /// </summary>
    public IEnumerator RequestFuncNationItemSell(List<int> arr_sell_idx, NetResponse result = null)
    {
        JsonWriterWrapper writer = new JsonWriterWrapper();
        writer.WriteObjectStart();
        WriteRequestHeder(writer, "FuncNationItemSell");
        writer.WriteObjectStart();
        writer.WritePropertyName("arr_sell_idx");
        writer.WriteArrayStart();

        // Each index to sell becomes one array element. Sending an empty list still makes the
        // request.
        for (int i = 0; i < arr_sell_idx.Count; ++i)
        {
            writer.Write(arr_sell_idx[i]);
        }
        writer.WriteArrayEnd();
        writer.WriteObjectEnd();
        writer.WriteObjectEnd();

        if (result == null) result = new NetResponse();

        yield return StartCoroutine(NetCall(MBUtil.StrToByteArray(writer.ToString()), result));

        if (result.isSuccess())
        {
            int nRewardType = result.retdata["reward_type"].AsInt;
            int nRewardPrice = result.retdata["reward_price"].AsInt;

            Debug.Log(string.Format("## reward_type:{0} reward_price:{1}", nRewardType, nRewardPrice));

            // The cash display is refreshed with the reward type and amount the server reports,
            // before the sold cards are removed locally.
            MBTopInfomation.Instance.RefreshCashes(nRewardType, nRewardPrice);

            // Cards are removed by the indices the server returns in delete_idx_list, not by the
            // indices that were sent. If the key is absent, nothing is removed.
            var arrDeleteIndexList = result.retdata["delete_idx_list"].AsArray;

            if (arrDeleteIndexList != null)
            {
                MBUserInfo.Instance.SetNationSkillServerData_Remove(arrDeleteIndexList);
            }
        }

        result.OnDone();
    }

    /// <summary>
    /// (Nation Card) : 덱 크기 확장.
    /// </summary>
    public IEnumerator RequestFuncNationItemAddDeckSize(Container<int> errorCode = null, NetResponse result = null)
    {
        // The body carries only the header and an empty parameter object, so the server alone
        // decides the new size.
        JsonWriterWrapper writer = new JsonWriterWrapper();
        writer.WriteObjectStart();
        WriteRequestHeder(writer, "FuncNationItemAddDeckSize");
        writer.WriteObjectStart();
        writer.WriteObjectEnd();
        writer.WriteObjectEnd();

        if (result == null) result = new NetResponse();
        // As in the grade-up call, this overwrites any ignoreRetcodes on a passed-in result, here
        // with a single code.
        result.ignoreRetcodes = new int[]
        {
           1223
        };

        yield return StartCoroutine(NetCall(MBUtil.StrToByteArray(writer.ToString()), result));

        if (errorCode != null) errorCode.contents = result.retcode;

        if (result.isSuccess())
        {
            // The deck size is replaced with the server's value rather than incremented locally.
            MBUserInfo.Instance.m_nationskill_deck_size = (int)result.retdata["deck_size"].AsInt;
        }

        result.OnDone();
    }

    /// <summary>
    /// Sends the player's app friend IDs and rebuilds MBUserInfo.listGameFriends from the returned
    /// friendlist. Each returned entry is matched back to a SocialUser by its sns_uid.
    /// </summary>
    public IEnumerator RequestFuncSNSFriend(List<SocialUser> appFriends, List<SocialUser> SocialUsers, NetResponse result = null)
    {
        Debug.Log1("RequestFuncSNSFriend");
        JsonWriterWrapper writer = new JsonWriterWrapper();
        MBUserInfo myInfo = MBUserInfo.Instance;
        writer.WriteObjectStart();
        WriteRequestHeder(writer, "FuncSNSFriend");
        writer.WriteObjectStart();

        // Without socialInfo, sns_type falls back to 0 and the four k and nz fields below are left
        // out entirely. The server then gets a body with fewer keys.
        if (MBUserInfo.Instance.socialInfo != null)
        {
            writer.WritePair("sns_type", (int)MBUserInfo.Instance.socialInfo.socialType);
        }
        else
        {
            writer.WritePair("sns_type", 0);
        }

        if (myInfo.socialInfo != null)
        {
            writer.WritePair("kUuid", myInfo.socialInfo.kUuid);
            writer.WritePair("kServiceId", myInfo.socialInfo.kserviceUserId);
            writer.WritePair("kAccessToken", myInfo.socialInfo.kAccessToken);
            writer.WritePair("nzPlayerId", myInfo.socialInfo.NzPlayerId);
        }

        writer.WritePropertyName("app_friends");
        writer.WriteArrayStart();
        for (int i = 0; i < appFriends.Count; ++i)
        {
            SocialUser friend = appFriends[i];
            // Friends whose UserID is null or empty are left out, so the array holds only IDs that
            // can be matched later. A null element in appFriends would throw here.
            if (!string.IsNullOrEmpty(friend.UserID))
            {
                writer.Write(friend.UserID);
            }
        }
        writer.WriteArrayEnd();

        writer.WritePropertyName("social_friends");
        writer.WriteArrayStart();
        writer.WriteArrayEnd();
        writer.WriteObjectEnd();
        writer.WriteObjectEnd();

        if (result == null) result = new NetResponse();

        yield return StartCoroutine(NetCall(MBUtil.StrToByteArray(writer.ToString()), result));

        if (result.isSuccess())
        {
            // The friend list is cleared only after a successful response, so a failed call keeps
            // the previous friends.
            MBUserInfo.Instance.listGameFriends.Clear();

            JSONArray arrFriendList = result.retdata["friendlist"].AsArray;

            for (int i = 0; i < arrFriendList.Count; ++i)
            {
                JSONNode friendNode = arrFriendList[i];

                // An entry is skipped if it is missing, if its string form is the JSON literal
                // null, or if it has no uid or an empty uid.
                if (friendNode == null || friendNode.Value == null || friendNode == "null" || friendNode["uid"] == null || friendNode["uid"].Value.Length == 0)
                {
                    continue;
                }

                MBFriendInfo userInfo = new MBFriendInfo();
                string strSnsUid = (string)friendNode["sns_uid"];

                // Linear search for the app friend whose UserID equals sns_uid. The first match is
                // attached and the search stops. With no match, SetSocialUser is never called for
                // this entry.
                foreach (SocialUser appFriend in appFriends)
                {
                    if (appFriend == null || appFriend.UserID == null)
                    {
                        continue;
                    }

                    if (appFriend.UserID.Equals(strSnsUid))
                    {
                        userInfo.SetSocialUser(appFriend);
                        break;
                    }
                }

                userInfo.strUID = (string)friendNode["uid"];
                // The friendRequestTimeRecord entry for this uid is removed before the duplicate
                // check, so it is dropped even when the entry is then skipped as a duplicate.
                MBUserInfo.Instance.friendRequestTimeRecord.Remove(userInfo.strUID);

                if (string.IsNullOrEmpty(userInfo.strUID))
                {
                    continue;
                }

                // If the server repeats a uid, the first occurrence wins and later ones are
                // skipped before any field is parsed. Find calls Equals on each stored strUID,
                // which is safe because every entry added here has a non-empty uid.
                MBFriendInfo existFriend = MBUserInfo.Instance.listGameFriends.Find(obj => obj.strUID.Equals(userInfo.strUID));

                if (existFriend != null)
                {
                    continue;
                }

                userInfo.strNickname = (string)friendNode["nickname"];
                userInfo.dScore = friendNode["score"].AsDouble;
                userInfo.strProfileUrl = (string)friendNode["profile_url"];
                // The timestamps arrive as strings. TryParse sets the field to 0 when the text is
                // missing or not a number, so one bad value does not stop the loop.
                long.TryParse((string)friendNode["energy_send_time"], out userInfo.lSendEnergyTimeStamp);
                long.TryParse((string)friendNode["help_send_time"], out userInfo.lSendHelpTimeStamp);
                long.TryParse((string)friendNode["wake_send_time"], out userInfo.lSendWakeTimeStamp);
                userInfo.bDormant = friendNode["dormant"].AsBool;

                MBUserInfo.Instance.listGameFriends.Add(userInfo);
            }
        }

        result.OnDone();
    }

    /// <summary>
    /// Wraps a bare SocialUser in an MBFriendInfo whose strUID is "-1" and forwards it to the
    /// single-friend overload. It therefore gets that overload's early exit for REQUEST and INVITE,
    /// and "-1" is what goes out as receiver_uid.
    /// </summary>
    public IEnumerator RequestFuncSNSMessageLog(SocialUser receiver, MB_SNS_MESSAGE_TYPE msgType, int push_onoff, NetResponse result = null)
    {
        MBFriendInfo info = new MBFriendInfo();
        info.SetSocialUser(receiver);
        info.strUID = "-1";

        yield return StartCoroutine(RequestFuncSNSMessageLog(info, msgType, push_onoff, result));
    }

    public IEnumerator RequestFuncSNSMessageLogForInvite(List<SocialUser> receivers, NetResponse result = null)
    {
        JsonWriterWrapper writer = new JsonWriterWrapper();
        writer.WriteObjectStart();
        WriteRequestHeder(writer, "FuncSNSMessageLog");
        writer.WriteObjectStart();

        if (MBUserInfo.Instance.socialInfo != null)
        {
            writer.WritePair("sns_uid", MBUserInfo.Instance.socialInfo.UserID);
            writer.WritePair("sns_type", (int)MBUserInfo.Instance.socialInfo.socialType);
        }
        else
        {
            writer.WritePair("sns_uid", 0);
            writer.WritePair("sns_type", 0);
        }

        writer.WritePropertyName("invite_list");
        writer.WriteArrayStart();
        foreach (SocialUser receiver in receivers)
        {
            if (receiver == null)
            {
                continue;
            }

            writer.WriteObjectStart();
            // The invitee identifier depends on the build's base social type: Facebook sends
            // InviteToken, and any other type sends kUuid. Both go under the key sns_uid.
            if (SocialExtension.BASE_SOCIAL_TYPE == SocialType.Facebook)
            {
                writer.WritePair("sns_uid", receiver.InviteToken);
            }
            else
            {
                writer.WritePair("sns_uid", receiver.kUuid);
            }
            writer.WritePair("sns_name", receiver.NickName);
            writer.WriteObjectEnd();
        }
        writer.WriteArrayEnd();

        // message_type is sent as 0 here rather than taken from an MB_SNS_MESSAGE_TYPE value.
        writer.WritePair("message_type", 0);
        writer.WriteObjectEnd();
        writer.WriteObjectEnd();

        if (result == null) result = new NetResponse();

        yield return StartCoroutine(NetCall(MBUtil.StrToByteArray(writer.ToString()), result));

        if (result.isSuccess())
        {
            // The count arrives as a string. Convert.ToInt32 turns null into 0 and throws on text
            // that is not a number.
            MBUserInfo.Instance.iCountInvite.Val = Convert.ToInt32((string)result.retdata["total_invite_count"]);

            // A mail count refresh starts without being waited on only when the running total is
            // exactly 10, 20 or 30. For example, 20 starts it and 21 does not.
            switch (MBUserInfo.Instance.iCountInvite.Val)
            {
                case 10:
                case 20:
                case 30:
                    StartCoroutine(RequestFuncTotalMailCount(null));
                    break;
            }

            // Each invitee is recorded in the social log keyed by its UserID, which is not
            // necessarily the InviteToken or kUuid sent above.
            foreach (SocialUser receiver in receivers)
            {
                if (receiver == null)
                {
                    continue;
                }

                SocialExtension.Instance.m_SocialLogInfo.AddExpireInfo(receiver.UserID, receiver.NickName);
            }
        }

        result.OnDone();
    }

    public IEnumerator RequestFuncSNSMessageLog(List<MBFriendInfo> receivers, MB_SNS_MESSAGE_TYPE msgType, int push_onoff, NetResponse result = null)
    {
        // This list overload handles only REQUEST and INVITE. Any other type returns at once, with
        // no request and no OnDone call.
        if (msgType != MB_SNS_MESSAGE_TYPE.REQUEST && msgType != MB_SNS_MESSAGE_TYPE.INVITE)
        {
            yield break;
        }

        JsonWriterWrapper writer = new JsonWriterWrapper();
        writer.WriteObjectStart();
        WriteRequestHeder(writer, "FuncSNSMessageLog");
        writer.WriteObjectStart();

        if (MBUserInfo.Instance.socialInfo != null)
        {
            writer.WritePair("sns_uid", MBUserInfo.Instance.socialInfo.UserID);
            writer.WritePair("sns_type", (int)MBUserInfo.Instance.socialInfo.socialType);
        }
        else
        {
            writer.WritePair("sns_uid", 0);
            writer.WritePair("sns_type", 0);
        }

        // INVITE sends objects holding each receiver's social UserID and NickName, and skips
        // receivers without socialInfo. REQUEST sends only each receiver's game uid string and
        // skips none.
        if (msgType == MB_SNS_MESSAGE_TYPE.INVITE)
        {
            writer.WritePropertyName("invite_list");
            writer.WriteArrayStart();
            foreach (MBFriendInfo receiver in receivers)
            {
                if (receiver.socialInfo == null)
                {
                    continue;
                }

                writer.WriteObjectStart();
                writer.WritePair("sns_uid", receiver.socialInfo.UserID);
                writer.WritePair("sns_name", receiver.socialInfo.NickName);
                writer.WriteObjectEnd();
            }
            writer.WriteArrayEnd();
        }
        else if (msgType == MB_SNS_MESSAGE_TYPE.REQUEST)
        {
            writer.WritePropertyName("request_list");
            writer.WriteArrayStart();
            foreach (MBFriendInfo receiver in receivers)
            {
                writer.Write(receiver.strUID);
            }
            writer.WriteArrayEnd();
        }

        // message_type is the enum's integer value, and push_onoff is passed through unchanged.
        writer.WritePair("message_type", (int)msgType);
        writer.WritePair("push_onoff", push_onoff);
        writer.WriteObjectEnd();
        writer.WriteObjectEnd();

        if (result == null) result = new NetResponse();

        yield return StartCoroutine(NetCall(MBUtil.StrToByteArray(writer.ToString()), result));

        if (result.isSuccess())
        {
            // msgtime is parsed for both types but used only for REQUEST, where it becomes every
            // receiver's lSendHelpTimeStamp.
            long lMsgTime = Convert.ToInt64((string)result.retdata["msgtime"]);

            if (msgType == MB_SNS_MESSAGE_TYPE.INVITE)
            {
                MBUserInfo.Instance.iCountInvite.Val = Convert.ToInt32((string)result.retdata["total_invite_count"]);

                // Same thresholds as the invite-list call: totals of exactly 10, 20 or 30 start a
                // mail count refresh.
                switch (MBUserInfo.Instance.iCountInvite.Val)
                {
                    case 10:
                    case 20:
                    case 30:
                        StartCoroutine(RequestFuncTotalMailCount(null));
                        break;
                }

                foreach (MBFriendInfo receiver in receivers)
                {
                    if (receiver.socialInfo == null)
                    {
                        continue;
                    }

                    // Only receivers with socialInfo are recorded, the same ones that were put in
                    // invite_list.
                    SocialExtension.Instance.m_SocialLogInfo.AddExpireInfo(receiver.socialInfo.UserID, receiver.socialInfo.NickName);
                }
            }
            else if (msgType == MB_SNS_MESSAGE_TYPE.REQUEST)
            {
                for (int i = 0; i < receivers.Count; ++i)
                {
                    receivers[i].lSendHelpTimeStamp = lMsgTime;
                }
            }

            // Rewards in the response go to MBRewardInfo.RewardArray for both INVITE and REQUEST.
            JSONArray arrReward = result.retdata["reward"].AsArray;
            MBRewardInfo.RewardArray(arrReward);
        }

        result.OnDone();
    }

    public IEnumerator RequestFuncSNSMessageLog(MBFriendInfo receiver, MB_SNS_MESSAGE_TYPE msgType, int push_onoff, NetResponse result = null)
    {
        // This overload covers every type except REQUEST and INVITE. It returns for those two
        // without a request or an OnDone call, and for SEND and WAKE it writes the server time
        // back onto the receiver object.
        if (msgType == MB_SNS_MESSAGE_TYPE.REQUEST || msgType == MB_SNS_MESSAGE_TYPE.INVITE)
        {
            yield break;
        }

        JsonWriterWrapper writer = new JsonWriterWrapper();
        writer.WriteObjectStart();
        WriteRequestHeder(writer, "FuncSNSMessageLog");
        writer.WriteObjectStart();

        if (MBUserInfo.Instance.socialInfo != null)
        {
            writer.WritePair("sns_uid", MBUserInfo.Instance.socialInfo.UserID);
            writer.WritePair("sns_type", (int)MBUserInfo.Instance.socialInfo.socialType);
        }
        else
        {
            writer.WritePair("sns_uid", 0);
            writer.WritePair("sns_type", 0);
        }

        if (receiver.socialInfo != null)
        {
            string strReceiverSnsUid = receiver.socialInfo.UserID;
            // A leading '-' is stripped from the receiver's social UserID, so "-123" goes out as
            // "123". A null or empty ID is sent unchanged.
            if (strReceiverSnsUid != null && strReceiverSnsUid.Length > 0 && strReceiverSnsUid[0] == '-')
            {
                strReceiverSnsUid = strReceiverSnsUid.Substring(1);
            }
            writer.WritePair("receiver_sns_uid", strReceiverSnsUid);
        }
        else
        {
            // Without socialInfo, receiver_sns_uid is written as the number 0 instead of a string.
            writer.WritePair("receiver_sns_uid", 0);
        }

        writer.WritePair("receiver_uid", receiver.strUID);
        writer.WritePair("message_type", (int)msgType);
        writer.WritePair("push_onoff", push_onoff);
        writer.WriteObjectEnd();
        writer.WriteObjectEnd();

        if (result == null) result = new NetResponse();

        yield return StartCoroutine(NetCall(MBUtil.StrToByteArray(writer.ToString()), result));

        if (result.isSuccess())
        {
            long lMsgTime = Convert.ToInt64((string)result.retdata["msgtime"]);

            // SEND sets the energy timestamp and WAKE sets the wake timestamp. Other types set no
            // timestamp.
            if (msgType == MB_SNS_MESSAGE_TYPE.SEND)
            {
                receiver.lSendEnergyTimeStamp = lMsgTime;
            }
            else if (msgType == MB_SNS_MESSAGE_TYPE.WAKE)
            {
                receiver.lSendWakeTimeStamp = lMsgTime;
            }

            JSONArray arrReward = result.retdata["reward"].AsArray;
            MBRewardInfo.RewardArray(arrReward);

            if (msgType == MB_SNS_MESSAGE_TYPE.SEND)
            {
                // needToSync is raised for every successful SEND, before send_result is looked at.
                MBFriendMissionManager.needToSync = true;

                int nSendResult = result.retdata["send_result"].AsInt;

                // A send_result of 1 stores the remaining daily send count and shows a popup with
                // the nickname and that count. A result of 3 shows the failure popup, and any
                // other value shows nothing. For every value except 1 the coroutine stops here,
                // before result.OnDone.
                if (nSendResult == 1)
                {
                    MBMainFrame.s_nTodaySendTicketCount = result.retdata["day_remain_energy_send_cnt"].AsInt;

                    MBFriendInfo kakaoFriend = LeaderBoardForKakao.GetKakaoFriend(receiver);
                    // The nickname shown comes from the matching Kakao friend's social info when
                    // GetKakaoFriend finds one, and otherwise from the receiver's own strNickname.
                    string strNickname = kakaoFriend == null ? receiver.strNickname : kakaoFriend.socialInfo.NickName;

                    MBUIStateManager.Instance.PushPopupBasic1BtnOk(MBText.popup_lack_friendpoint_title, string.Format(MBText.popup_friendpoint_request_txt, strNickname, MBMainFrame.s_nTodaySendTicketCount), true);
                }
                else
                {
                    if (nSendResult == 3)
                    {
                        MBUIStateManager.Instance.PushPopupBasic1BtnOk(MBText.popup_lack_friendpoint_title, MBText.popup_friendpoint_fail_txt, true);
                    }
                    yield break;
                }
            }
        }

        result.OnDone();
    }

    /// <summary>
    /// Fetches the social log settings, builds a fresh SocialLogInfo and replaces
    /// SocialExtension.Instance.m_SocialLogInfo with it as a whole.
    /// </summary>
    public IEnumerator RequestSNSSocialLog(NetResponse result = null)
    {
        JsonWriterWrapper writer = new JsonWriterWrapper();
        writer.WriteObjectStart();
        WriteRequestHeder(writer, "FuncSNSSocialLog");
        writer.WriteObjectStart();
        writer.WriteObjectEnd();
        writer.WriteObjectEnd();

        if (result == null) result = new NetResponse();

        yield return StartCoroutine(NetCall(MBUtil.StrToByteArray(writer.ToString()), result));

        if (result.isSuccess())
        {
            // All fields go into a new object that is assigned only at the end, so an exception
            // from a Convert call partway through leaves the previous SocialLogInfo in place.
            SocialLogInfo socialLogInfo = new SocialLogInfo();
            socialLogInfo.m_PerFriend = result.retdata["per_friend"].AsInt;
            socialLogInfo.m_bShowBuildMix = result.retdata["b_level"].AsBool;
            socialLogInfo.m_bShowBuildUpgrade = result.retdata["b_grade"].AsBool;
            socialLogInfo.m_bShowCharacterLevelup = result.retdata["c_level"].AsBool;
            socialLogInfo.m_bShowCharacterMix = result.retdata["c_grade"].AsBool;
            // Key names must match the server's response exactly, including ingame_itme and the
            // exprie_ keys below. Changing the spelling here alone would stop those fields from
            // loading.
            socialLogInfo.m_bShowIngameItem = result.retdata["ingame_itme"].AsBool;
            socialLogInfo.m_lExpireTime = Convert.ToInt64((string)result.retdata["exprie_time"]);

            JSONArray arrExpireList = result.retdata["exprie_list"].AsArray;
            if (arrExpireList != null)
            {
                foreach (JSONNode expireNode in arrExpireList)
                {
                    socialLogInfo.AddExpireInfo((string)expireNode["sns_uid"], (string)expireNode["sns_user_name"]);
                }
            }

            // The three cooldowns arrive as strings and are converted to long. Convert.ToInt64
            // throws on text that is not a number.
            socialLogInfo.m_lSendEnergyTime = Convert.ToInt64((string)result.retdata["send_energy_cooltime"]);
            socialLogInfo.m_lWakeEnergyTime = Convert.ToInt64((string)result.retdata["send_wake_cooltime"]);
            socialLogInfo.m_lHelpEnergyTime = Convert.ToInt64((string)result.retdata["send_help_cooltime"]);

            SocialExtension.Instance.m_SocialLogInfo = socialLogInfo;
        }

        result.OnDone();
    }

    public IEnumerator RequestFuncDesignData(NetResponse result = null)
    {
        JsonWriterWrapper writer = new JsonWriterWrapper();
        writer.WriteObjectStart();
        WriteRequestHeder(writer, "FuncDesignData");
        writer.WriteObjectStart();
        writer.WriteObjectEnd();
        writer.WriteObjectEnd();

        if (result == null) result = new NetResponse();

        yield return StartCoroutine(NetCall(MBUtil.StrToByteArray(writer.ToString()), result));

        if (result.isSuccess())
        {
            // All of retdata goes to MBDesignData.SetData first, and item_type_info is then
            // handled separately.
            MBDesignData.SetData(result.retdata);

            JSONArray arrItemTypeInfo = result.retdata["item_type_info"].AsArray;
            if (arrItemTypeInfo != null)
            {
                // The dictionary is cleared and refilled only when item_type_info is present.
                // Dictionary.Add throws on a repeated nType, which stops the refill partway.
                MBGlobal.Instance().mDicItemTypeInfo.Clear();
                for (int i = 0; i < arrItemTypeInfo.Count; ++i)
                {
                    FMItemTypeInfo itemTypeInfo = new FMItemTypeInfo(arrItemTypeInfo[i]);
                    MBGlobal.Instance().mDicItemTypeInfo.Add(itemTypeInfo.nType, itemTypeInfo);
                }
            }
        }

        result.OnDone();
    }

    /// <summary>
    /// Clears the cached lists for one shop position and sets its loaded flag. It then requests
    /// that shop's items and rebuilds the lists, the history and the in-app product map from the
    /// reply.
    /// </summary>
    public IEnumerator RequestFuncShopInfo(MB_SHOP_POSITION eShopID, NetResponse result = null, bool bInitializePurchasing = false)
    {
        // Purchasing is initialized only in non-free builds, and only when the caller asks for it.
        if (!MBBuildSetting.IS_FREE_SHOP && bInitializePurchasing)
        {
            FMIAPManager.Instance().InitializePurchasing();
        }

        var global = MBGlobal.Instance();

        // The lists are cleared before the request is sent, so code that reads them during the
        // wait sees them empty. On failure they stay empty, with the flag set here already in
        // place.
        switch (eShopID)
        {
            case MB_SHOP_POSITION.MAIN_MENU:
                global.mListShopGold.Clear();
                global.mListShopDiamond.Clear();
                global.mListShopEnergy.Clear();
                global.mListShopTicket.Clear();
                global.mListInvenItem.Clear();
                global.m_isShopDataOnMainMenu = true;
                break;
            case MB_SHOP_POSITION.CHARACTER_SHOP:
                global.mListShopCharacterPack.Clear();
                global.m_isShopDataOnCharacterPack = true;
                break;
            case MB_SHOP_POSITION.BUILDING_SHOP:
                global.mListShopBuildingPack.Clear();
                global.m_isShopDataOnBuildingPack = true;
                break;
            case MB_SHOP_POSITION.DICE_SHOP:
                global.mListShopDice.Clear();
                global.m_isShopDataOnDice = true;
                break;
            case MB_SHOP_POSITION.IN_GAME:
                global.mListShopItem.Clear();
                global.m_isShopDataOnInGameItem = true;
                break;
            case MB_SHOP_POSITION.PACKAGE_ITEM:
                global.mListPackageItem.Clear();
                global.m_isShopDataOnPackageItem = true;
                break;
            case MB_SHOP_POSITION.FREE_CHARACTER_SHOP:
                global.mListShopFreeCharacterPack.Clear();
                global.m_isShopDataOnFreeCharacterPack = true;
                break;
            case MB_SHOP_POSITION.FREE_BUILDING_SHOP:
                global.mListShopFreeBuildingPack.Clear();
                global.m_isShopDataOnFreeBuildingPack = true;
                break;
            case MB_SHOP_POSITION.MONTHLY_AMOUNT_SHOP:
                // The detail list inside each monthly item is cleared before the outer list is
                // emptied.
                for (int i = 0; i < global.mListShopMonthlyItem.Count; ++i)
                {
                    global.mListShopMonthlyItem[i].listMonthlyItemDetailInfo.Clear();
                }
                global.mListShopMonthlyItem.Clear();
                global.mListMonthlyItemHistory.Clear();
                global.m_isShopDataOnMonthlyItem = true;
                break;
            case MB_SHOP_POSITION.PACKAGE_ITEM_AT_SHOP:
                for (int i = 0; i < global.mListShopNewPackageItem.Count; ++i)
                {
                    global.mListShopNewPackageItem[i].listPackageItemDetailInfo.Clear();
                }
                global.mListShopNewPackageItem.Clear();
                global.mListNewPackageItemHistory.Clear();
                global.m_isShopDataOnNewPackageItem = false;
                break;
            case MB_SHOP_POSITION.NATION_ITEM_SHOP:
                global.mListShopStoneItem.Clear();
                global.mListStoneItemHistory.Clear();
                global.m_isShopDataOnStone = true;
                break;
            case MB_SHOP_POSITION.CHALLENGE_TICKET_SHOP:
                global.mListShopChallengeTicket.Clear();
                global.mListChallengeTicketHistory.Clear();
                global.m_isShopDataOnChallengeTicket = true;
                break;
            case MB_SHOP_POSITION.TROPHY_SHOP:
                global.mListShopTrophy.Clear();
                global.mListShopTrophyHistory.Clear();
                global.m_isShopDataOnTrophyShop = true;
                break;
        }

        JsonWriterWrapper writer = new JsonWriterWrapper();
        writer.WriteObjectStart();
        WriteRequestHeder(writer, "FuncShopInfo");
        writer.WriteObjectStart();
        writer.WritePair("shop", (int)eShopID);
        writer.WriteObjectEnd();
        writer.WriteObjectEnd();

        if (result == null) result = new NetResponse();

        yield return StartCoroutine(NetCall(MBUtil.StrToByteArray(writer.ToString()), result));

        if (result.isSuccess())
        {
            JSONNode itemInfoList = result.retdata["iteminfo"];

            for (int i = 0; i < itemInfoList.Count; ++i)
            {
                // Each item also gets its index within iteminfo.
                MBShopItem shopItem = new MBShopItem(itemInfoList[i], eShopID, i);
                bool bRegisterProduct = true;

                // The monthly, new-package, nation, challenge ticket and trophy shops fill their
                // own lists. Every other position sends each item to the list GetShopItemList
                // picks by its item type, so one MAIN_MENU reply can fill several lists.
                switch (eShopID)
                {
                    case MB_SHOP_POSITION.MONTHLY_AMOUNT_SHOP:
                        global.mListShopMonthlyItem.Add(shopItem);
                        break;
                    case MB_SHOP_POSITION.PACKAGE_ITEM_AT_SHOP:
                        global.mListShopNewPackageItem.Add(shopItem);
                        break;
                    case MB_SHOP_POSITION.NATION_ITEM_SHOP:
                        global.mListShopStoneItem.Add(shopItem);
                        bRegisterProduct = false;
                        break;
                    case MB_SHOP_POSITION.CHALLENGE_TICKET_SHOP:
                        global.mListShopChallengeTicket.Add(shopItem);
                        bRegisterProduct = false;
                        break;
                    case MB_SHOP_POSITION.TROPHY_SHOP:
                        global.mListShopTrophy.Add(shopItem);
                        bRegisterProduct = false;
                        break;
                    default:
                        global.GetShopItemList(shopItem.eTypeItem).Add(shopItem);
                        break;
                }

                // Only items whose bRegisterProduct is still true are registered as in-app
                // products, keyed by store product ID. An ID already present keeps its existing
                // entry, because this method never clears mDicInAppProductInfo.
                if (bRegisterProduct && !string.IsNullOrEmpty(shopItem.strProductID) && !global.mDicInAppProductInfo.ContainsKey(shopItem.strProductID))
                {
                    global.mDicInAppProductInfo.Add(shopItem.strProductID, new FMInAppProductInfo(shopItem.nID, eShopID, shopItem.strProductID, shopItem.strPackageCurrency, shopItem.nPackagePrice));
                }
            }

            // Called once, after every item from the reply has been added.
            global.UpdateStoreFreePackCount();

            // user_history is read for every position, but only the five positions below use it.
            // Each builds its own history type from the entries.
            JSONNode userHistoryList = result.retdata["user_history"];

            if (eShopID == MB_SHOP_POSITION.MONTHLY_AMOUNT_SHOP)
            {
                for (int i = 0; i < userHistoryList.Count; ++i)
                {
                    global.mListMonthlyItemHistory.Add(new FMMonthlyItemHistory(userHistoryList[i]));
                }
            }

            if (eShopID == MB_SHOP_POSITION.PACKAGE_ITEM_AT_SHOP)
            {
                for (int i = 0; i < userHistoryList.Count; ++i)
                {
                    global.mListNewPackageItemHistory.Add(new FMPackageItemHistory(userHistoryList[i]));
                }
            }

            if (eShopID == MB_SHOP_POSITION.NATION_ITEM_SHOP)
            {
                for (int i = 0; i < userHistoryList.Count; ++i)
                {
                    global.mListStoneItemHistory.Add(new FMStoneItemHistory(userHistoryList[i]));
                }
            }

            if (eShopID == MB_SHOP_POSITION.CHALLENGE_TICKET_SHOP)
            {
                for (int i = 0; i < userHistoryList.Count; ++i)
                {
                    global.mListChallengeTicketHistory.Add(new FMPackageItemHistory(userHistoryList[i]));
                }
            }

            if (eShopID == MB_SHOP_POSITION.TROPHY_SHOP)
            {
                for (int i = 0; i < userHistoryList.Count; ++i)
                {
                    global.mListShopTrophyHistory.Add(new FMPackageItemHistory(userHistoryList[i]));
                }

                // The remaining refresh time is stored together with the moment of receipt from
                // MBUtil.ToDateTimeFromNow. Both values change only when the key is present.
                if (result.retdata["refresh_remain_timestamp"] != null)
                {
                    global.m_dTrophyShopRefreshTime = result.retdata["refresh_remain_timestamp"].AsDouble;
                    global.m_dTrophyShopRecvTime = MBUtil.ToDateTimeFromNow();
                }

                if (result.retdata["refresh_ui"] != null)
                {
                    global.m_strTrophyShopRefreshUi = (string)result.retdata["refresh_ui"];
                }
            }
        }

        // OnDone runs after the lists and history are rebuilt, or right away on failure.
        result.OnDone();
    }
}
