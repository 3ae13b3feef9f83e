using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

/// <summary>
/// 편의성 클래스: restart, server time, number and time texts, local keys, TCP string fields,
/// Kakao option events.
/// </summary>
public static partial class MBUtil
{
    // Backing fields of RoomSerVersion / AddNewFucntion (MBUtil.cs).
    private static int m_roomSerVersion;
    private static bool m_addNewFuction;

    // Time of the last accepted click (IsDuplicateClick).
    private static float lastClickedTime;

    // -------------------------------------------------
    // Restart
    // -------------------------------------------------

    /// <summary>
    /// Restarts the game from the beginning: the main frame tears itself down and loads
    /// Scene_Restart, which goes back to the common scene and so to the title. Before the main
    /// frame exists (from the logo) Scene_Restart is loaded directly.
    /// </summary>
    public static void RestartGame()
    {
        MBMainFrame mainFrame = MBGlobal.Instance().m_MainFrame;

        if (mainFrame != null)
        {
            mainFrame.DestoryMainframe();
        }
        else
        {
            UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("Scene_Restart");
        }
    }

    // -------------------------------------------------
    // Server time. The version check gives the server's clock; every "now" below is the local
    // clock moved by the difference measured then.
    // -------------------------------------------------
    private static double s_dServerTimeGap;
    private static readonly DateTime s_epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    public static void setBasisTime(double dServerTime)
    {
        s_dServerTimeGap = dServerTime - (DateTime.UtcNow - s_epoch).TotalSeconds;
    }

    // Server time now, in unix seconds.
    public static long UnixTimeNow()
    {
        return (long)((DateTime.UtcNow - s_epoch).TotalSeconds + s_dServerTimeGap);
    }

    // Server time now (UTC).
    public static DateTime ToDateTimeFromNow()
    {
        return DateTime.UtcNow.AddSeconds(s_dServerTimeGap);
    }

    public static DateTime ToDateTimeFromEpoch(long lUnixTime)
    {
        return s_epoch.AddSeconds(lUnixTime);
    }

    // Hours since the epoch.
    public static long ConvertDateToUnixTime_hh(DateTime date)
    {
        return (long)(date.ToUniversalTime() - s_epoch).TotalHours;
    }

    public static DateTime ConvertDateToUnixTime_hh(long lHours)
    {
        return s_epoch.AddHours(lHours);
    }

    // Unix seconds as the time in Korea (UTC+9), where the server's daily events turn over.
    public static DateTime ConvertDateToKoreaTime(long lUnixTime)
    {
        return DateTime.SpecifyKind(s_epoch.AddSeconds(lUnixTime).AddHours(9), DateTimeKind.Unspecified);
    }

    // Whether the server time now lies in [lStart, lEnd] (unix seconds).
    public static bool IsEventTimeCheck(long lStart, long lEnd)
    {
        long now = UnixTimeNow();
        return lStart <= now && now <= lEnd;
    }

    // -------------------------------------------------
    // Time texts
    // -------------------------------------------------

    /// <summary>
    /// A duration as text in its largest unit (e.g. "3d", "5h"); bTwoUnits adds the next unit,
    /// bSeconds lets the text go down to seconds (otherwise a minute is the smallest).
    /// </summary>
    public static string TimestampToLangStr(long lSeconds, bool bTwoUnits = false, bool bSeconds = false)
    {
        if (lSeconds < 0)
            lSeconds = 0;

        long[] units = { 30L * 86400L, 7L * 86400L, 86400L, 3600L, 60L, 1L };
        int last = bSeconds ? units.Length - 1 : units.Length - 2;

        StringBuilder sb = new StringBuilder();
        int shown = 0;
        long rest = lSeconds;

        for (int i = 0; i <= last && shown < (bTwoUnits ? 2 : 1); ++i)
        {
            long value = rest / units[i];
            if (value <= 0 && !(shown == 0 && i == last))
                continue;

            rest -= value * units[i];
            sb.Append(UnitText((TimePrefix)i, value));
            ++shown;
        }

        return sb.ToString();
    }

