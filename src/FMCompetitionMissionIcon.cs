/*
 * Shows a competition mission marker on a land tile. SetDepth offsets all its sprites by the
 * land's mission depth. Init records the mission type and owner count and, for Visit missions,
 * builds one slot entry per shown sub icon. AddSubIcon then claims a slot with a colored star for
 * a player, and OffSubIcon clears slots held by matching teams. For other mission types the slot
 * list is never created, so Init must run before the slot methods.
 */
using UnityEngine;
using System.Collections.Generic;


public class FMCompetitionMissionIcon : MonoBehaviour {

	public UISprite m_mainIcon = null;
	public UISprite m_mainIconArrow = null;
	public GameObject m_objSubIconParentTwo = null;
	public GameObject m_objSubIconParentThree = null;
	public List<UISprite> m_listSubIconTwo = null;
	public List<UISprite> m_listSubIconThree = null;

	public UISprite m_spriteTwoBg = null;
	public UISprite m_spriteThreeBg = null;

	FMCompetitionMission.FM_MissonSuccessType eSuccessType;
	int nCntOwner;

	/// <summary>
	/// Pairs a sub icon sprite with the order that claimed it; MB_CHESSMAN.NULL marks an empty
	/// slot.
	/// </summary>
	public class FMSPIconInfo
	{
		public UISprite m_subIconSprite = null;
		public MB_CHESSMAN e_owner = MB_CHESSMAN.NULL;	
	}
	/// <summary>
	/// The entry index is the slot index that AddSubIcon computes.
	/// </summary>
	List<FMSPIconInfo> m_listIconInfo = null;

	/// <summary>
	/// Adds the land's mission depth, truncated to int, to the main icon, the arrow, both sub icon
	/// lists, both backgrounds and the UISprite on each direct child of the backgrounds. Because it
	/// adds, a second call doubles the offset.
	/// </summary>
	public void SetDepth(int nLandId)
	{
		float depth = MBLandManager.Instance().GetMissionDepth(nLandId);

		if (m_mainIcon != null)
		{
			m_mainIcon.depth += (int)depth;
		}
		if (m_mainIconArrow != null)
		{
			m_mainIconArrow.depth += (int)depth;
		}

		if (m_listSubIconTwo != null)
		{
			for (int i = 0; i < m_listSubIconTwo.Count; i++)
			{
				UISprite sprite = m_listSubIconTwo[i];
				sprite.depth += (int)depth;
			}
		}
		if (m_listSubIconThree != null)
		{
			for (int i = 0; i < m_listSubIconThree.Count; i++)
			{
				UISprite sprite = m_listSubIconThree[i];
				sprite.depth += (int)depth;
			}
		}

		if (m_spriteTwoBg != null)
		{
			m_spriteTwoBg.depth += (int)depth;

			for(int i = 0; i < m_spriteTwoBg.transform.childCount; i++)
			{
				Transform t = m_spriteTwoBg.transform.GetChild(i);
				if (t != null)
				{
					UISprite s = m_spriteTwoBg.transform.GetChild(i).GetComponent<UISprite>();
					if (s != null)
					{
						s.depth += (int)depth;
					}
				}
			}
		}

		if (m_spriteThreeBg != null)
		{
			m_spriteThreeBg.depth += (int)depth;

			for(int i = 0; i < m_spriteThreeBg.transform.childCount; i++)
			{
				Transform t = m_spriteThreeBg.transform.GetChild(i);
				if (t != null)
				{
					UISprite s = m_spriteThreeBg.transform.GetChild(i).GetComponent<UISprite>();
					if (s != null)
					{
						s.depth += (int)depth;
					}
				}
			}
		}
	}

	/// <summary>
	/// Hides both sub icon parents first. For Visit it clears or creates the slot list, hides every
	/// sub icon and shows the parent for a count of 2 or 3. The entries are capped by that list's
	/// length, and any other count leaves the list empty.
	/// </summary>
	public void Init(FMCompetitionMission.FM_MissonSuccessType eType, int _nCntOwner)
	{
		eSuccessType = eType;
		nCntOwner = _nCntOwner;

		if (m_objSubIconParentTwo != null)
		{
			m_objSubIconParentTwo.gameObject.SetActive(false);
		}
		if (m_objSubIconParentThree != null)
		{
			m_objSubIconParentThree.gameObject.SetActive(false);
		}

		if (eSuccessType == FMCompetitionMission.FM_MissonSuccessType.Visit)
		{
			if (m_listIconInfo == null)
			{
				m_listIconInfo = new List<FMSPIconInfo>();
			}
			else
			{
				m_listIconInfo.Clear();
			}

			for (int i = 0; i < m_listSubIconTwo.Count; i++)
			{
				m_listSubIconTwo[i].gameObject.SetActive(false);
			}
			for (int i = 0; i < m_listSubIconThree.Count; i++)
			{
				m_listSubIconThree[i].gameObject.SetActive(false);
			}

			switch (nCntOwner)
			{
			case 2:
				if	(m_objSubIconParentTwo != null)	m_objSubIconParentTwo.gameObject.SetActive(true);
				for (int i = 0; i < nCntOwner; i++)
				{
					if (i < m_listSubIconTwo.Count)
					{
						FMSPIconInfo newInfo = new FMSPIconInfo();
						newInfo.m_subIconSprite = m_listSubIconTwo[i];
						newInfo.e_owner = MB_CHESSMAN.NULL;
						m_listIconInfo.Add(newInfo);
					}
				}
				break;
			case 3:
				if	(m_objSubIconParentThree != null)	m_objSubIconParentThree.gameObject.SetActive(true);
				for (int i = 0; i < nCntOwner; i++)
				{
					if (i < m_listSubIconThree.Count)
					{
						FMSPIconInfo newInfo = new FMSPIconInfo();
						newInfo.m_subIconSprite = m_listSubIconThree[i];
						newInfo.e_owner = MB_CHESSMAN.NULL;
						m_listIconInfo.Add(newInfo);
					}
				}
				break;
			}
		}
	}

