/*
 * Shows a popup grid of friends, one row per WaitRoomFriendInfo, and reports the row the player
 * picks through m_onSelect. Start wires the grid callbacks, and SetFriendListinfo stores the list
 * and adds one grid row per entry. The grid then calls UpdateFriendElement for a row's index to
 * fill in its name, cached profile image, up to three card frames and the view button.
 * UpdateRankElementImage requests the profile image at 128x128 in RGB565. Pressing a row's button
 * closes the popup and passes that row's entry to m_onSelect.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class MBSelectFriendCardPopup : MBPopupLayer
{
    /// <summary>
    /// These values are passed as indices to MBUIBinder.GetUI, so they must stay in step with the
    /// binder's element order on the row object.
    /// </summary>
    enum kBindElement
    {
        Label_ID = 0,
        Master = 1,
        Texture_Profile = 2,
        Button_View = 3,
        Texture_CardImg1 = 4,
        Texture_CardImg2 = 5,
        Texture_CardImg3 = 6,
    }

    public MBGridOptimized m_gridFriend;

    /// <summary>
    /// The grid callbacks read entries from this list by row index, so it must hold the same list
    /// SetFriendListinfo was given.
    /// </summary>
    List<WaitRoomFriendInfo> m_listFriendInfos;
    public static string StateName = string.Format("{0}{1}", MBResConst.UI_POPUP_PATH, "Popup_FriendCardSelect");

    /// <summary>
    /// This is invoked without a null check when a row's button is pressed, so the caller must set
    /// it before any row can be clicked.
    /// </summary>
    public Action<WaitRoomFriendInfo> m_onSelect;

    protected override void Start () 
	{
        base.Start();

        //// GRID 컨트롤 로직
        m_gridFriend.OnElementUpdate = UpdateFriendElement;
        // This handler fetches the profile image by URL, while UpdateFriendElement only applies a
        // cached image.
        m_gridFriend.OnSteadyElementUpdate = UpdateRankElementImage;
    }

    public void SetFriendListinfo( List<WaitRoomFriendInfo> listWaitRoomFriendInfo )
    {
        // The list is stored even when it is null, but a null list adds no rows.
        m_listFriendInfos = listWaitRoomFriendInfo;

        if (listWaitRoomFriendInfo == null)
            return;

        // The entry itself is unused here; only the number of entries matters, because each insert
        // adds one grid row.
        foreach (var elem in listWaitRoomFriendInfo)
        {
            m_gridFriend.InsertObject();
        }
    }

    void UpdateFriendElement(int index, int type, GameObject obj)
    {
        // Indices past the end of the list are ignored.
        if (m_listFriendInfos.Count <= index)
            return;

        WaitRoomFriendInfo rankInfo = m_listFriendInfos[index];

        var binder = obj.GetComponent<MBUIBinder>();

        // 팀장?
        GameObject obj_master = binder.GetUI((int)kBindElement.Master);

        // 프로필
        UITexture tex_profile = binder.GetUI((int)kBindElement.Texture_Profile).GetComponent<UITexture>();
        // 버튼
        UIButton btn_view = binder.GetUI((int)kBindElement.Button_View).GetComponent<UIButton>();

        // Master rows show strMasterName and the master image URL, hide the Master object, and
        // never read detailInfo. Other rows show the Master object, use the detailInfo nickname,
        // and prefer the social image URL over ProfileURL.
        if (rankInfo.IsMaster)
        {
            obj_master.SetActive(false);

            UILabel lb_id = binder.GetUI((int)kBindElement.Label_ID).GetComponent<UILabel>();
            lb_id.text = rankInfo.strMasterName;

            // 팀장일 때는 자기 자신
            MBImageDownload.Instance.SetProfileFromCache(tex_profile, rankInfo.strMasterImgUrl, MBImageDownload.Instance.GetDefaultProfile());
        }
        else
        {
            obj_master.SetActive(true);

            UILabel lb_id = binder.GetUI((int)kBindElement.Label_ID).GetComponent<UILabel>();
            lb_id.text = rankInfo.detailInfo.strNickname;

            // 소셜 정보가 있으면 사진을 우선한다.
            if (rankInfo.detailInfo.socialInfo != null)
                MBImageDownload.Instance.SetProfileFromCache(tex_profile, rankInfo.detailInfo.socialInfo.ImageURL, MBImageDownload.Instance.GetDefaultProfile());
            else
                MBImageDownload.Instance.SetProfileFromCache(tex_profile, rankInfo.detailInfo.ProfileURL, MBImageDownload.Instance.GetDefaultProfile());
        }

        // Each of the three card slots is shown or hidden on every update, so its visibility
        // always matches the current card count. For example, with two cards, slots 1 and 2 get
        // friendCards[0] and [1] and slot 3 is hidden.
        if (rankInfo.friendCards.Count > 0)
        {
            GameObject obj_cardImg1 = binder.GetUI((int)kBindElement.Texture_CardImg1);
            obj_cardImg1.SetActive(true);

            MBCardFrame cardFrame = obj_cardImg1.GetComponent<MBCardFrame>();
            cardFrame.SetCard(rankInfo.friendCards[0], false, false, null, true, MB_DECK_SORT_TYPE.PASSAGE_PRICE);
        }
        else
        {
            GameObject obj_cardImg1 = binder.GetUI((int)kBindElement.Texture_CardImg1);
            obj_cardImg1.SetActive(false);
        }

        if (rankInfo.friendCards.Count > 1)
        {
            GameObject obj_cardImg2 = binder.GetUI((int)kBindElement.Texture_CardImg2);
            obj_cardImg2.SetActive(true);

            MBCardFrame cardFrame = obj_cardImg2.GetComponent<MBCardFrame>();
            cardFrame.SetCard(rankInfo.friendCards[1], false, false, null, true, MB_DECK_SORT_TYPE.PASSAGE_PRICE);
        }
        else
        {
            GameObject obj_cardImg2 = binder.GetUI((int)kBindElement.Texture_CardImg2);
            obj_cardImg2.SetActive(false);
        }

        if (rankInfo.friendCards.Count > 2)
        {
            GameObject obj_cardImg3 = binder.GetUI((int)kBindElement.Texture_CardImg3);
            obj_cardImg3.SetActive(true);

            MBCardFrame cardFrame = obj_cardImg3.GetComponent<MBCardFrame>();
            cardFrame.SetCard(rankInfo.friendCards[2], false, false, null, true, MB_DECK_SORT_TYPE.PASSAGE_PRICE);
        }
        else
        {
            GameObject obj_cardImg3 = binder.GetUI((int)kBindElement.Texture_CardImg3);
            obj_cardImg3.SetActive(false);
        }

        // 현재 버튼 콜백으로 적용되고 있는 것 같아서 한프레임정도 딜레이 해주자
        MBGlobal.Instance().DelayFunc(0, () =>
            {
                // The click handler captures this call's index, so it reports the entry at that
                // position in m_listFriendInfos when the button is pressed.
                MBNGUIUtil.SetButtonCallback(btn_view, delegate ()
                    {
                        CloseStart();

                        if (index < 0)
                            return;

                        // CloseStart runs first, and then the selected entry is handed to the
                        // caller.
                        m_onSelect(m_listFriendInfos[index]);
                        
                    });
            });
    }

    void UpdateRankElementImage(int index, int type, GameObject obj)
    {
        // The index is checked against the list first, in the same way as in UpdateFriendElement.
        if (m_listFriendInfos.Count <= index)
            return;

        WaitRoomFriendInfo rankInfo = m_listFriendInfos[index];

        var binder = obj.GetComponent<MBUIBinder>();
        if (binder == null)
            return;

        // 프로필
        UITexture tex_profile = binder.GetUI((int)kBindElement.Texture_Profile).GetComponent<UITexture>();

        // 팀장
        if (rankInfo.IsMaster)
        {
            // The master image is requested at 128x128 in RGB565, and the default profile is used
            // as the fallback.
            MBImageDownload.Instance.RequestProfileFromURLOrCache(tex_profile,
                128, 128, TextureFormat.RGB565,
                rankInfo.strMasterImgUrl, MBImageDownload.Instance.GetDefaultProfile());
        }
        else
        {
            // The default is ProfileURL, which is replaced below when social info exists.
            string strURL = rankInfo.detailInfo.ProfileURL;

            // 소셜 정보가 있으면 사진을 우선한다.
            if (rankInfo.detailInfo.socialInfo != null)
                strURL = rankInfo.detailInfo.socialInfo.ImageURL;

            MBImageDownload.Instance.RequestProfileFromURLOrCache(tex_profile,
                128, 128, TextureFormat.RGB565,
                strURL, MBImageDownload.Instance.GetDefaultProfile());
        }
    }

    
}