    private static string UnitText(TimePrefix ePrefix, long value)
    {
        switch (ePrefix)
        {
            case TimePrefix.month:	return value + "mo";
            case TimePrefix.week:	return value + "w";
            case TimePrefix.day:	return value + "d";
            case TimePrefix.hour:	return string.Format(MBText.time_hour_a, value);
            case TimePrefix.minute:	return string.Format(MBText.time_minute, value);
        }
        return string.Format(MBText.time_second, value);
    }

    // Seconds as "m:ss" (or "h:mm:ss" from an hour).
    public static string TimeSecToString(int nSeconds)
    {
        if (nSeconds < 0)
            nSeconds = 0;

        int h = nSeconds / 3600;
        int m = (nSeconds % 3600) / 60;
        int s = nSeconds % 60;

        if (h > 0)
            return string.Format("{0}:{1:00}:{2:00}", h, m, s);

        return string.Format("{0}:{1:00}", m, s);
    }

    // -------------------------------------------------
    // Number texts
    // -------------------------------------------------
    private static readonly double[] s_moneyUnits = { 1e12, 1e9, 1e6, 1e3 };
    private static readonly string[] s_moneyUnitNames = { "T", "B", "M", "K" };

    /// <summary>
    /// Money in its two largest units, e.g. 1,234,567,890 -> "1B 234M" (below a thousand the plain
    /// number). bNoSpace writes the layers without a space between them.
    /// </summary>
    public static string GetMoneyStringTwoLayer(double dMoney, bool bNoSpace = false)
    {
        bool bMinus = dMoney < 0;
        double money = Math.Floor(Math.Abs(dMoney));

        int first = -1;
        for (int i = 0; i < s_moneyUnits.Length; ++i)
        {
            if (money >= s_moneyUnits[i])
            {
                first = i;
                break;
            }
        }

        string text;
        if (first < 0)
        {
            text = money.ToString("0");
        }
        else
        {
            double high = Math.Floor(money / s_moneyUnits[first]);
            text = high.ToString("#,0") + s_moneyUnitNames[first];

            if (first + 1 < s_moneyUnits.Length)
            {
                double low = Math.Floor((money - high * s_moneyUnits[first]) / s_moneyUnits[first + 1]);
                if (low > 0)
                    text += (bNoSpace ? string.Empty : " ") + low.ToString("0") + s_moneyUnitNames[first + 1];
            }
        }

        return bMinus ? "-" + text : text;
    }

    public static string GetNumberTwoLayer(double dNumber)
    {
        return GetMoneyStringTwoLayer(dNumber);
    }

    public static string GetAngelMoney(double dMoney)
    {
        return GetMoneyStringTwoLayer(dMoney);
    }

    public static string GetCommaNumber(int nNumber)
    {
        return nNumber.ToString("#,0");
    }

    public static string GetCommaNumber(double dNumber)
    {
        return Math.Floor(dNumber).ToString("#,0");
    }

    public static string NumberFormat(int nNumber)
    {
        return nNumber.ToString("#,0");
    }

    // A count as "x5".
    public static string NumberXFormat(int nNumber)
    {
        return "x" + nNumber.ToString("#,0");
    }

    // Amount text of a reward: money as money, everything else as a count.
    public static string GetStringByRewardItem(MB_SHOP_TYPE_ITEM eType, int nAmount)
    {
        switch (eType)
        {
            case MB_SHOP_TYPE_ITEM.GOLD:
            case MB_SHOP_TYPE_ITEM.INGAME_MONEY:
            case MB_SHOP_TYPE_ITEM.EVENT_MONEY:
                return GetMoneyStringTwoLayer(nAmount);
        }
        return NumberXFormat(nAmount);
    }

    // Format (with {0} for the amount) of a reward's quantity.
    public static string GetRewardQuantityUnit(MB_SHOP_TYPE_ITEM eType)
    {
        switch (eType)
        {
            case MB_SHOP_TYPE_ITEM.GOLD:
            case MB_SHOP_TYPE_ITEM.INGAME_MONEY:
            case MB_SHOP_TYPE_ITEM.EVENT_MONEY:
                return "{0}";
        }
        return "x{0}";
    }

