/*
 * Sends game-server requests for chat reports, dice inventory, missions and upgrades, lobby badge
 * counts, weekly ranking, friend rankings and profiles, win statistics, collection rewards and
 * friend search, then writes the replies into shared state. Most coroutines follow one path: open
 * an outer JSON object, write the header with WriteRequestHeder and a request name, write a nested
 * parameter object, close both, encode with MBUtil.StrToByteArray, and yield on NetCall. Only when
 * isSuccess holds do they read retdata into MBUserInfo.Instance, MBGlobal, LeaderBoardForKakao or
 * the objects passed in. OnDone then runs on the response. The world friend ranking needs the
 * LeaderBoardForKakao lookups to finish first, because its request lists player ids taken from
 * FriendRanks.
 */
using LitJson;
using SimpleJSON;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class MBNetworkHTTP : MonoBehaviour
{
    /// <summary>
    /// Reports a chat. The report type is sent as its enum integer in string form, and the round
    /// key joins the current round uid and round sub-key with no separator between them.
    /// </summary>
    public IEnumerator RequestFuncChatReport(string strReportNic, string criminal_uid, string criminal_nic, string strChatHistory, FMPopupBlock.FM_ReportBtnType eType, string strEtc, NetResponse result = null)
    {
        int nType = (int)eType;

        JsonWriterWrapper writer = new JsonWriterWrapper();
        // With a round uid of "R7" and a sub-key of 3, the key is "R7" followed by "3", which
        // gives "R73".
        string strRoundKey = string.Format("{0}{1}", MBGamePlayManager.Instance().c_RoundUid, MBGamePlayManager.Instance().n_RoundSubkey);
        Debug.Log("report_nickname : " + strReportNic);
        Debug.Log("criminal_uid : " + criminal_uid);
        Debug.Log("criminal_nic : " + criminal_nic);
        Debug.Log("strChatHistory : " + strChatHistory);
        Debug.Log("nType.ToString() : " + nType.ToString());
        Debug.Log("strEtc : " + strEtc);
        Debug.Log("round_key : " + strRoundKey);

        writer.WriteObjectStart();
        // Header fields go into the outer object ahead of the nested parameter object. The string
        // argument names the request being made.
        WriteRequestHeder(writer, "FuncChatReport");

        writer.WriteObjectStart();
        writer.WritePair("report_nickname", strReportNic);
        writer.WritePair("criminal_uid", criminal_uid);
        writer.WritePair("criminal_nickname", criminal_nic);
        writer.WritePair("chat_text", strChatHistory);
        writer.WritePair("type", nType.ToString());
        writer.WritePair("etc", strEtc);
        writer.WritePair("round_key", strRoundKey);
        writer.WriteObjectEnd();

        writer.WriteObjectEnd();

        // When the caller passes no response, a fresh one is created so the success check below
        // always has an object. A caller that passes its own can read its status and retdata after
        // this coroutine ends.
        if (result == null)
            result = new NetResponse();

        // Suspends until NetCall finishes. The response object is filled in place, not returned.
        yield return StartCoroutine(NetCall(MBUtil.StrToByteArray(writer.ToString()), result));

        if (result.isSuccess())
        {
            Debug.Log("신고성공");
        }

        // Runs on failure as well as success, and only after any success handling above.
        result.OnDone();
    }










    /// <summary>
    /// With no dice in MBUserInfo.listDice, the full inventory is fetched with openMissionPop set.
    /// Otherwise only the mission list is fetched. Both coroutines run on the main frame's
    /// MonoBehaviour, not on this one. noneMissionFunc is passed through to CompareDiceMissionList
    /// either way.
    /// </summary>
    public void RequestFuncDiceMission(Action noneMissionFunc = null)
    {
        if (MBUserInfo.Instance.listDice.Count <= 0)
            MBGlobal.Instance().m_MainFrame.StartCoroutine(
                Instance().RequestFuncDiceInven(true,noneMissionFunc));
        else
            MBGlobal.Instance().m_MainFrame.StartCoroutine(
                Instance().RequestFuncDiceMisssionList(noneMissionFunc));
    }
    /// <summary>
    /// On success the dice list is replaced first. Then user_mission either goes to
    /// CompareDiceMissionList with the callback, when openMissionPop is true, or is only stored
    /// through SetDiceMissionList.
    /// </summary>
    public IEnumerator RequestFuncDiceInven(bool openMissionPop,Action noneMission, NetResponse result = null)
    {
        JsonWriterWrapper writer = new JsonWriterWrapper();

        writer.WriteObjectStart();
        WriteRequestHeder(writer, "FuncDiceInven");

        writer.WriteObjectStart();
        writer.WriteObjectEnd();

        writer.WriteObjectEnd();

        if (result == null)
            result = new NetResponse();

        yield return StartCoroutine(NetCall(MBUtil.StrToByteArray(writer.ToString()), result));

        if (result.isSuccess())
        {
            MBUserInfo.Instance.SetDiceList(result.retdata["dice_list"].AsArray);

            if (openMissionPop)
                MBGlobal.Instance().CompareDiceMissionList(result.retdata["user_mission"].AsArray, noneMission);
            else
                MBUserInfo.Instance.SetDiceMissionList(result.retdata["user_mission"].AsArray);
                
        }

        result.OnDone();
    }
    
    /// <summary>
    /// isAsync is forwarded to NetCall unchanged. The reply's missions always go to
    /// CompareDiceMissionList with the callback.
    /// </summary>
    public IEnumerator RequestFuncDiceMisssionList(Action noneMissionCallBack,NetResponse result = null,bool isAsync = true)
    {
        JsonWriterWrapper writer = new JsonWriterWrapper();

        writer.WriteObjectStart();
        WriteRequestHeder(writer, "FuncDiceMisssionList");

        writer.WriteObjectStart();
        writer.WriteObjectEnd();

        writer.WriteObjectEnd();

        if (result == null)
            result = new NetResponse();

        yield return StartCoroutine(NetCall(MBUtil.StrToByteArray(writer.ToString()), result, isAsync));

        if (result.isSuccess())
        {
            MBGlobal.Instance().CompareDiceMissionList(result.retdata["user_mission"].AsArray, noneMissionCallBack);
        }

        result.OnDone();
    }

    /// <summary>
    /// Saves the deck using the selected inventory id and the fixed type 9. The success callback
    /// receives nowDiceInvenID, the second argument, not the id written to the request or the one
    /// in the reply.
    /// </summary>
    public IEnumerator RequestFuncSaveDiceDeck(long selectDiceInvenID, long nowDiceInvenID,Action<long> success, NetResponse result = null)
    {
        JsonWriterWrapper writer = new JsonWriterWrapper();
        MBUserInfo myInfo = MBUserInfo.Instance;

        writer.WriteObjectStart();
        WriteRequestHeder(writer, "FuncSaveDiceDeck");

        writer.WriteObjectStart();
        writer.WritePair("type", 9);
        writer.WritePair("deck_dice", selectDiceInvenID.ToString());
        writer.WriteObjectEnd();

        writer.WriteObjectEnd();

        if (result == null)
            result = new NetResponse();

        yield return StartCoroutine(NetCall(MBUtil.StrToByteArray(writer.ToString()), result));

        if (result.isSuccess())
        {
            JSONArray arrayDiceDeck = result.retdata["dice_deck"].AsArray;
            // An empty dice_deck leaves usingDice unchanged, but success is still invoked below.
            if (arrayDiceDeck.Count > 0)
            {
                // mydice_id arrives as a string and is converted to a 64-bit id. A non-numeric
                // value makes Convert.ToInt64 throw.
                long equipDiceId = Convert.ToInt64((string)arrayDiceDeck[0]["mydice_id"]);
                myInfo.usingDice = myInfo.FindDiceInfoByInvenId(equipDiceId);

                #region NULL DATA PROCESSING
                // When the equipped id is not in the local list, an entry is built from the reply.
                // The loop does not break, so the last entry with dice_id 91020 wins; with no such
                // entry, the first entry is used. The new dice gets index 0 and is appended to
                // listDice, so later lookups by inventory id can find it.
                if(myInfo.usingDice == null)
                {
                    JSONNode tempNode = null;
                    int defaultDiceId = 91020;
                    
                    for(int i = 0; i < arrayDiceDeck.Count; i++)
                    {
                        int diceId = arrayDiceDeck[i]["dice_id"].AsInt;
                        if (diceId == defaultDiceId)
                        {
                            tempNode = arrayDiceDeck[i];
                        }
                    }

                    if(tempNode == null)
                        tempNode = arrayDiceDeck[0];
                    
                    
                    myInfo.usingDice = new MBInfoDiceData(tempNode);
                    myInfo.usingDice.m_index = 0;
                    myInfo.listDice.Add(myInfo.usingDice);
                }
                #endregion
            }

            // Called only on success, whether or not dice_deck held entries.
            if (success != null)
                success(nowDiceInvenID);
        }

        result.OnDone();
    }
    /// <summary>
    /// On success the requested price is deducted locally through PayCost in the chosen currency,
    /// and then the dice list is replaced from the reply.
    /// </summary>
    public IEnumerator RequestFuncDiceOpen(int nId, MB_SHOP_TYPE_PRICE priceType, int price, NetResponse result = null)
    {
        JsonWriterWrapper writer = new JsonWriterWrapper();
        MBUserInfo myInfo = MBUserInfo.Instance;
        
        writer.WriteObjectStart();
        WriteRequestHeder(writer, "FuncDiceOpen");
        writer.WriteObjectStart();
        writer.WritePair("dice_id", nId);
        writer.WritePair("price", price);
        writer.WritePair("price_type", (int)priceType);
        writer.WriteObjectEnd();
        writer.WriteObjectEnd();


        if (result == null)
            result = new NetResponse();

        yield return StartCoroutine(NetCall(MBUtil.StrToByteArray(writer.ToString()), result));

        if (result.isSuccess())
        {
            MBUserInfo.Instance.PayCost(priceType, Convert.ToDouble(price));
            myInfo.SetDiceList(result.retdata["dice_list"].AsArray);
        }

        result.OnDone();
    }
    /// <summary>
    /// Levels up one dice. price_type is always sent, but invite_sns_uid is added only for
    /// SNS_INVITE when a friend is given.
    /// </summary>
    public IEnumerator RequestFuncDiceLevelUp(MBInfoDiceData infoCardMain, MB_SHOP_TYPE_PRICE priceType, int price, SocialUser friend, NetResponse result = null)
    {
        JsonWriterWrapper writer = new JsonWriterWrapper();

        writer.WriteObjectStart();
        WriteRequestHeder(writer, "FuncDiceLevelUp");

        writer.WriteObjectStart();
        writer.WritePair("type", 9);
        writer.WritePair("mydice_id", infoCardMain.m_i64InvenId.ToString());
        writer.WritePair("price_type", (int)priceType);

        if (priceType == MB_SHOP_TYPE_PRICE.SNS_INVITE && friend != null)
        {
            writer.WritePair("invite_sns_uid", friend.UserID);
        }
        writer.WriteObjectEnd();

        writer.WriteObjectEnd();

        if (result == null)
            result = new NetResponse();

        yield return StartCoroutine(NetCall(MBUtil.StrToByteArray(writer.ToString()), result));

        if (result.isSuccess())
        {
            // SetData parses the reply and calls back with the executed price. A positive value is
            // charged as is; zero or less falls back to the requested price. With a requested
            // price of 500, an executed price of 450 charges 450, and an executed price of 0
            // charges 500.
            infoCardMain.SetData(result.retdata, excute_price =>
            {
                if (excute_price > 0)
                {
                    MBUserInfo.Instance.PayCost(priceType, excute_price);
                }
                else
                {
                    MBUserInfo.Instance.PayCost(priceType, Convert.ToDouble(price));
                }
            });

        }

        result.OnDone();
    }
    /// <summary>
    /// Works like level-up, with the same fallback from the executed price to the requested price.
    /// The inventory id is written as a number here, whereas level-up writes it as a string.
    /// </summary>
    public IEnumerator RequestFuncDiceMaxLevel(MBInfoDiceData dice, MB_SHOP_TYPE_PRICE priceType, int price, NetResponse result = null)
    {
        JsonWriterWrapper writer = new JsonWriterWrapper();

        writer.WriteObjectStart();
        WriteRequestHeder(writer, "FuncDiceMaxLevel");
        writer.WriteObjectStart();
        writer.WritePair("mydice_id", (int)dice.m_i64InvenId);
        
        writer.WriteObjectEnd();
        writer.WriteObjectEnd();

        if (result == null)
            result = new NetResponse();

        yield return StartCoroutine(NetCall(MBUtil.StrToByteArray(writer.ToString()), result));

        if (result.isSuccess())
        {
            dice.SetData(result.retdata, excute_price =>
            {
                if (excute_price > 0)
                {
                    MBUserInfo.Instance.PayCost(priceType, excute_price);
                }
                else
                {
                    MBUserInfo.Instance.PayCost(priceType, Convert.ToDouble(price));
                }
            });
        }

        result.OnDone();
    }







    /// <summary>
    /// Refreshes lobby badge counters and rebuilds the card collection state from the reply.
    /// </summary>
    public IEnumerator RequestFuncLobbyUiCount(NetResponse result = null)
    {
        JsonWriterWrapper writer = new JsonWriterWrapper();

        writer.WriteObjectStart();
        WriteRequestHeder(writer, "FuncLobbyUiCount");

        writer.WriteObjectStart();
        writer.WriteObjectEnd();

        writer.WriteObjectEnd();

        if (result == null)
            result = new NetResponse();

        yield return StartCoroutine(NetCall(MBUtil.StrToByteArray(writer.ToString()), result));

        if (result.isSuccess())
        {
            // Each collected card id is resolved through MBCard.GetCardById, and ids that return
            // null are skipped. setCardBook is added to without being cleared first.
            JSONArray beadCardIDs = result.retdata["collection_bdcard_ids"].AsArray;
            for (int i = 0; i < beadCardIDs.Count; i++)
            {
                int iCardId = beadCardIDs[i].AsInt;
                MBCard card = MBCard.GetCardById(iCardId);
                if (card != null)
                {
                    MBUserInfo.Instance.setCardBook.Add(card);
                }
            }

            List<int> rewardedCollectionIDs = new List<int>();
            JSONArray rewardedCollections = result.retdata["collection_reward_history"].AsArray;
            for (int i = 0; i < rewardedCollections.Count; i++)
            {
                int iCollectionId = rewardedCollections[i].AsInt;
                rewardedCollectionIDs.Add(iCollectionId);
            }

            // listCollections is rebuilt from every static MBCardCollection definition. Each is
            // checked against setCardBook and marked rewarded only if its data id appears in
            // collection_reward_history.
            MBUserInfo.Instance.listCollections.Clear();
            foreach (MBCardCollection cardCollection in MBCardCollection.s_listCollection)
            {
                MBInfoCardCollection newCollection = new MBInfoCardCollection(cardCollection);
                newCollection.CheckCollectionList(MBUserInfo.Instance.setCardBook);
                if (rewardedCollectionIDs.Contains(cardCollection.m_nDataId))
                    newCollection.isRewarded = true;
                else
                    newCollection.isRewarded = false;

                MBUserInfo.Instance.listCollections.Add(newCollection);
            }
            // Recomputed after the list is rebuilt, so it counts the new entries.
            MBUserInfo.Instance.CheckCollectionCount();

            //친구
            MBUserInfo.Instance.iMailCount.Val = Convert.ToInt32((string)result.retdata["new_mail_cnt"]);
            // The friend badge adds missions and requests, so 2 friend missions and 3 friend
            // requests give 5.
            MBUserInfo.Instance.iFriendMenuCount.Val = Convert.ToInt32((string)result.retdata["friend_mission_cnt"]) + Convert.ToInt32((string)result.retdata["f_request_cnt"]);
            //보상
            MBUserInfo.Instance.iRewardCountAchievement.Val = Convert.ToInt32((string)result.retdata["achive_cnt"]);
            MBUserInfo.Instance.iRewardCountDaily.Val = Convert.ToInt32((string)result.retdata["daily_mission_cnt"]);
            MBUserInfo.Instance.iRewardCountWeeklyMission.Val = Convert.ToInt32((string)result.retdata["week_mission_cnt"]);
            
            // unread_message_cnt is the only optional counter here. When it is absent, the
            // previous iMessageCnt is kept and is still added below.
            if (result.retdata["unread_message_cnt"] != null)
            {
                MBUserInfo.Instance.iMessageCnt = Convert.ToInt32((string)result.retdata["unread_message_cnt"]);
            }

            // The mail badge includes unread messages, so 4 mails plus 2 messages show 6.
            MBUserInfo.Instance.iMailCount.Val += MBUserInfo.Instance.iMessageCnt;

            // The chained assignment gives the mission badge and the overall reward count the same
            // sum. For example, 1 achievement, 2 daily and 0 weekly give 3 for both.
            MBUserInfo.Instance.iMissionCount.Val = MBUserInfo.Instance.iRewardCountAll.Val = MBUserInfo.Instance.iRewardCountAchievement.Val + MBUserInfo.Instance.iRewardCountDaily.Val + MBUserInfo.Instance.iRewardCountWeeklyMission.Val;
        }

        result.OnDone();
    }
    public IEnumerator RequestFuncWeekTime(NetResponse result = null)
    {
        // Stores the weekly ranking end value from date_end_week as a 64-bit number in
        // MBGlobal.rankResetTime.
        Debug.Log5("## FuncWeekTime");
        JsonWriterWrapper writer = new JsonWriterWrapper();

        writer.WriteObjectStart();
        WriteRequestHeder(writer, "FuncWeekTime");

        writer.WriteObjectStart();
        writer.WriteObjectEnd();

        writer.WriteObjectEnd();

        if (result == null)
            result = new NetResponse();

        yield return StartCoroutine(NetCall(MBUtil.StrToByteArray(writer.ToString()), result));

        if (result.isSuccess())
        {
            MBGlobal.Instance().rankResetTime = Convert.ToInt64((string)result.retdata["date_end_week"]);
        }

        result.OnDone();
    }
    /// <summary>
    /// 월드(전세계) 친구 순위 리스트 보상 노드
    /// </summary>
    public IEnumerator RequestFuncFriendsListWorld(int page = 0, NetResponse result = null)
    {
        // The steps run in a fixed order: own ranking, friend ranks, the server friend list, then
        // top rankers. Each wait polls once per frame with no time limit. page and result are
        // forwarded to GetMyAllFriendRank, which calls OnDone.
        Debug.Log1("## FuncFriendsListWorld");

        LeaderBoardForKakao.GetMyRanking(MBUserInfo.Instance);

        while (LeaderBoardForKakao.LoadMyRankState == LeaderBoardForKakao.LoadRankState.CProcess)
        {
            yield return null;
        }

        LeaderBoardForKakao.GetFriendsRank();

        // null means friend ranks are not loaded yet. An empty list that is not null also ends the
        // wait.
        while(LeaderBoardForKakao.FriendRanks == null)
        {
            yield return null;
        }

        yield return StartCoroutine(GetMyAllFriendRank(page,result));

        LeaderBoardForKakao.GetTopRank();

        while (LeaderBoardForKakao.TopRankers == null)
        {
            yield return null;
        }
        
    }
    
    /// <summary>
    /// Sends the player ids from FriendRanks to the server, then rebuilds listGameFriends and
    /// FriendRanksGameServer from the returned user_list.
    /// </summary>
    private IEnumerator GetMyAllFriendRank(int page, NetResponse result)
    {
        //소셜 플레이어 정보
        
        List<string> friendsId = new List<string>();
        List<string> playerIds = new List<string>();

        for (int i = 0; i < LeaderBoardForKakao.FriendRanks.Count; i++)
        {
            // The player's own id is left out of the request list.
            if(LeaderBoardForKakao.FriendRanks[i].KakaoPlayerID != MBUserInfo.Instance.KakaoPlayerID)
            {
                playerIds.Add(LeaderBoardForKakao.FriendRanks[i].KakaoPlayerID); 
            }
        }

        JsonWriterWrapper writer = new JsonWriterWrapper();

        writer.WriteObjectStart();
        WriteRequestHeder(writer, "FuncFriendsListWorld");

        writer.WriteObjectStart();
         
        writer.WritePair("page", page);
        writer.WritePropertyName("kakao_friend_list");
        writer.WriteArrayStart();
        if (friendsId != null)
        {
            for (int i = 0; i < friendsId.Count; i++)
            {
                writer.Write(friendsId[i]);
            }
        }
        writer.WriteArrayEnd();

        writer.WritePropertyName("kakao_friend_list_playerId");
        writer.WriteArrayStart();
        if (playerIds != null)
        {
            for (int i = 0; i < playerIds.Count; i++)
            {
                writer.Write(playerIds[i]);
            }
        }
        writer.WriteArrayEnd();
        writer.WriteObjectEnd();


        writer.WriteObjectEnd();

        // Collects every k_playerId in the reply, including the player's own and entries skipped
        // later. It is passed to Kakao3.RequestFriendsRankings.
        List<string> kakaoPlayerIDs = new List<string>();

        if (result == null)
            result = new NetResponse();

        yield return StartCoroutine(NetCall(MBUtil.StrToByteArray(writer.ToString()), result));

        if (result.isSuccess())
        {
            // Both friend collections are emptied before the rebuild, and the dictionary is
            // created on first use.
            MBUserInfo.Instance.listGameFriends.Clear();

            if (LeaderBoardForKakao.FriendRanksGameServer == null)
                LeaderBoardForKakao.FriendRanksGameServer = new Dictionary<string, MBFriendInfo>();
            LeaderBoardForKakao.FriendRanksGameServer.Clear();

            JSONArray arrayList = result.retdata["user_list"].AsArray;
            // A missing user_list is treated as empty, so the loop simply does not run.
            if (arrayList == null)
                arrayList = new JSONArray();

            for (int i = 0; i < arrayList.Count; i++)
            {
                string userUid = (string)arrayList[i]["uid"];
                string kakaoUid = (string)arrayList[i]["k_uid"];
                string kPlayerId = (string)arrayList[i]["k_playerId"];
                
                kakaoPlayerIDs.Add(kPlayerId);

                // The player's own entry is skipped only after its player id has been recorded
                // above.
                if (userUid.Equals(MBUserInfo.Instance.strUID))
                {
                    continue;
                }
                MBFriendInfo addFriend = new MBFriendInfo();

                // Looks for a FriendRanks entry that has socialInfo and the same player id. When
                // one is found, its name, image and flags are copied into a new SocialUser.
                MBFriendInfo tempInfo = LeaderBoardForKakao.FriendRanks.Find(friend => {
                    return friend.socialInfo != null && friend.KakaoPlayerID == kPlayerId;
                });

                if (tempInfo != null)
                    addFriend.SetSocialUser(new SocialUser(SocialType.Kakao, tempInfo.socialInfo.UserID,
                    tempInfo.socialInfo.NickName,
                    tempInfo.socialInfo.ImageURL,
                    tempInfo.socialInfo.isAllowedMessage,
                    tempInfo.socialInfo.isRecommendFriend, "", "", "" , kPlayerId));

                // Without a match, a minimal SocialUser holds only k_uid and the player id. With a
                // match, the copied profile takes the server's k_uid, player id and uid.
                if (addFriend.socialInfo == null)
                    addFriend.SetSocialUser(new SocialUser(SocialType.Kakao, kakaoUid, "", "", true, false, "","","", kPlayerId));
                else
                {
                    addFriend.socialInfo.UserID = kakaoUid;
                    addFriend.KakaoPlayerID = addFriend.socialInfo.NzPlayerId = kPlayerId;
                    addFriend.strUID = userUid;
                }

                addFriend.strNickname = (string)arrayList[i]["nickname"];
                addFriend.strOriNickname = (string)arrayList[i]["nickname"];
                addFriend.strProfileUrl = (string)arrayList[i]["profile_url"];
                // True only when a matching FriendRanks entry was found.
                addFriend.isKakaoFriend = tempInfo != null;
                
                // TryParse leaves the timestamp at 0 when the value is missing or not numeric.
                long.TryParse((string)arrayList[i]["energy_send_time"],out addFriend.lSendEnergyTimeStamp);

                addFriend.online_location = arrayList[i]["online_location"].AsInt;

                // Entries without a nickname or player id go into neither FriendRanksGameServer
                // nor listGameFriends.
                if (string.IsNullOrEmpty(addFriend.strNickname) || string.IsNullOrEmpty(kPlayerId))
                {
                    continue;
                }

                // With duplicate player ids, the later entry replaces the earlier one in the
                // dictionary, but both are added to listGameFriends below.
                if (!LeaderBoardForKakao.FriendRanksGameServer.ContainsKey(kPlayerId))
                {
                    LeaderBoardForKakao.FriendRanksGameServer.Add(kPlayerId, addFriend);
                }
                else
                {
                    LeaderBoardForKakao.FriendRanksGameServer[kPlayerId] = addFriend;
                }

                addFriend.strUID = userUid;
                addFriend.dScore = (double)arrayList[i]["score"].AsDouble;
                addFriend.dGlobalScore = (double)arrayList[i]["score"].AsDouble;
                // Int64.Parse throws if ranking is missing or not numeric. The friend ranking is
                // the same value cast to Int32.
                addFriend.nGlobalRanking = Int64.Parse((string)arrayList[i]["ranking"]);
                addFriend.nFriendRanking = (Int32)addFriend.nGlobalRanking;
                addFriend.nGlobalRankingCurrent = addFriend.nGlobalRanking;
                addFriend.nGlobalGrade = (Int32)arrayList[i]["grade"].AsInt;
                // Any score other than zero counts as having played this week.
                if (addFriend.dScore != 0)
                    addFriend.bPlayThisWeek = true;
                else
                    addFriend.bPlayThisWeek = false;

                // listGameFriends gets a separate object carrying uid, nickname, score, profile
                // URL, timestamps, dormancy and location, but no ranking or grade. Its
                // SetSocialUser receives the same socialInfo object as addFriend.
                MBFriendInfo insertGameFriend = new MBFriendInfo();
                insertGameFriend.strUID = addFriend.strUID;
                insertGameFriend.strNickname = addFriend.strNickname;
                insertGameFriend.dScore = addFriend.dScore;
                insertGameFriend.strProfileUrl = addFriend.ProfileURL;
                insertGameFriend.lSendEnergyTimeStamp = addFriend.lSendEnergyTimeStamp;
                insertGameFriend.lSendHelpTimeStamp = addFriend.lSendHelpTimeStamp;
                insertGameFriend.lSendWakeTimeStamp = addFriend.lSendWakeTimeStamp;
                insertGameFriend.bDormant = addFriend.bDormant;
                insertGameFriend.online_location = addFriend.online_location;

                insertGameFriend.SetSocialUser(addFriend.socialInfo);
                MBUserInfo.Instance.listGameFriends.Add(insertGameFriend);

                // Drops any stored friend-request time for this uid.
                MBUserInfo.Instance.friendRequestTimeRecord.Remove(addFriend.strUID);

            }
            // Looks up the reward for the player's current global grade and sets its threshold
            // from score_next_grade, but only if that reward exists.
            MBRankReward nextReward = MBRankRewardData.getWorldRankReward(MBUserInfo.Instance.nGlobalGrade);
            if (nextReward != null)
            {
                nextReward.conditionNum = result.retdata["score_next_grade"].AsInt;
            }
            // The callback refreshes the rank view only when the main menu is the current scene
            // and has a rank view.
            Kakao3.RequestFriendsRankings(kakaoPlayerIDs, () =>{

                if (MBSceneManager.Instance().GetCurrentScene() == MB_SCENE._010_MAIN_MENU)
                {
                    Scene010MainMenu maninMenu = MBSceneManager.Instance().GetCurrentSceneState() as Scene010MainMenu;
                    if (maninMenu != null && maninMenu.m_viewRank != null)
                    {
                        maninMenu.m_viewRank.RefreshRankView();
                    }
                }
                
            });
        }

        // Runs right after RequestFriendsRankings is started, so its callback can still run later.
        result.OnDone();
    }
    
    /// <summary>
    /// Fills the passed friend with its character, best card and statistics from the reply.
    /// </summary>
    public IEnumerator RequestFuncFriendUserInfo(MBFriendInfo friend, NetResponse result = null)
    {
        JsonWriterWrapper writer = new JsonWriterWrapper();

        writer.WriteObjectStart();
        WriteRequestHeder(writer, "FuncFriendUserInfo");

        writer.WriteObjectStart();
        writer.WritePair("uid", friend.strUID);
        writer.WriteObjectEnd();

        writer.WriteObjectEnd();

        if (result == null)
            result = new NetResponse();

        yield return StartCoroutine(NetCall(MBUtil.StrToByteArray(writer.ToString()), result));

        if (result.isSuccess())
        {
            // A character id of 0 means none, and usingCharacter is then left as it was.
            int nCharacterId = result.retdata["character_id"].AsInt;
            if (nCharacterId != 0)
            {
                int nCharacterLv = result.retdata["character_level"].AsInt;
                friend.usingCharacter = new MBInfoCharacterData(nCharacterId);
                friend.usingCharacter.m_nLevel = nCharacterLv;
            }

            // 현재 베스트 카드 정보

            int nBestCardId = result.retdata["bdcard_id"].AsInt;
            // A best card id of 0 leaves bestCard unchanged.
            if (nBestCardId != 0)
            {
                int nBestCardLevel = result.retdata["bdcard_level"].AsInt;

                friend.bestCard = new MBInfoCard(nBestCardId);
                friend.bestCard.m_nLevel = nBestCardLevel;

                // Skill keys count from 1, so index 0 reads bdcard_skill1 and bdcard_skill1_level.
                // Each slot is reset with InitCard before its values are assigned.
                for (int i = 0; i < friend.bestCard.m_cardSkill.Length; i++)
                {
                    string skillId = "bdcard_skill" + (i + 1);
                    string skillLv = skillId + "_level";

                    friend.bestCard.m_cardSkill[i].InitCard();
                    friend.bestCard.m_cardSkill[i].m_nSkill = result.retdata[skillId].AsInt;
                    friend.bestCard.m_cardSkill[i].m_nLv = result.retdata[skillLv].AsInt;

                    // The total price is set only when that key is present in the reply.
                    if (result.retdata["bdcard_prcie"] != null)
                    {
                        friend.bestCard.m_totalPrice = result.retdata["bdcard_prcie"].AsDouble;
                    }
                }
            }

            // These statistics are overwritten whenever the call succeeds, even if the character
            // or card ids were 0.
            friend.nWinRate = result.retdata["win_rate"].AsInt;
            friend.nTopScore = result.retdata["top_win_point"].AsInt;
            friend.nTotalWinPoint = result.retdata["total_win_point"].AsInt;
            friend.nBuldingTotalPrice = result.retdata["bdcard_total_price"].AsInt;
            friend.nBuldingAverageGrade = result.retdata["bdcard_avg_grade"].AsInt;

        }
        result.OnDone();
    }
    
    /// <summary>
    /// Uses FuncFriendUserInfo_v3, which also sends the player id. The reply is handed to the popup
    /// rather than stored.
    /// </summary>
    public IEnumerator RequestFuncFriendUserInfoInMenu(MBFriendInfo friend,Popup_UserInfo userInfoPop, NetResponse result,bool isMe,bool friendRanking,bool isCompetition = false)
    {
        JsonWriterWrapper writer = new JsonWriterWrapper();

        writer.WriteObjectStart();
        WriteRequestHeder(writer, "FuncFriendUserInfo_v3");

        writer.WriteObjectStart();
        writer.WritePair("uid", friend.strUID);
        writer.WritePair("playerId", friend.KakaoPlayerID);
        Debug.Log("RequestFuncFriendUserInfoInMenu: " + friend.strUID);
        writer.WriteObjectEnd();

        writer.WriteObjectEnd();

        if (result == null)
            result = new NetResponse();
        // Replaces any ignoreRetcodes list on a passed-in response with the single code 1023
        // before the call.
        result.ignoreRetcodes = new int[] { 1023 };

        yield return StartCoroutine(NetCall(MBUtil.StrToByteArray(writer.ToString()), result));

        Debug.Log("RequestFuncFriendUserInfoInMenu result : " + result.isSuccess());
        if (result.isSuccess())
        {
            // The popup is filled only when one was given. isMe, friendRanking and isCompetition
            // are passed through unchanged.
            if (userInfoPop != null)
                userInfoPop.SetInRank(result.retdata, friend,isMe,friendRanking,isCompetition);
        }

        result.OnDone();
    }

    /// <summary>
    /// Rebuilds the player's detailed win record from the total and week objects in the reply.
    /// </summary>
    public IEnumerator RequestFuncUserWinInfo(NetResponse result = null)
    {
        JsonWriterWrapper writer = new JsonWriterWrapper();

        writer.WriteObjectStart();
        WriteRequestHeder(writer, "FuncUserWinInfo");

        writer.WriteObjectStart();
        writer.WriteObjectEnd();

        writer.WriteObjectEnd();

        if (result == null)
            result = new NetResponse();

        yield return StartCoroutine(NetCall(MBUtil.StrToByteArray(writer.ToString()), result));

        if (result.isSuccess())
        {
            MBFriendInfo.DetailInfo detailInfo = new MBFriendInfo.DetailInfo();
            // A new object is assigned and then filled. On failure, the previous m_detailInfo
            // stays in place.
            MBUserInfo.Instance.m_detailInfo = detailInfo;

            JSONClass totalInfo = result.retdata["total"].AsObject;
            detailInfo.total_win = totalInfo["win"].AsInt;
            detailInfo.total_defeat = totalInfo["defeat"].AsInt;
            detailInfo.total_top_win_point = totalInfo["top_win_point"].AsInt;
            detailInfo.total_sum_win_point = totalInfo["sum_win_point"].AsInt;
            detailInfo.total_win_streak = totalInfo["win_streak"].AsInt;
            detailInfo.first = totalInfo["first"].AsInt;
            detailInfo.second = totalInfo["second"].AsInt;
            detailInfo.third = totalInfo["third"].AsInt;

            JSONClass weekInfo = result.retdata["week"].AsObject;
            detailInfo.week_top_win_point = weekInfo["top_win_point"].AsInt;
            detailInfo.week_sum_win_point = weekInfo["sum_win_point"].AsInt;
            detailInfo.week_team_win = weekInfo["team_win"].AsInt;
            detailInfo.week_team_defeat = weekInfo["team_defeat"].AsInt;
            detailInfo.week_person_win = weekInfo["person_win"].AsInt;
            detailInfo.week_person_defeat = weekInfo["person_defeat"].AsInt;
        }

        result.OnDone();
    }

    public IEnumerator RequestFuncUserDataReset(NetResponse result = null)
    {
        JsonWriterWrapper writer = new JsonWriterWrapper();

        writer.WriteObjectStart();
        WriteRequestHeder(writer, "FuncUserDataReset");

        writer.WriteObjectStart();
        writer.WriteObjectEnd();

        writer.WriteObjectEnd();

        if (result == null)
            result = new NetResponse();

        // Only sends the request; a successful reply updates no local state.
        yield return StartCoroutine(NetCall(MBUtil.StrToByteArray(writer.ToString()), result));

        if (result.isSuccess())
        {
        }

        result.OnDone();
    }

    /// <summary>
    /// Claims a collection reward. It uses MBCardInfoNetworkResult so the caller can read the
    /// granted card from m_infoCard afterwards.
    /// </summary>
    public IEnumerator RequestFuncBDCollectionReward(MBInfoCardCollection requestCollection, MBCardInfoNetworkResult result = null)
    {
        JsonWriterWrapper writer = new JsonWriterWrapper();

        writer.WriteObjectStart();
        WriteRequestHeder(writer, "FuncBDCollectionReward");

        writer.WriteObjectStart();
        writer.WritePair("collection_id", requestCollection.GetData().m_nDataId);

        writer.WriteObjectEnd();
        writer.WriteObjectEnd();

        if (result == null)
            result = new MBCardInfoNetworkResult();

        yield return StartCoroutine(NetCall(MBUtil.StrToByteArray(writer.ToString()), result));

        if (result.isSuccess())
        {
            // The collection is marked rewarded and new before the counters change.
            requestCollection.isRewarded = true;
            requestCollection.tagNew = true;

            // The collection reward badge is decremented before CheckCollectionCount recomputes
            // the counts.
            MBUserInfo.Instance.iRewardCountCollection.Val--;

            // The card built from new_card is tagged and added to the player's cards.
            result.m_infoCard = new MBInfoCard(result.retdata["new_card"]);
            result.m_infoCard.isNewTag = true;
            result.m_infoCard.tagEventQueueArrangement = true;
            MBUserInfo.Instance.AddBDCard(result.m_infoCard);

            MBUserInfo.Instance.CheckCollectionCount();

            
        }

        result.OnDone();
    }

    /// <summary>
    /// Searches by nickname. The found friend is returned only through searchFriend.contents, which
    /// stays unchanged when nothing is found.
    /// </summary>
    public IEnumerator RequestFuncFriendSearch(string nickName, Container<MBFriendInfo> searchFriend, NetResponse result = null)
    {
        JsonWriterWrapper writer = new JsonWriterWrapper();

        writer.WriteObjectStart();
        WriteRequestHeder(writer, "FuncFriendSearch");

        writer.WriteObjectStart();
        writer.WritePair("nickname", nickName);
        writer.WriteObjectEnd();

        writer.WriteObjectEnd();

        if (result == null)
            result = new NetResponse();

        yield return StartCoroutine(NetCall(MBUtil.StrToByteArray(writer.ToString()), result));

        if (result.isSuccess())
        {
            MBFriendInfo friendInfo = new MBFriendInfo();

            // A null retdata shows the no-user popup with the nickname. OnDone is called before
            // yield break so that early exit does not skip it.
            if (result.retdata == null)
            {
                MBUIStateManager.Instance.PushPopupBasic1BtnOk(MBText.popup_friendsearch_title,
                    string.Format(MBText.popup_friendsearch_nouser_msg, nickName), 2, 34);
                result.OnDone();
                yield break;
            }

            friendInfo.strUID = (string)result.retdata["friend_uid"];

            // A missing or empty friend_uid ends the search silently, again calling OnDone first.
            if (friendInfo.strUID == null || friendInfo.strUID.Length == 0)
            {
                result.OnDone();
                yield break;
            }
            
            friendInfo.strNickname = (string)result.retdata["nick_name"];

            int nCharacterId = result.retdata["character_id"].AsInt;
            if (nCharacterId != 0)
            {
                friendInfo.usingCharacter = new MBInfoCharacterData(nCharacterId);
            }

            //친구 프로필 사진

            friendInfo.strProfileUrl = (string)result.retdata["profile_img"];
            // last_login_time arrives as a string and is converted to a 64-bit timestamp.
            // Non-numeric text makes the conversion throw.
            friendInfo.lLastLoginTimeStamp = Convert.ToInt64((string)result.retdata["last_login_time"]);

            searchFriend.contents = friendInfo;
        }

        result.OnDone();
    }
}
