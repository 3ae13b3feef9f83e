/*
 * Lists up to four missions for one character in fixed slots and sizes the background to fit.
 * SetData hides unused slots, puts each mission in the slot given by its data's line number, and
 * shows a tip only when the character is not the one in use. The background or close button closes
 * the popup.
 */
using System.Collections.Generic;
using UnityEngine;

public class Popup_FriendsMission : MBPopupLayer
{
	public static string StateName = string.Format("{0}{1}", MBResConst.UI_POPUP_PATH, "Popup_FriendsMission");
	
	/// <summary>
	/// Slot i holds the mission whose line is i + 1.
	/// </summary>
	public FMFriendsMissionListItem[] m_FriendsMissionListItem = new FMFriendsMissionListItem[4];
	public UISprite m_sprBg;
	public GameObject m_goTip;
	public UIGrid m_grid;

	public override void OnBackground()
	{
		base.OnBackground();
		CloseStart();
	}

	protected override void Start()
	{
		base.Start();
	}

	public void OnClickClose()
	{
		CloseStart();
	}

	public void SetData(MBInfoCharacterData infoCharacterData , MBCharacterInfoWin Owner)
	{
		if (MBUserInfo.Instance.isUsingCharacter(infoCharacterData))
		{
			m_goTip.SetActive(false);
		}
		else
		{
			m_goTip.SetActive(true);
		}
		
		List<FMFriendsMissionInfo> listFriendsMissionInfo = infoCharacterData.m_listFriendsMissionInfo;
		// Slots from the mission count up to 3 are hidden: 2 missions hide slots 2 and 3.
		for (int i = listFriendsMissionInfo.Count; i < 4; i++)
		{
			m_FriendsMissionListItem[i].gameObject.SetActive(false);
		}

		// Only one to four missions are drawn; with more, every slot stays as it was.
		if (listFriendsMissionInfo.Count > 0 && listFriendsMissionInfo.Count <= 4)
		{
			for (int i = 0; i < listFriendsMissionInfo.Count; i++)
			{
				FMFriendsMissionData data = FMFriendsMissionData.GetDataById(listFriendsMissionInfo[i].m_nID);
				int line = data.m_nLine - 1;
				m_FriendsMissionListItem[line].SetData(infoCharacterData, listFriendsMissionInfo[i], false, this, Owner, null);
			}

			// One grid cell per mission plus 200, and 55 more when the tip shows: 3 missions with
			// 100-pixel cells give 500, or 555.
			m_sprBg.height = ((int) m_grid.cellHeight * listFriendsMissionInfo.Count) + 200;
			if (!MBUserInfo.Instance.isUsingCharacter(infoCharacterData))
			{
				m_sprBg.height += 55;
			}
		}
			
	}
}