    // -------------------------------------------------
    // Names of grades and channels
    // -------------------------------------------------
    public static string GetSkillGradeName(int nGrade)
    {
        switch (nGrade)
        {
            case 1: return MBText.menu_skill_popup_guidebook_grade_btn1;
            case 2: return MBText.menu_skill_popup_guidebook_grade_btn2;
            case 3: return MBText.menu_skill_popup_guidebook_grade_btn3;
            case 4: return MBText.menu_skill_popup_guidebook_grade_btn4;
            case 5: return MBText.menu_skill_popup_guidebook_grade_btn5;
            case 6: return MBText.menu_skill_popup_guidebook_grade_btn6;
        }
        return nGrade.ToString();
    }

    // Character grade (MB_CARD_GRADE value) as its 1-based number.
    public static string GetCharacterGradeText(int nGrade)
    {
        return (nGrade - (int)MB_CARD_GRADE.LV_1 + 1).ToString();
    }

    // Suffix of the thumbnail frame and grade sprites of a character, "01" .. "10".
    private static string GetGradeFrameName(MBCharacterData charData)
    {
        return string.Format("{0:00}", (int)charData.m_eGrade - (int)MB_CARD_GRADE.LV_1 + 1);
    }

    public static string GetChannelName(int nChannel)
    {
        ChannelInfo info = MBDesignData.m_ChannelInfoManager.GetChannel(nChannel);
        return (info != null && !string.IsNullOrEmpty(info.Name)) ? info.Name : nChannel.ToString();
    }

    // Name of the channel from which a building card is used; 0 means every channel.
    public static string GetCardChannelName(int nChannel, bool bSpeed)
    {
        return GetChannelName(nChannel);
    }

    // Format of the entry-money text of a channel ({0} is the money).
    public static string GetchannelMoneyText(int nChannel)
    {
        return "{0}+";
    }

    // -------------------------------------------------
    // Local keys
    // -------------------------------------------------

    // PlayerPrefs key of a value saved per user.
    public static string GetLocalKey(string strUID, object key)
    {
        return string.Format("{0}_{1}", strUID, key);
    }

    // PlayerPrefs key of a tooltip / event tutorial that the user has seen.
    public static string GetTutorialKey(string strUID, FM_TOOL_TIP eToolTip)
    {
        return string.Format("{0}_ToolTip_{1}", strUID, eToolTip);
    }

    public static string GetTutorialKey(string strUID, FM_EVENT_TUTORIAL eTutorial)
    {
        return string.Format("{0}_EventTuto_{1}", strUID, eTutorial);
    }

    // Removes the saved AI turn-time record of an earlier run.
    public static void RemoveAiTimeRecord()
    {
        string path = Path.Combine(Application.persistentDataPath, "AiTimeRecord.dat");
        if (File.Exists(path))
            File.Delete(path);
    }

    // -------------------------------------------------
    // Bytes and strings
    // -------------------------------------------------

    /// <summary>
    /// Reads a fixed-width, NUL-padded UTF-8 field of nLength bytes and moves the offset past it.
    /// Bytes beyond the data read as nothing.
    /// </summary>
    public static string GetString(byte[] data, ref int nOffset, int nLength)
    {
        int start = nOffset;
        nOffset += nLength;

        if (data == null || start >= data.Length || nLength <= 0)
            return string.Empty;

        int count = Math.Min(nLength, data.Length - start);
        return Encoding.UTF8.GetString(data, start, count).TrimEnd('\0');
    }

    public static string ByteArrayToStr(byte[] data)
    {
        return data == null ? string.Empty : Encoding.UTF8.GetString(data);
    }

    public static string Base64Encoding(string strText)
    {
        return Convert.ToBase64String(Encoding.UTF8.GetBytes(strText == null ? string.Empty : strText));
    }

    static bool IsEnglish(char ch)
    {
        return (ch >= 'a' && ch <= 'z') || (ch >= 'A' && ch <= 'Z');
    }

    static bool IsNum(char ch)
    {
        return ch >= '0' && ch <= '9';
    }

