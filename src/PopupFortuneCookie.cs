/*
 * Drives the fortune cookie popup: Init shows the next reward range from the user's fortune cookie
 * data, and a tap on the cookie asks the server for the reward. On success, SetReward shows the
 * prize, schedules or cancels the cookie reminder and plays the open animation. On failure, the
 * cookie state is fetched again, the side menu timer is refreshed and the popup closes. The box
 * collider guards the tap, so only one reward request runs per opening.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;

public class PopupFortuneCookie : MBPopupLayer
{
    public static string StateName = MBResConst.UI_POPUP_PATH + "Popup_cookie_new";

    [Header("[PopupFortuneCookie]")]
    public UISprite m_title;
    public GameObject m_maxReward;
    public UILabel m_getReward;

    public UILabel m_guideText;
    public Animator m_animator;

    public BoxCollider m_boxCollider;

    [Header("[RewardExpand]")]
    public UISprite m_getRewardIcon;
    public List<UISprite> m_predictionRewardIcons = new List<UISprite>();
    public List<UILabel> m_predictionAmounts = new List<UILabel>();

    public GameObject m_goBalloon;
    public GameObject m_goRewardInfo;

    protected override void Start()
    {
        Init();
        // Init runs before the start animation so the labels are filled when it plays.
        m_animator.Play("Cookie_start_ani");
    }

    /// <summary>
    /// Runs the cookie state request as a coroutine on the main frame instead of on this popup.
    /// </summary>
    public static IEnumerator RequestFuncFortuneCookie()
    {
        yield return MBGlobal.Instance().m_MainFrame.StartCoroutine(MBNetworkHTTP.Instance().RequestFuncFortuneCookie(null));
    }

    public void Init()
    {
        // Re-enables the tap that ClickedCookie turns off.
        m_boxCollider.enabled = true;

        m_title.spriteName = string.Format("title_cookie_{0}", MBUserInfo.Instance.fortuneCookie.m_nextDayId);

        MBUtil.SetTextMultiLabel(m_maxReward, string.Format("{0}!!", MBUtil.GetMoneyStringTwoLayer(MBUserInfo.Instance.fortuneCookie.m_nextMaxReward)));

        m_guideText.text = MBText.popup_cookie_info_text;

        // With zero or one upcoming reward, the simple balloon is shown; the prediction list is
        // used only for two or more.
        if(MBUserInfo.Instance.fortuneCookie.m_listNextReward.Count <= 1)
        {
            m_goRewardInfo.SetActive(false);
            m_goBalloon.SetActive(true);
        }
        else
        {
            m_goRewardInfo.SetActive(true);
            m_goBalloon.SetActive(false);

            if (m_predictionRewardIcons.Count > 0 && m_predictionAmounts.Count > 0)
            {
                // Slots are filled up to the shorter of the icon and label lists; slots past the
                // end of the reward list show a question mark.
                for(int i=0; i < m_predictionRewardIcons.Count; i++)
                {
                    if(m_predictionAmounts.Count <= i)
                    {
                        break;
                    }

                    if(MBUserInfo.Instance.fortuneCookie.m_listNextReward.Count > i)
                    {
                        MB_SHOP_TYPE_ITEM item_type = (MB_SHOP_TYPE_ITEM)MBUserInfo.Instance.fortuneCookie.m_listNextReward[i].type;
                        // Types outside these four keep whatever sprite the slot already had.
                        switch (item_type)
                        {
                            case MB_SHOP_TYPE_ITEM.INGAME_MONEY:    m_predictionRewardIcons[i].spriteName = "icon_reward_03"; break;
                            case MB_SHOP_TYPE_ITEM.DIAMOND:         m_predictionRewardIcons[i].spriteName = "icon_reward_01"; break;
                            case MB_SHOP_TYPE_ITEM.GOLD:            m_predictionRewardIcons[i].spriteName = "icon_reward_02"; break;
                            case MB_SHOP_TYPE_ITEM.TICKET:          m_predictionRewardIcons[i].spriteName = "icon_reward_08"; break;
                            default:
                                break;
                        }

                        switch(item_type)
                        {
                            // In-game money uses the money formatter and every other type uses the
                            // number formatter, both shown as "min~max".
                            case MB_SHOP_TYPE_ITEM.INGAME_MONEY: m_predictionAmounts[i].text = string.Format("{0}~{1}", MBUtil.GetMoneyStringTwoLayer(MBUserInfo.Instance.fortuneCookie.m_listNextReward[i].min_amount), MBUtil.GetMoneyStringTwoLayer(MBUserInfo.Instance.fortuneCookie.m_listNextReward[i].max_amount)); break;
                            default: m_predictionAmounts[i].text = string.Format("{0}~{1}", MBUtil.GetNumberTwoLayer(MBUserInfo.Instance.fortuneCookie.m_listNextReward[i].min_amount), MBUtil.GetNumberTwoLayer(MBUserInfo.Instance.fortuneCookie.m_listNextReward[i].max_amount)); break;
                        }
                    }
                    else
                    {
                        m_predictionRewardIcons[i].spriteName = "txt_question_01";
                        m_predictionAmounts[i].text = "?";
                    }
                }
            }
        }
    }

    public void SetReward()
    {
        // The title uses the day of the reward just won, whereas Init uses the next day.
        m_title.spriteName = string.Format("title_cookie_{0}", MBUserInfo.Instance.fortuneCookieReward.m_curRewardDayId);

        MB_SHOP_TYPE_ITEM item_type = (MB_SHOP_TYPE_ITEM)MBUserInfo.Instance.fortuneCookieReward.m_curRewardItemType;
        switch (item_type)
        {
            case MB_SHOP_TYPE_ITEM.INGAME_MONEY:    m_getRewardIcon.spriteName = "icon_reward_03"; break;
            case MB_SHOP_TYPE_ITEM.DIAMOND:         m_getRewardIcon.spriteName = "icon_reward_01"; break;
            case MB_SHOP_TYPE_ITEM.GOLD:            m_getRewardIcon.spriteName = "icon_reward_02"; break;
            case MB_SHOP_TYPE_ITEM.TICKET:          m_getRewardIcon.spriteName = "icon_reward_08"; break;
            default:
                break;
        }
        switch (item_type)
        {
            case MB_SHOP_TYPE_ITEM.INGAME_MONEY: m_getReward.text = MBUtil.GetMoneyStringTwoLayer(MBUserInfo.Instance.fortuneCookieReward.m_curRewardAmount); break;
            default: m_getReward.text = MBUtil.GetNumberTwoLayer(MBUserInfo.Instance.fortuneCookieReward.m_curRewardAmount); break;
        }

        // A value of 1 marks the last cookie, so the reminder is left untouched and the final text
        // is shown.
        if (MBUserInfo.Instance.fortuneCookie.m_isCurrentMax == 1)
        {
            m_guideText.text = MBText.popup_cookie_last_text;
        }
        else
        {
            if (LocalNotificationManager.m_cookieNoti.m_active && MBGlobal.Instance().SettingData.m_bNotification)
            {
                // Cooltime is divided by 60 and 10 is added, in minutes: a cooltime of 3600 gives
                // a reminder in 70 minutes.
                LocalNotificationManager.AddLocalNotification(LocalNotificationManager.eType.kCookie, LocalNotificationManager.eTimeType.kMinutes, MBUserInfo.Instance.fortuneCookie.GetCooltime() / 60 + 10);
            }
            else
            {
                // With the reminder or notifications turned off, any scheduled cookie reminder is
                // removed.
                LocalNotificationManager.CancelLocalNotification(LocalNotificationManager.eType.kCookie);
            }

            m_guideText.text = string.Format(MBText.popup_cookie_next_text2, FMfortuneCookie.GetRemainTimeString(MBUserInfo.Instance.fortuneCookie.GetCooltime()));
        }

        m_animator.Play("Cookie_open_ani");
    }

    public void ClickedCookie()
    {
        // Disabled before the request so repeated taps cannot send more reward requests.
        m_boxCollider.enabled = false;
        StartCoroutine(RequestFuncFortuneReward());
    }

    public IEnumerator RequestFuncFortuneReward()
    {
        NetResponse result = new NetResponse();
        yield return MBGlobal.Instance().m_MainFrame.StartCoroutine(MBNetworkHTTP.Instance().RequestFuncFortuneReward(result));
        // On failure there is no prize to show, so the popup refreshes cookie data and the menu
        // timer before closing.
        if (result.isSuccess())
        {
            SetReward();
        }
        else
        {
            yield return MBGlobal.Instance().m_MainFrame.StartCoroutine(RequestFuncFortuneCookie());
            MBCommonUIManager.Instance.m_leftMenu.SetFortuneIconTime();
            CloseStart();
        }
    }

    public override void CloseStart()
    {
        base.CloseStart();
    }

    /// <summary>
    /// Plays the cookie result sound; PlayCrackSound below does the same for the crack sound.
    /// </summary>
    public void PlayResultSound(int a)
    {
        MBSoundManager.Instance().PlayOneEffect("cookie_result", false, null);
    }
    public void PlayCrackSound(int a)
    {
        MBSoundManager.Instance().PlayOneEffect("cookie_crack", false, null);
    }
}
