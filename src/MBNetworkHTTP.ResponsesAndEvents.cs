/*
 * Builds JSON requests for server actions (couple invites, comeback messages, deck toggles,
 * character and dice sales, event queries, config loading and competition data), sends them
 * through the NetCall coroutine, and on success copies the reply into shared static state such as
 * MBUserInfo, SocialExtension, MBCard and MBDesignData. Every request method follows the same
 * order: open the outer object, write the header via WriteRequestHeder, write a nested parameter
 * object, close both, create a NetResponse if none was given, optionally set ignoreRetcodes, yield
 * on NetCall, read retdata only when isSuccess() is true, then call OnDone. Because they are
 * IEnumerators, they do nothing until run with StartCoroutine. A caller can pass its own
 * NetResponse, or a subclass declared here, to read retdata once the coroutine finishes.
 * FRIEND_ACTION_TYPE maps the string codes used for friend actions to shared instances.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using SimpleJSON;

public partial class MBNetworkHTTP : MonoBehaviour
{
    /// <summary>
    /// Response type that adds a UID-change flag; nothing in this file sets it, so whatever code
    /// handles the reply must fill it.
    /// </summary>
    public class SNSLoginResponse: NetResponse
    {
        public bool isChangeUID;
    }

    //조각 파괴 리턴값 넣어줌
    public class NetResponsePartsSell : NetResponse
    {
        /// <summary>
        /// Gold returned for destroying parts, filled by the code that handles the reply.
        /// </summary>
        public int refundGold;

        /// <summary>
        /// Ids of the building parts involved in the sale; starts empty so callers can add to it
        /// without a null check.
        /// </summary>
        public List<int> listBuildingPartsId = new List<int>();
    }

    /// <summary>
    /// Reply for mail actions; the lists start empty, and the counters and flags keep their default
    /// values until the code handling the reply fills them.
    /// </summary>
    public class MailResponse : NetResponse
    {
        public List<bool> m_listRewarded = new List<bool>();
        public List<MBMailInfo> m_listMailInfo = new List<MBMailInfo>();

        public int m_iSuccessCount;
        public int m_iFailCount;
        public bool needRefreshMailList;
        public int m_not_user_mail_cnt;
        public bool m_max_gamemoney_mail;
        public List<MBInfoCard> m_listBuilding = new List<MBInfoCard>();

    }


    /// <summary>
    /// Reply for the version check, holding the notice type, asset bundle version, links, emergency
    /// and notice lists, and the latest version string.
    /// </summary>
    public class VersionResponse : NetResponse
    {
        //공지의 타입
        public MB_NOTICE_TYPE m_eNoticeType;

        //에셋 번들 버전
        public int m_nAssetBundleVersion;

        public string m_downloadLink = string.Empty;

        public List<MBEmergencyInfo>    m_emergencies = new List<MBEmergencyInfo>();
        public List<MBNoticeInfo>       m_notices = new List<MBNoticeInfo>();
        //어셋번들 다운로드 링크 추가
        public string m_strAssetBundleURL = string.Empty;

        public string m_latest_version = string.Empty;
    }

    /// <summary>
    /// Reply carrying whether a review earned a reward.
    /// </summary>
    public class ReviewResponse : NetResponse
    {
        public bool isReward;
    }

    /// <summary>
    /// Reply for coupon redemption, with a reward flag, the code as sent, and the rewards received.
    /// </summary>
    public class CouponResponse : NetResponse
    {
        public bool isReward;

        /// <summary>
        /// Field name kept as it is spelled; it defaults to an empty string rather than null.
        /// </summary>
        public string counponCode = string.Empty;
        public List<MBRewardInfo> listRewardInfo = new List<MBRewardInfo>();
    }

    /// <summary>
    /// 카드 업/그레이드
    /// </summary>
    public class CardLevelAndGradeResponse : NetResponse
    {
        /// <summary>
        /// Card state after an upgrade, plus the level and grade bonuses; this file never fills
        /// these.
        /// </summary>
        public MBInfoCard resultBuldingInfo;
        public float levelBonus;
        public int grade_bonus;
    }

    /// <summary>
    /// Fixed set of friend action codes held as shared instances, so callers compare them by
    /// reference instead of by raw strings.
    /// </summary>
    public class FRIEND_ACTION_TYPE
    {
        /// <summary>
        /// Each instance wraps the short code that is sent to or received from the server; the
        /// private constructor stops any other instances from being created.
        /// </summary>
        static public readonly FRIEND_ACTION_TYPE REQUEST = new FRIEND_ACTION_TYPE("R");
        static public readonly FRIEND_ACTION_TYPE ACCEPT = new FRIEND_ACTION_TYPE("A");
        static public readonly FRIEND_ACTION_TYPE REJECT = new FRIEND_ACTION_TYPE("B");
        static public readonly FRIEND_ACTION_TYPE DELETE = new FRIEND_ACTION_TYPE("D");
        static public readonly FRIEND_ACTION_TYPE EXCEED = new FRIEND_ACTION_TYPE("X");
        static public readonly FRIEND_ACTION_TYPE EXCEED_F = new FRIEND_ACTION_TYPE("XF");
        static public readonly FRIEND_ACTION_TYPE EXCEED_FRI = new FRIEND_ACTION_TYPE("XF_FRI");
        static public readonly FRIEND_ACTION_TYPE EXCEED_W = new FRIEND_ACTION_TYPE("XW");

        /// <summary>
        /// The default "R" is always replaced by the constructor argument, since the constructor is
        /// the only way to build an instance.
        /// </summary>
        public string strcode = "R";

        private FRIEND_ACTION_TYPE(string code)
        {
            strcode = code;
        }

        /// <summary>
        /// Turns a code from the server back into its shared instance by exact, case-sensitive
        /// match, for example "XF_FRI" gives EXCEED_FRI; any unknown code, null included, returns
        /// null, so callers must check for it.
        /// </summary>
        static public FRIEND_ACTION_TYPE GetType(string code)
        {
            switch (code)
            {
                case "R": return REQUEST;
                case "A": return ACCEPT;
                case "B": return REJECT;
                case "D": return DELETE;
                case "X": return EXCEED;
                case "XF": return EXCEED_F;
                case "XF_FRI": return EXCEED_FRI;
                case "XW": return EXCEED_W;
            }

            return null;
        }

    }

    /// <summary>
    /// Static slot for one instance of this MonoBehaviour, shared by every part of the partial
    /// class; this file neither reads nor writes it.
    /// </summary>
    private static MBNetworkHTTP _instance = null;

    /// <summary>
    /// Error categories with fixed integer values; keep the numbers unchanged if they are stored or
    /// compared as ints.
    /// </summary>
    public enum FM_WWW_ERRORTYPE
    {
        NULL = 0,   //모기록 없음
        CONTENTSERROR = 1,  //응답내용 이상
        WWWERROR = 2,   //WWW에러
        NOHEADERERROR = 3, //응답내용이 없음
    };

    /// <summary>
    /// Sends an invite with room settings, the sender's profile, this client's TCP endpoint and the
    /// receiver's ids; sender and receiver must be non-null because their fields are read directly.
    /// When the server reports invite_success 1 with price type 1, the price is taken from local
    /// gold and the top bar is refreshed; other price types change nothing here.
    /// </summary>
    public IEnumerator RequestFuncCoupleInviteMsgSend(int room_index, int room_lv, int room_max_player, int room_type, FMRecommandCoupleInfo sender, FMRecommandCoupleInfo receiver, string invite_msg, bool speed, NetResponse result = null)
    {
        // The request is an outer object holding the header and then a nested parameter object;
        // the two WriteObjectEnd calls at the end close them in reverse order.
        JsonWriterWrapper writer = new JsonWriterWrapper();

        writer.WriteObjectStart();
        WriteRequestHeder(writer, "FuncCoupleInviteMsgSend");

        writer.WriteObjectStart();

        // 보내는 사람 정보
        writer.WritePair("room_index", room_index);
        writer.WritePair("room_lv", room_lv);
        writer.WritePair("room_max_player", room_max_player);
        writer.WritePair("room_type", room_type);

        writer.WritePair("sender_nick", sender.nickname);
        writer.WritePair("sender_pic_url", sender.pic_url);
        writer.WritePair("sender_game_money", sender.game_money);
        writer.WritePair("sender_uid", sender.uid);

        writer.WritePair("sender_gender", sender.gender);
        writer.WritePair("sender_user_lv", sender.user_lv);

        writer.WritePair("sender_user_kakao_playerId", sender.kakao_playerId);

		// 추천 메세지
		writer.WritePair("sender_text_message", invite_msg);

		// Sends the TCP host and port from MBBuildSetting with the invite.
		writer.WritePair("cur_tcp_url", MBBuildSetting.NETWORK_TCP_IP);
		writer.WritePair("cur_tcp_port", MBBuildSetting.NETWORK_TCP_PORT);

		// 받는 사람 정보
		writer.WritePair("rcv_user_uid", receiver.uid);
        writer.WritePair("rcv_user_kakao_playerId", receiver.kakao_playerId);


        // 앤젤공습 전용
        writer.WritePair("sender_gamemode", speed ? 1 : 0);

        // 유저 연령대 정보
        {
            // Starts from age_type as given, so a value below 1900 is passed through unchanged as
            // an age category.
            int tempSenderAt = sender.age_type;

            // 생년월일(1990 같은 형식으로 서버에서 받아옴)을 변환(게임 타입[젊음1 중장년2 등])
            if (sender.age_type >= 1900)
            {
                // The current year is taken from MBUtil.ToDateTimeFromNow converted to local time.
                DateTime time = MBUtil.ToDateTimeFromNow().ToLocalTime();
                // The +1 counts the birth year as age 1, so with birth year B and current year
                // B+19, age is 20.
                int age = time.Year - sender.age_type + 1; // 계산상 보정(2018년생이 2018년부터 1살).

                // Bands are under 20 → 1, 20–29 → 2, 30–39 → 3, 40 or over → 4; for example age 20
                // fails the first test and gets 2, and age 40 falls to 4.
                if (20 > age)
                    tempSenderAt = 1;
                else if (30 > age)
                    tempSenderAt = 2;
                else if (40 > age)
                    tempSenderAt = 3;
                else
                    tempSenderAt = 4;
            }

            // The braces limit tempSenderAt to this block; only the mapped value is sent as
            // sender_age_type.
            writer.WritePair("sender_age_type", tempSenderAt);
        }
        writer.WritePair("sender_open_age", sender.open_age);

		writer.WriteObjectEnd();

		writer.WriteObjectEnd();

        // 콜!
        if (result == null)
            result = new NetResponse();

        // Waits for NetCall to finish filling result; retdata is read only after this yield
        // returns.
        yield return StartCoroutine(NetCall(MBUtil.StrToByteArray(writer.ToString()), result, false, false, false));

        if (result.isSuccess() == true)
        {
            // The price is charged only when the server confirms with invite_success 1.
            int invite_success = result.retdata["invite_success"].AsInt;
            if (invite_success == 1)
            {
                int price = result.retdata["invite_price"].AsInt;
                int price_type = result.retdata["invite_price_type"].AsInt;

                if (price_type == 1)
                {
                    // Gold is taken away locally from the server's invite_price instead of
                    // reloading the user's balance; UpdateUI follows so the top bar shows the new
                    // amount.
                    MBUserInfo.Instance.nGold.Val -= price;
                    MBTopInfomation.Instance.UpdateUI();
                }
            }
        }

        // Reached on both success and failure, so OnDone runs once per call either way.
        result.OnDone();
    }

    //초대 수락/거절
    public IEnumerator RequestFuncCoupleInviteMsgRecv(string invite_kakao_playerId, bool bAccept, int rejectType, NetResponse result = null)
    {
        // Builds a reply to a received invite: the inviter's player id, accept as 1 or 0, and a
        // reject type.
        JsonWriterWrapper writer = new JsonWriterWrapper();

        writer.WriteObjectStart();
        WriteRequestHeder(writer, "FuncCoupleInviteMsgRecv");

        writer.WriteObjectStart();

        // 보내는 사람 정보
        writer.WritePair("invite_kakao_playerId", invite_kakao_playerId);
        // The bool is sent as 1 for accept and 0 for reject.
        writer.WritePair("is_accept", bAccept ? 1 : 0);
        writer.WritePair("reject_type", rejectType);

        writer.WriteObjectEnd();

        writer.WriteObjectEnd();

        // 콜!
        if (result == null)
            result = new NetResponse();

        yield return StartCoroutine(NetCall(MBUtil.StrToByteArray(writer.ToString()), result, false, false, false));

        if (result.isSuccess() == true)
        {
            int isRejcet = result.retdata["is_reject"].AsInt;

            // 돈 보상
            int itemAdd_type = result.retdata["add_item_type"].AsInt;
            int itemAdd_amount = result.retdata["add_item_amount"].AsInt;
            // Only item type 1 adds add_item_amount to local gold; any other type leaves local
            // state unchanged.
            if (itemAdd_type == 1)
            {
                MBUserInfo.Instance.nGold.Val += itemAdd_amount;
                MBTopInfomation.Instance.UpdateUI();
            }
        }

        result.OnDone();
    }

    /// <summary>
    /// Fetches the friends who can receive a comeback message, along with the daily and total send
    /// limits and counts, and stores them in SocialExtension statics.
    /// </summary>
    public IEnumerator RequestFuncComebackMsg(NetResponse result = null)
    {
        JsonWriterWrapper writer = new JsonWriterWrapper();

        writer.WriteObjectStart();
        WriteRequestHeder(writer, "FuncComebackMsg");

        writer.WriteObjectStart();

        writer.WriteObjectEnd();

        writer.WriteObjectEnd();

        // 콜!
        if (result == null)
            result = new NetResponse();

        yield return StartCoroutine(NetCall(MBUtil.StrToByteArray(writer.ToString()), result, false, false, false));

        if (result.isSuccess() == true)
        {
            // The list is cleared before it is filled so it holds only this reply's friends; it
            // stays empty if comeback_friendlist is missing.
            SocialExtension.ComebackFriends_sns_uid.Clear();
            JSONArray comebackFriendlist = result.retdata["comeback_friendlist"].AsArray;
            if (comebackFriendlist != null)
            {
                for (int i = 0; i < comebackFriendlist.Count; i++)
                {
                    JSONNode friendData = comebackFriendlist[i];

                    string friendkakao_uid = (string)friendData["sns_uid"];
                    // Entries with a missing or empty sns_uid are skipped, so the list never holds
                    // blank ids.
                    if (!string.IsNullOrEmpty(friendkakao_uid))
                    {
                        SocialExtension.ComebackFriends_sns_uid.Add(friendkakao_uid);
                    }
                }
            }

            // The daily and total counters are overwritten on each successful call; they stay as
            // they were when the call fails.
            SocialExtension.ComebackMsgTodaySendCount_Max = result.retdata["today_max_cnt"].AsInt;
            SocialExtension.ComebackMsgTodaySendCount_Cur = result.retdata["today_send_cnt"].AsInt;

            SocialExtension.ComebackMsgTotalSendCount_Cur = result.retdata["total_send_cnt"].AsInt;
            SocialExtension.ComebackMsgTotalSendCount_Max = result.retdata["total_max_cnt"].AsInt;

        }

        result.OnDone();
    }

    // 카카오톡 메세지 보내기
    public IEnumerator RequestFuncComebackMsg(List<string> friendUIDs , NetResponse result = null)
    {
        // Sends the given friend UIDs as a JSON string array under game_uid_list, then records the
        // ids the server says it sent to.
        JsonWriterWrapper writer = new JsonWriterWrapper();

        writer.WriteObjectStart();
        WriteRequestHeder(writer, "FuncComebackMsgSend");

        writer.WriteObjectStart();

        writer.WritePropertyName("game_uid_list");

        writer.WriteArrayStart();

        // friendUIDs must be non-null; an empty list sends an empty array, and order is kept.
        foreach (string kakao_uid in friendUIDs)
        {
            writer.Write(kakao_uid);
        }

        writer.WriteArrayEnd();

        writer.WriteObjectEnd();

        writer.WriteObjectEnd();

        // 콜!
        if (result == null)
            result = new NetResponse();

        yield return StartCoroutine(NetCall(MBUtil.StrToByteArray(writer.ToString()), result, false, false, false));

        if (result.isSuccess() == true)
        {
            // Cleared before refilling so it holds only the ids from this reply's sended_uids; it
            // stays empty if the array is missing.
            SocialExtension.ComebackFriendKs_succeeded_uid.Clear();

            JSONArray sended_uids = result.retdata["sended_uids"].AsArray;

            if (sended_uids != null)
            {
                for (int i = 0; i < sended_uids.Count; i++)
                    SocialExtension.ComebackFriendKs_succeeded_uid.Add((string)sended_uids[i]);
            }
        }

        result.OnDone();
    }

    /// <summary>
    /// 카드잠금 상태 변경
    /// </summary>
    /// <param name="on_bd_idx">켜줄건 bd_idx Id</param>
    /// <param name="off_bd_idx">꺼줄건 bd_idx Id</param>
    public IEnumerator RequestFuncBDOnOffDeck(int on_bd_idx, int off_bd_idx, NetResponse result = null)
    {
        // Switches one card on and one off in the deck in a single request; no local state changes
        // here, so the caller reads the outcome from result.
        JsonWriterWrapper writer = new JsonWriterWrapper();

        writer.WriteObjectStart();
        WriteRequestHeder(writer, "FuncBDOnOffDeck");

        writer.WriteObjectStart();
        
        writer.WritePair("on_bd_idx", on_bd_idx);
        writer.WritePair("off_bd_idx", off_bd_idx);

        writer.WriteObjectEnd();

        writer.WriteObjectEnd();

        // 콜!
        if (result == null)
            result = new NetResponse();

        // Set before NetCall so these return codes are passed to it for this request only; it
        // overwrites anything the caller set on the same result.
        result.ignoreRetcodes = new int[] { 1201, 1202, 1203, 1204 };

        yield return StartCoroutine(NetCall(MBUtil.StrToByteArray(writer.ToString()), result, false, false, false));

        result.OnDone();
    }

    /// <summary>
    /// 캐릭터 판매 요청
    /// </summary>
    /// <param name="saleFriends">판매할 캐릭터 목록</param>
    public IEnumerator RequestFuncCharacterSell(List<MBInfoCharacterData> saleFriends ,NetResponse result = null)
    {
        // Sells several characters in one request, sending each inventory id as a string in the
        // mycharacter_ids array.
        JsonWriterWrapper writer = new JsonWriterWrapper();

        writer.WriteObjectStart();
        WriteRequestHeder(writer, "FuncCharacterSell");

        writer.WriteObjectStart();

        writer.WritePropertyName("mycharacter_ids");
        
        writer.WriteArrayStart();
        
        // saleFriends must be non-null; the same list is used again after the reply to log and
        // remove each character.
        foreach(MBInfoCharacterData data in saleFriends)
        {   
            writer.Write(data.m_i64InvenId.ToString());
        }
        writer.WriteArrayEnd();

        writer.WriteObjectEnd();

        writer.WriteObjectEnd();
        
        // 콜!
        if (result == null)
            result = new NetResponse();

        yield return StartCoroutine(NetCall(MBUtil.StrToByteArray(writer.ToString()), result, false, false, false));

        // On success each sold character is logged with its name, grade and level, then taken out
        // of MBUserInfo.listCharacter with List.Remove, which drops the first matching element.
        if (result.isSuccess() == true)
        {
            //로그
            foreach (MBInfoCharacterData charUseData in saleFriends)
            {
                LogDataForKakao logData = new LogDataForKakao();
                logData.label = "캐릭터 판매";
                logData.valueStr = charUseData.GetCharacterData().m_strName;
                logData.memo = charUseData.GetCharacterData().gradeInt.ToString();
                logData.actionAttr1 = charUseData.m_nLevel.ToString();

                LogForKakao.SendActionLog(LogForKakao.eActionLog.character_sell, logData);

                MBUserInfo.Instance.listCharacter.Remove(charUseData);
            }

            // sell_gold is the total for the whole batch and is added once through AddCost.
            int sellGold = result.retdata["sell_gold"].AsInt;

            MBUserInfo.Instance.AddCost(MB_SHOP_TYPE_PRICE.GOLD, sellGold);
        }

        result.OnDone();
    }

    /// <summary>
    /// 다이스 판매 요청
    /// </summary>
    /// <param name="diceInvenID">판매할 다이스 인벤 id</param>
    public IEnumerator RequestFuncDiceSell(long diceInvenID, NetResponse result = null)
    {
        // Sells one die by its inventory id, sent as a long, and adds the returned sell_gold
        // through AddCost.
        JsonWriterWrapper writer = new JsonWriterWrapper();

        writer.WriteObjectStart();
        WriteRequestHeder(writer, "FuncDiceSell");

        writer.WriteObjectStart();

        writer.WritePair("mydice_id", diceInvenID);

        writer.WriteObjectEnd();

        writer.WriteObjectEnd();

        // 콜!
        if (result == null)
            result = new NetResponse();

        yield return StartCoroutine(NetCall(MBUtil.StrToByteArray(writer.ToString()), result, false, false, false));

        if (result.isSuccess() == true)
        {
            int sellGold = result.retdata["sell_gold"].AsInt;

            MBUserInfo.Instance.AddCost(MB_SHOP_TYPE_PRICE.GOLD, sellGold);
        }

        result.OnDone();
    }

    /// <summary>
    /// 뽑기 이벤트 중인지 체크
    /// </summary>
    public IEnumerator RequestFuncGaChaEvent(NetResponse result = null)
    {
        // Asks whether a special event is running by sending FuncSpecialEvent with evt_id fixed at
        // 1.
        JsonWriterWrapper writer = new JsonWriterWrapper();

        writer.WriteObjectStart();
        WriteRequestHeder(writer, "FuncSpecialEvent");

        writer.WriteObjectStart();

        writer.WritePair("evt_id", 1);

        writer.WriteObjectEnd();

        writer.WriteObjectEnd();

        // 콜!
        if (result == null)
            result = new NetResponse();

        // These codes are passed to NetCall for this query; the caller reads retdata itself, since
        // nothing local changes here.
        result.ignoreRetcodes = new int[] { 1007, 1208, 1209 };
        yield return StartCoroutine(NetCall(MBUtil.StrToByteArray(writer.ToString()), result, false, false, false));

        if (result.isSuccess() == true)
        {

        }

        result.OnDone();
    }

    /// <summary>
    /// 복귀이벤트 정보 요청
    /// </summary>
    public IEnumerator RequestFuncComebackEvent(bool isErrorPopup, NetResponse result = null)
    {
        // Requests comeback event data; the caller reads the reply from result.
        JsonWriterWrapper writer = new JsonWriterWrapper();

        writer.WriteObjectStart();
        WriteRequestHeder(writer, "FuncComebackEvent");

        writer.WriteObjectStart();

        writer.WriteObjectEnd();

        writer.WriteObjectEnd();

        // 콜!
        if (result == null)
            result = new NetResponse();

        // Codes 1057 and 1058 go into ignoreRetcodes only when isErrorPopup is false; when it is
        // true, NetCall gets no list from this method.
        if(isErrorPopup == false)
            result.ignoreRetcodes = new int[] { 1057, 1058 };

        yield return StartCoroutine(NetCall(MBUtil.StrToByteArray(writer.ToString()), result, false, false, false));

        if (result.isSuccess() == true)
        {

        }

        result.OnDone();
    }

    /// <summary>
    /// 복귀이벤트 보상 요구
    /// </summary>
    public IEnumerator RequestFuncComebackReward(int idx, int curDay, NetResponse result = null)
    {
        // Claims a comeback event reward; the caller reads the reply from result.
        JsonWriterWrapper writer = new JsonWriterWrapper();

        writer.WriteObjectStart();
        WriteRequestHeder(writer, "FuncComebackReward");

        writer.WriteObjectStart();

        // curDay is sent as evt_type and idx as evt_idx, so the parameter order does not match the
        // key names.
        writer.WritePair("evt_type", curDay);
        writer.WritePair("evt_idx", idx);


        writer.WriteObjectEnd();

        writer.WriteObjectEnd();

        // 콜!
        if (result == null)
            result = new NetResponse();

        yield return StartCoroutine(NetCall(MBUtil.StrToByteArray(writer.ToString()), result, false, false, false));

        if (result.isSuccess() == true)
        {

        }

        result.OnDone();
    }


    /// <summary>
    /// 별칼 점수 정보 얻기
    /// </summary>
    public IEnumerator RequestFuncStarPointInfo(NetResponse result = null)
    {
        // Requests star point info with return codes 1062–1064 passed to NetCall; the caller reads
        // the reply.
        JsonWriterWrapper writer = new JsonWriterWrapper();

        writer.WriteObjectStart();
        WriteRequestHeder(writer, "FuncStarPointInfo");

        writer.WriteObjectStart();

        writer.WriteObjectEnd();

        writer.WriteObjectEnd();

        // 콜!
        if (result == null)
            result = new NetResponse();

        result.ignoreRetcodes = new int[] { 1062, 1063, 1064 };

        yield return StartCoroutine(NetCall(MBUtil.StrToByteArray(writer.ToString()), result, false, false, false));

        if (result.isSuccess() == true)
        {

        }

        result.OnDone();
    }

    public IEnumerator RequestFuncStarPointReward(int rewardStep, NetResponse result = null)
    {
        // Claims the reward for one step, using the same return-code list as the info request.
        JsonWriterWrapper writer = new JsonWriterWrapper();

        writer.WriteObjectStart();
        WriteRequestHeder(writer, "FuncStarPointReward");

        writer.WriteObjectStart();

        writer.WritePair("reward_step", rewardStep);

        writer.WriteObjectEnd();

        writer.WriteObjectEnd();

        // 콜!
        if (result == null)
            result = new NetResponse();

        result.ignoreRetcodes = new int[] { 1062, 1063, 1064 };

        yield return StartCoroutine(NetCall(MBUtil.StrToByteArray(writer.ToString()), result, false, false, false));

        if (result.isSuccess() == true)
        {

        }

        result.OnDone();
    }


    /// <summary>
    /// 카드 config 정보 요청
    /// </summary>
    public IEnumerator RequestFuncCardConfig(NetResponse result = null)
    {
        // Loads each card's open flag from the server into MBCard's shared dictionary.
        JsonWriterWrapper writer = new JsonWriterWrapper();

        writer.WriteObjectStart();
        WriteRequestHeder(writer, "FuncBDConfig");

        writer.WriteObjectStart();

        writer.WriteObjectEnd();

        writer.WriteObjectEnd();

        // 콜!
        if (result == null)
            result = new NetResponse();

        yield return StartCoroutine(NetCall(MBUtil.StrToByteArray(writer.ToString()), result, false, false, false));

        if (result.isSuccess() == true)
        {
            // The dictionary is created if it is null, or cleared otherwise, so ids missing from
            // this reply do not keep an earlier flag.
            if (MBCard.s_dicIsOpen == null)
                MBCard.s_dicIsOpen = new Dictionary<int, bool>();
            else
                MBCard.s_dicIsOpen.Clear();

            Debug.Log1("check1");

            JSONArray bd_onofflist = result.retdata["bd_onofflist"].AsArray;

            for (int i = 0; i < bd_onofflist.Count; i++)
            {
                JSONNode jNodeBD = bd_onofflist[i];

                int bd_idx = jNodeBD["id"].AsInt;
                // Only an open value of exactly 1 counts as open; 0, 2 or a missing value give
                // false.
                bool bOpen = (jNodeBD["open"].AsInt == 1);

                MBCard.SetCardOpen(bd_idx, bOpen);
            }
        }

        result.OnDone();
    }

    /// <summary>
    /// 캐릭터 config 정보 요청
    /// </summary>
    public IEnumerator RequestFuncCharacterConfig(NetResponse result = null)
    {
        // Passes the whole retdata to MBCharacterData.LoadData_characterlist, which does the
        // parsing.
        JsonWriterWrapper writer = new JsonWriterWrapper();

        writer.WriteObjectStart();
        WriteRequestHeder(writer, "FuncCharacterConfig");

        writer.WriteObjectStart();

        writer.WriteObjectEnd();

        writer.WriteObjectEnd();

        // 콜!
        if (result == null)
            result = new NetResponse();

        yield return StartCoroutine(NetCall(MBUtil.StrToByteArray(writer.ToString()), result, false, false, false));

        if (result.isSuccess() == true)
        {
            MBCharacterData.LoadData_characterlist(result.retdata);
        }

        result.OnDone();
    }
    
    /// <summary>
    /// 다이스 config 정보 요청
    /// </summary>
    public IEnumerator RequestFuncDiceConfig(NetResponse result = null)
    {
        // Passes the whole retdata to MBDiceData.LoadData_dicelist, which does the parsing.
        JsonWriterWrapper writer = new JsonWriterWrapper();

        writer.WriteObjectStart();
        WriteRequestHeder(writer, "FuncDiceConfig");

        writer.WriteObjectStart();
        writer.WriteObjectEnd();

        writer.WriteObjectEnd();

        // 콜!
        if (result == null)
            result = new NetResponse();

        yield return StartCoroutine(NetCall(MBUtil.StrToByteArray(writer.ToString()), result, false, false, false));

        if (result.isSuccess() == true)
        {
            MBDiceData.LoadData_dicelist(result.retdata);
        }

        result.OnDone();
    }

    /// <summary>
    /// PVP 정보 요청
    /// </summary>
    /// <returns></returns>
    public IEnumerator RequestFuncCompetitionDesign(NetResponse result = null)
    {
        // Loads competition settings, win-streak rewards and the user's competition stats into the
        // shared MBDesignData.m_CompetitionDesign; each of the three sections is applied only if
        // it is present in the reply.
        JsonWriterWrapper writer = new JsonWriterWrapper();
        writer.WriteObjectStart();
        // The header and the opening of the empty parameter object share one line; the request
        // still has the same nesting as the others.
        WriteRequestHeder(writer, "FuncCompetitionDesign"); writer.WriteObjectStart();

        writer.WriteObjectEnd();
        writer.WriteObjectEnd();

        // 콜!
        if (result == null)
            result = new NetResponse();

        yield return StartCoroutine(NetCall(MBUtil.StrToByteArray(writer.ToString()), result, false, false, false));

        if (result.isSuccess() == true)
        {
            if (result.retdata["competition_design"] != null)
            {
                JSONNode competition_design = result.retdata["competition_design"];

                MBDesignData.m_CompetitionDesign.season_no = competition_design["season_no"].AsInt;
                MBDesignData.m_CompetitionDesign.status = competition_design["status"].AsInt;
                MBDesignData.m_CompetitionDesign.open_remain_timestamp = competition_design["open_remain_timestamp"].AsDouble;
                MBDesignData.m_CompetitionDesign.close_remain_timestamp = competition_design["close_remain_timestamp"].AsDouble;
                // Records the time the remaining-time values arrived, next to
                // open_remain_timestamp and close_remain_timestamp.
                MBDesignData.m_CompetitionDesign.m_receiveTime = MBUtil.ToDateTimeFromNow();
                JSONArray openTime = competition_design["open_time"].AsArray;
                if (openTime != null && openTime.Count > 0)
                {
                    for (int i = 0; i < openTime.Count; i++)
                    {
                        int idx = openTime[i]["idx"].AsInt;
                        // Open times are merged by idx: a new idx adds an entry, and an existing
                        // one has its fields reassigned; entries whose idx is missing from the
                        // reply are never removed.
                        if (MBDesignData.m_CompetitionDesign.open_time.ContainsKey(idx) == false)
                        {
                            MBDesignData.CompetitionDesign.OpenTime tempOpenTime = new MBDesignData.CompetitionDesign.OpenTime();

                            tempOpenTime.idx = idx;
                            tempOpenTime.str_starttime = (string)openTime[i]["str_starttime"];
                            tempOpenTime.str_endtime = (string)openTime[i]["str_endtime"];
                            tempOpenTime.stmp_starttime = openTime[i]["stmp_starttime"].AsDouble;
                            tempOpenTime.stmp_endtime = openTime[i]["stmp_endtime"].AsDouble;
                            tempOpenTime.is_active = (openTime[i]["is_active"].AsInt == 1);
                            MBDesignData.m_CompetitionDesign.open_time.Add(tempOpenTime.idx, tempOpenTime);
                        }
                        else
                        {
                            // For a known idx, the stored entry is fetched and each field is
                            // assigned again from the reply.
                            MBDesignData.CompetitionDesign.OpenTime tempOpenTime = MBDesignData.m_CompetitionDesign.open_time[idx];
                            tempOpenTime.idx = idx;
                            tempOpenTime.str_starttime = (string)openTime[i]["str_starttime"];
                            tempOpenTime.str_endtime = (string)openTime[i]["str_endtime"];
                            tempOpenTime.stmp_starttime = openTime[i]["stmp_starttime"].AsDouble;
                            tempOpenTime.stmp_endtime = openTime[i]["stmp_endtime"].AsDouble;
                            tempOpenTime.is_active = (openTime[i]["is_active"].AsInt == 1);
                        }
                    }
                }
                MBDesignData.m_CompetitionDesign.enter_level = competition_design["enter_level"].AsInt;
                MBDesignData.m_CompetitionDesign.game_use_ticket = competition_design["game_use_ticket"].AsInt;
                MBDesignData.m_CompetitionDesign.basic_win_trophy = competition_design["basic_win_trophy"].AsInt;
                MBDesignData.m_CompetitionDesign.basic_defeat_trophy = competition_design["basic_defeat_trophy"].AsInt;
            }
            if (result.retdata["win_streak_reward"] != null)
            {
                JSONArray winStreakRewardArray = result.retdata["win_streak_reward"].AsArray;
                if (winStreakRewardArray != null && winStreakRewardArray.Count > 0)
                {
                    for (int i = 0; i < winStreakRewardArray.Count; i++)
                    {
                        int win_streak = winStreakRewardArray[i]["win_streak"].AsInt;
                        // Rewards are merged by win_streak in the same way, so the dictionary only
                        // grows and stale streak levels stay in it.
                        if (MBDesignData.m_CompetitionDesign.win_streak_reward.ContainsKey(win_streak) == false)
                        {
                            MBDesignData.CompetitionDesign.WinStreakReward rewardData = new MBDesignData.CompetitionDesign.WinStreakReward();
                            rewardData.item_type = winStreakRewardArray[i]["item_type"].AsInt;
                            rewardData.item_amount = winStreakRewardArray[i]["item_amount"].AsInt;
                            rewardData.ui_item_amount = winStreakRewardArray[i]["ui_item_amount"].AsInt;
                            rewardData.win_streak = win_streak;

                            MBDesignData.m_CompetitionDesign.win_streak_reward.Add(win_streak, rewardData);
                        }
                        else
                        {
                            MBDesignData.CompetitionDesign.WinStreakReward rewardData = MBDesignData.m_CompetitionDesign.win_streak_reward[win_streak];
                            rewardData.item_type = winStreakRewardArray[i]["item_type"].AsInt;
                            rewardData.item_amount = winStreakRewardArray[i]["item_amount"].AsInt;
                            rewardData.ui_item_amount = winStreakRewardArray[i]["ui_item_amount"].AsInt;
                            rewardData.win_streak = win_streak;
                        }
                    }
                }
            }
            // The user's wins, losses, points, streak, trophies, tickets and best points are
            // overwritten only when user_info is present.
            if (result.retdata["user_info"] != null)
            {
                JSONNode user_info = result.retdata["user_info"];

                MBDesignData.m_CompetitionDesign.win = user_info["win"].AsInt;
                MBDesignData.m_CompetitionDesign.defeat = user_info["defeat"].AsInt;
                MBDesignData.m_CompetitionDesign.win_point = user_info["win_point"].AsInt;
                MBDesignData.m_CompetitionDesign.win_streak = user_info["win_streak"].AsInt;
                MBDesignData.m_CompetitionDesign.trophy = user_info["trophy"].AsInt;
                MBDesignData.m_CompetitionDesign.challenge_ticket = user_info["challenge_ticket"].AsInt;
                MBDesignData.m_CompetitionDesign.high_win_point = user_info["high_win_point"].AsInt;
            }
        }

        result.OnDone();
    }

    /// <summary>
    /// PVP 버튼 체크
    /// </summary>
    /// <returns></returns>
    public IEnumerator RequestFuncCompetitionOnOff(NetResponse result = null)
    {
        // Sets the competition status from the server's button flag: "on" gives 2; any other
        // value, or a failed call, gives 1.
        JsonWriterWrapper writer = new JsonWriterWrapper();
        writer.WriteObjectStart();
        WriteRequestHeder(writer, "FuncCompetitionOnOff"); writer.WriteObjectStart();

        writer.WriteObjectEnd();
        writer.WriteObjectEnd();

        // 콜!
        if (result == null)
            result = new NetResponse();

        yield return StartCoroutine(NetCall(MBUtil.StrToByteArray(writer.ToString()), result, false, false, false));

        if (result.isSuccess() == true)
        {
            // The comparison is exact, so "ON" or a missing value counts as off and sets status 1.
            string enter_btn_delete = (string)result.retdata["enter_btn_delete"];
            if (enter_btn_delete == "on")
            {
                MBDesignData.m_CompetitionDesign.status = 2;
            }
            else
            {
                MBDesignData.m_CompetitionDesign.status = 1;
            }
        }
        else
        {
            // A failed call also sets status 1, so the status is always reset when this runs.
            MBDesignData.m_CompetitionDesign.status = 1;
        }
        result.OnDone();
    }
}
