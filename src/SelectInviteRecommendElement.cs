/*
 * Row for one recommended player. SetUIView copies an FMRecommandCoupleInfo into the age band,
 * money, gender, name, online mark, introduction, level and picture, and stores the record and a
 * callback. OnClickedRecommendFriend opens a couple-invite popup only for online, non-ignored
 * rows. The popup's OK hands the typed text and a completion action to that callback, and the
 * completion marks the row ignored and shows the non-inviting image.
 */
using UnityEngine;
using System;

public class SelectInviteRecommendElement : MonoBehaviour
{
    public GameObject m_imgNonInviting;
    public GameObject m_imgMale;
    public GameObject m_imgFemale;
    public ImageDownloader m_userPicture;            // 이미지 다운로드(복사본이 KakaoAndUserInfo 상속에도 있어 불필요해보임)

    public UILabel     m_userName;                   // 닉네임 ( 10자 )
    public UILabel     m_userLevel;                  // lv       ( 일의 자리 )
    public UILabel     m_userIntroduceSelf;          // 자기소개 ( 20자 )
    public UILabel     m_userAge;                    // 10, 20, 30, 40 대 표기
    public UILabel     m_userGameMoney;              // 게임 머니 ( 9자 )
    public UITexture   m_imgPicture;                 // 사진
    public UIButton    m_btnInvite;                  // 초대 버튼
    public GameObject  m_imgOnline;                  // 온라인이면 표시
    public UISprite    m_bgAge;                      // 연령대 컬러차이(개발 후 전부 분홍색으로 보임/수치입력과정에서 오류?)

    int     nGender         = 0;
    string  strKakaoPlayerId  = "";                  // 아직 아무 역할 없음
    bool    bOnline; 
    [HideInInspector]
    public bool    bIgnore   = false;


    bool bPicOnOff = true;
    string strPicUrl = String.Empty;

    System.Action<string, Action> m_onFinished;

    FMRecommandCoupleInfo m_RecommandCoupleInfoBuffer;

    public void SetUIView(FMRecommandCoupleInfo data, Action<string, Action> onFinished)
    {
        // 연령대 라디오버튼 설정 10,  20, 30, 40 대 표기 및 컬러변경
        // msg.open_age 가 1일때 표시하고 아닌경우 /// 닫히신분? 
        // msg.age_type에 따라 표시 : 1:10대, 2:20대, 3:30대, 4:40대 
        if(data.open_age == 1)
        {
            // age_type 1 to 4 each set a label and a background colour. An open age with any other
            // value shows ??? on the age-4 colour, and a closed age shows the close-state text on
            // grey.
            if(data.age_type == 1)
            {
                m_userAge.text = MBText.waitroom_invite_couple_popup_10;
                m_bgAge.color = new Color(44f/255f, 146f/255f, 251f/255f);
            }
            else if(data.age_type == 2)
            {
                m_userAge.text = MBText.waitroom_invite_couple_popup_20;
                m_bgAge.color = new Color(1f, 216f/255f, 0f/255f);
            }
            else if (data.age_type == 3)
            {
                m_userAge.text = MBText.waitroom_invite_couple_popup_30;
                m_bgAge.color = new Color(71f/255f, 235f/255f, 113f/255f);
            }
            else if (data.age_type == 4)
            {
                m_userAge.text = MBText.waitroom_invite_couple_popup_40;
                m_bgAge.color = new Color(168f/255f, 85f/255f, 232f/255f);
            }
            else
            {
                m_userAge.text = "???";
                m_bgAge.color = new Color(168f/255f, 85f/255f, 232f/255f);
            }
        }
        else //닫히신 분 
        {
            m_userAge.text = MBText.change_room_close_state;
            m_bgAge.color = new Color(147f/255f, 147f/255f, 147f/255f);
        }

        // 게임 머니 입력
        m_userGameMoney.text = MBUtil.GetAngelMoney(data.game_money); ;

        // 남녀 이미지 설정
        nGender = data.gender;

        // gender 1 shows only the male image and 2 only the female one; any other value hides
        // both.
        m_imgMale.SetActive(nGender == 1);
        m_imgFemale.SetActive(nGender == 2);

        // Kakao Id 등록
        strKakaoPlayerId = data.kakao_playerId;

        // nickname입력
        m_userName.text = data.nickname;
        // Any non-zero online_type counts as online; OnClickedRecommendFriend returns early for
        // offline rows.
        bOnline = (data.online_type != 0);
        m_imgOnline.SetActive(bOnline);


        // 초대가능여부 
        SetInviteAble(data.ignore);
        // The ignore value drives both the non-inviting image and the early return in
        // OnClickedRecommendFriend.
        bIgnore = data.ignore;

        if (data.pic_onoff == 1)
            bPicOnOff = true;
        else
            bPicOnOff = false;


        // SetPicture skips the request when the url matches the one already shown.
        SetPicture(data.pic_url);

        if (string.IsNullOrEmpty(data.pr_message))
        {
            m_userIntroduceSelf.text = MBText.waitroom_invite_default_pr;
        }
        else
        {
            m_userIntroduceSelf.text = data.pr_message;
        }

        // lv입력
        m_userLevel.text = data.user_lv.ToString();

        // Kept for OnClickedRecommendFriend, which calls it with the popup's input text.
        m_onFinished = onFinished;

        // 추가정보
        m_RecommandCoupleInfoBuffer = data;
    }

    public void SetInviteAble(bool able)
    {
        m_imgNonInviting.SetActive(able);
    }

    public void SetPicture(string url)
    {
        // Only a changed url does work. A non-empty url with both the downloader and the texture
        // present is requested at 128x128; otherwise the texture is hidden and the downloader
        // reset. Because strPicUrl starts empty, an empty url on the first call leaves the picture
        // as it was.
        if (url != strPicUrl)
        {
            strPicUrl = url;
            if (!string.IsNullOrEmpty(strPicUrl) && m_userPicture != null && m_imgPicture != null)
            {
                m_userPicture.RequestProfileFromURLOrCache(m_imgPicture, 128, 128, TextureFormat.ARGB32, strPicUrl, MBImageDownload.Instance.GetDefaultProfile(), true);
            }
            else
            {
                if (m_imgPicture != null)
                    m_imgPicture.enabled = false;
                if (m_userPicture != null)
                    m_userPicture.Reset();
            }
        }
    }

    public void OnClickedRecommendFriend()
    {
        // Offline or already-ignored rows do nothing when tapped.
        if (!bOnline)
            return;

        if (bIgnore)
            return;

        FMCoupleInvite coupleInvitePopup = MBUIStateManager.Instance.PushPopupCoupleInvite();
        // The popup shows the record buffered by the last SetUIView.
        coupleInvitePopup.SetData_Request(m_RecommandCoupleInfoBuffer);

        coupleInvitePopup.m_onBtnOK = delegate ()
        {
            if (m_onFinished != null)
                m_onFinished(coupleInvitePopup.m_input.value, () =>
                {
                    // After a completed invite the row is marked ignored, so further taps are
                    // ignored until SetUIView runs again with a new ignore value.
                    bIgnore = true;
                    SetInviteAble(bIgnore);
                });
        };
    }
}