    // A complete Hangul syllable (not a lone consonant or vowel).
    static bool IsKoreanComplete(char ch)
    {
        return ch >= '\uAC00' && ch <= '\uD7A3';
    }

    // -------------------------------------------------
    // Shorter forms of helpers in MBUtil.cs
    // -------------------------------------------------

    // An opaque colour from 0-255 channels.
    public static Color ColorBy256(float f_R, float f_G, float f_B)
    {
        return ColorBy256(f_R, f_G, f_B, 255f);
    }

    // A card without its own panel.
    public static GameObject LoadCardPrefab<T>(GameObject parent) where T : Component
    {
        return LoadCardPrefab<T>(parent, false);
    }

    // Takes the parent's layer, as the two-argument form does.
    public static GameObject LoadPrefabInitTransform(string strPrefabPath, GameObject parent, bool bInitTrans, bool applyPrefabTrans)
    {
        return LoadPrefabInitTransform(strPrefabPath, parent, bInitTrans, applyPrefabTrans, true, 1);
    }

    // -------------------------------------------------
    // Screen
    // -------------------------------------------------

    // A rect laid out for GAME_WIDTH x GAME_HEIGHT, scaled to the screen.
    public static Rect GetResizedRect(Rect rect)
    {
        float sx = Screen.width / MBConst.GAME_WIDTH;
        float sy = Screen.height / (float)MBConst.GAME_HEIGHT;
        return new Rect(rect.x * sx, rect.y * sy, rect.width * sx, rect.height * sy);
    }

    public static IEnumerator co_ImageDownLoad(UITexture texture, string strUrl)
    {
        if (texture == null || string.IsNullOrEmpty(strUrl))
            yield break;

        WWW www = new WWW(strUrl);
        yield return www;

        if (www.error == null)
        {
            Texture2D tex = new Texture2D(2, 2, TextureFormat.RGBA32, false);
            www.LoadImageIntoTexture(tex);
            texture.mainTexture = tex;
        }
    }

    // -------------------------------------------------
    // Social and popups
    // -------------------------------------------------

    // Sorted copy (by nickname) of the given friends; the result is left in s_listSocialUserBuffer.
    public static List<SocialUser> s_listSocialUserBuffer = new List<SocialUser>();

    public static void Sort_Name(List<SocialUser> listUser)
    {
        s_listSocialUserBuffer = (listUser != null) ? new List<SocialUser>(listUser) : new List<SocialUser>();
        s_listSocialUserBuffer.Sort((a, b) => string.Compare(a.NickName, b.NickName, StringComparison.CurrentCulture));
    }

    /// <summary>
    /// Sends a friend request (or accepts one). An AI player has no account, so the request is only
    /// recorded. The request is remembered (friendRequestTimeRecord) so the add button hides;
    /// onResult gets the outcome and the popup that was shown.
    /// </summary>
    public static void AddFriendRequestOrAccept(string strUID, string strName, MBNetworkHTTP.FRIEND_ACTION_TYPE actionType, bool isAi, Action<bool, MBPopupLayer> onResult)
    {
        if (isAi)
        {
            MBUserInfo.Instance.friendRequestTimeRecord.Record(strUID);
            MBPopupLayer popup = MBUIStateManager.Instance.PushPopupBasic1BtnOk(MBText.popup_friendsearch_title, MBText.popup_friendpoint_request_txt, true);
            if (onResult != null)
                onResult(true, popup);
            return;
        }

        MBGlobal.Instance().m_MainFrame.StartCoroutine(MBNetworkHTTP.Instance().RequestFuncFriendAction(strUID, actionType, null, new NetResponse((result) =>
        {
            MBPopupLayer popup = null;

            if (result.isSuccess())
            {
                MBUserInfo.Instance.friendRequestTimeRecord.Record(strUID);
                popup = MBUIStateManager.Instance.PushPopupBasic1BtnOk(MBText.popup_friendsearch_title, MBText.popup_friendpoint_request_txt, true);
            }

            if (onResult != null)
                onResult(result.isSuccess(), popup);
        })));
    }