	/// <summary>
	/// Colored names append "_" plus strColor to the default sprite names.
	/// </summary>
	public void ChangeMainIcon(bool bDefault, string strColor)
	{
		if (bDefault == true)
		{
			m_mainIcon.spriteName = string.Format("mission_star_icon1");
			m_mainIconArrow.spriteName = string.Format("mission_star_icon2");
		}
		else
		{
			m_mainIcon.spriteName = string.Format("mission_star_icon1_{0}", strColor);
			m_mainIconArrow.spriteName = string.Format("mission_star_icon2_{0}", strColor);
		}
	}

	/// <summary>
	/// For each listed order, every slot whose owner MBUtil.IsSameTeam matches is hidden and
	/// emptied.
	/// </summary>
	public void OffSubIcon(List<int> _listOrder)
	{
		for (int i = 0; i < _listOrder.Count; i++)
		{
			for (int j = 0; j < m_listIconInfo.Count; j++)
			{
				FMSPIconInfo iconInfo = m_listIconInfo[j];
				if (MBUtil.IsSameTeam((MB_CHESSMAN)_listOrder[i], iconInfo.e_owner))
				{
					iconInfo.m_subIconSprite.gameObject.SetActive(false);
					iconInfo.e_owner = MB_CHESSMAN.NULL;
				}
			}
		}
	}

	/// <summary>
	/// Returns true and changes nothing when a matching-team owner already holds a slot. Team play
	/// uses slot 0 for TEAM_A_1 or TEAM_A_2 and slot 1 otherwise. Other play uses the wait
	/// position, remapped by GetSlotIdx when there are two chessmen, and anything above 2 becomes
	/// -1.
	/// </summary>
	public bool AddSubIcon(MB_CHESSMAN _order)
	{
		bool bExist = false;
		for (int i = 0; i < m_listIconInfo.Count; i++)
		{
			FMSPIconInfo iconInfo = m_listIconInfo[i];
			if (MBUtil.IsSameTeam(_order, iconInfo.e_owner))
			{
				bExist = true;
			}
		}

		if (!bExist)
		{
			int nSlotIdx = -1;
			MBChessMan chessMan = MBChessManManager.Instance().GetChessManByOrder(_order);
			if (MBGamePlayManager.Instance().ePlayType == MB_TYPE_PLAY.TEAM)
			{
				if (chessMan.e_Team == MB_TEAM.TEAM_A_1 || chessMan.e_Team == MB_TEAM.TEAM_A_2)
				{
					nSlotIdx = 0;
				}
				else
				{
					nSlotIdx = 1;
				}
			}
			else
			{
				int nPos = MBUtil.GetWaitPosition(chessMan.nUserInfoIndex);
				nSlotIdx = nPos;
				if (MBChessManManager.Instance().GetChessManCnt() == 2)
				{
					nSlotIdx = MBUtil.GetSlotIdx(nPos);
				}

				if (nSlotIdx > 2)
					nSlotIdx = -1;
			}
			
			// The slot must exist in the list; for example slot 2 in a two-slot list logs an
			// error, and the method still returns false.
			if (nSlotIdx != -1 && nSlotIdx >= 0 && nSlotIdx < m_listIconInfo.Count)
			{
				FMSPIconInfo iconInfo = m_listIconInfo[nSlotIdx];
				m_listIconInfo[nSlotIdx].e_owner = _order;
				m_listIconInfo[nSlotIdx].m_subIconSprite.gameObject.SetActive(true);
				string strColor = string.Empty;
				if (MBGamePlayManager.Instance().ePlayType == MB_TYPE_PLAY.TEAM)
				{
					strColor = MBUtil.GetUserTeamColorName(chessMan.e_Team);
				}
				else
				{
					strColor = MBUtil.GetUserColorName(chessMan.nUserInfoIndex);
				}
				m_listIconInfo[nSlotIdx].m_subIconSprite.spriteName = string.Format("mission_star_icon3_{0}", strColor);
			}
			else
			{
				Debug.LogError("nSlotIdx Error : " + nSlotIdx);
			}
		}

		return bExist;
	}
}