    // Opens the coupon input; onCouponCode gets the code typed in.
    public static void PushCouponPopup(Action<string> onCouponCode)
    {
        MBInputCouponPopup popup = MBUIStateManager.Instance.PushInputCouponPopup();
        popup.m_onBtn0 = () =>
        {
            string code = popup.m_msgResponse.GetData((int)MBDIC.DIC_INPUT_NAME.inputName, string.Empty);
            if (onCouponCode != null)
                onCouponCode(code);
        };
    }

    // Opens the nickname change input with the current name and the price of a change.
    public static MBInputNameChangePopup PushNickNameChangePopup(int nPrice)
    {
        return MBUIStateManager.Instance.PushInputNameChangePopup(MBText.popup_input_name_title, MBText.popup_input_warning_text, MBUserInfo.Instance.strNickname, nPrice);
    }

    // Checks the daily, weekly and achievement missions for finished ones (SyncMissionsCo).
    public static void SyncMissions(Action onDone)
    {
        MBGlobal.Instance().m_MainFrame.StartCoroutine(SyncMissionsCo(onDone));
    }

    // -------------------------------------------------
    // Kakao option events: server-set events per eKaKaoEventType (on/off, a time window, and
    // parameters). They come with the Kakao SDK's option data; an event that is not in the table
    // is off.
    // -------------------------------------------------
    public class KakaoEventOption
    {
        public bool bOn = true;
        public long lStartTime;
        public long lEndTime = long.MaxValue;
        public KakaoOptionParam param;
        public KakaoOptionParamReview review;
    }

    public static Dictionary<eKaKaoEventType, KakaoEventOption> s_dicKakaoEventOption = new Dictionary<eKaKaoEventType, KakaoEventOption>();

    private static KakaoEventOption GetKakaoEventOption(eKaKaoEventType eType)
    {
        KakaoEventOption option;
        s_dicKakaoEventOption.TryGetValue(eType, out option);
        return option;
    }

    public static bool IsKaKaoEventOnOff(eKaKaoEventType eType)
    {
        KakaoEventOption option = GetKakaoEventOption(eType);
        return option != null && option.bOn;
    }

    public static bool IsKaKaoEventTime(eKaKaoEventType eType)
    {
        KakaoEventOption option = GetKakaoEventOption(eType);
        return option != null && option.bOn && IsEventTimeCheck(option.lStartTime, option.lEndTime);
    }

    public static bool IsKaKaoEventLocalTime(eKaKaoEventType eType)
    {
        return IsKaKaoEventTime(eType);
    }

    public static bool IsKaKaoEventTimeForEvent(eKaKaoEventType eType)
    {
        return IsKaKaoEventTime(eType);
    }

    public static bool IsKaKaoEventTimeForShop(eKaKaoEventType eType)
    {
        return IsKaKaoEventTime(eType);
    }

    // Whether the server-change notice is switched on.
    public static bool IsKaKaoCloseServer(eKaKaoEventType eType)
    {
        return IsKaKaoEventTime(eType);
    }

    public static KakaoOptionParam GetKakaoParams(eKaKaoEventType eType)
    {
        KakaoEventOption option = GetKakaoEventOption(eType);
        return option != null ? option.param : null;
    }

    // The parameters of an event that is running now (null outside its time).
    public static KakaoOptionParam GetKakaoParamsForEvent(eKaKaoEventType eType)
    {
        return IsKaKaoEventTimeForEvent(eType) ? GetKakaoParams(eType) : null;
    }

    public static KakaoOptionParam GetKakaoParamsForShop(eKaKaoEventType eType)
    {
        return IsKaKaoEventTimeForShop(eType) ? GetKakaoParams(eType) : null;
    }

    public static KakaoOptionParamReview GetKakaoParamsForReview(eKaKaoEventType eType)
    {
        KakaoEventOption option = GetKakaoEventOption(eType);
        return option != null ? option.review : null;
    }

    // Shows the event balloon ("EventBalloon" child) of a shop button while its event runs.
    public static void SetEventTextBalloon_Landmark_Friends(Transform root, KakaoOptionParam param)
    {
        if (root == null)
            return;

        Transform balloon = root.Find("EventBalloon");
        if (balloon != null)
            balloon.gameObject.SetActive(param != null);
    }
}
