using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the pieces of the current game and the room's seats: lookups by order, list index,
/// user-info slot and wait position, the local user, and the per-game resets.
/// </summary>
public class MBChessManManager
{
	static MBChessManManager _instance;
	public static MBChessManManager Instance()
	{
		if (_instance == null) _instance = new MBChessManManager();
		return _instance;
	}

	public List<MBChessManRoomInfo> l_ChessManRoomInfo = new List<MBChessManRoomInfo>();
	public MB_CHESSMAN e_LocalUserOrder = MB_CHESSMAN.NULL;
	readonly List<MBChessMan> l_ChessMan = new List<MBChessMan>();
	readonly Dictionary<MB_CHESSMAN, bool> m_dicTurnFinished = new Dictionary<MB_CHESSMAN, bool>();

	public List<MBChessMan> GetChessManList() { return l_ChessMan; }
	public int GetChessManCnt() { return l_ChessMan.Count; }

	public MBChessMan GetChessManByIndex(int nIndex)
	{
		if (nIndex < 0 || nIndex >= l_ChessMan.Count) return null;
		return l_ChessMan[nIndex];
	}

	public MBChessMan GetChessManByOrder(MB_CHESSMAN eOrder)
	{
		for (int i = 0; i < l_ChessMan.Count; i++)
			if (l_ChessMan[i] != null && l_ChessMan[i].e_Order == eOrder) return l_ChessMan[i];
		return null;
	}

	public MBChessMan GetChessManByUserInfoOrder(MB_CHESSMAN_USERINFO eInfoOrder)
	{
		for (int i = 0; i < l_ChessMan.Count; i++)
			if (l_ChessMan[i] != null && l_ChessMan[i].e_UserInfoOrder == eInfoOrder) return l_ChessMan[i];
		return null;
	}

	public MBChessMan GetChessmanByWaitPos(int nWaitPos)
	{
		for (int i = 0; i < l_ChessMan.Count; i++)
			if (l_ChessMan[i] != null && l_ChessMan[i].nWaitPos == nWaitPos) return l_ChessMan[i];
		return null;
	}

	public MBChessMan GetLocalUser() { return GetChessManByOrder(e_LocalUserOrder); }
	public MBChessMan GetUIChessMan() { return GetLocalUser(); }

	public void SetLocalUserOrder(MB_CHESSMAN eOrder) { e_LocalUserOrder = eOrder; }

	/// <summary>The order of the piece with the most cash (the first one on a tie).</summary>
	public MB_CHESSMAN GetChessManMostGoldOrder()
	{
		MBChessMan best = null;
		for (int i = 0; i < l_ChessMan.Count; i++)
			if (l_ChessMan[i] != null && (best == null || l_ChessMan[i].GetMoneyCash() > best.GetMoneyCash())) best = l_ChessMan[i];
		return best != null ? best.e_Order : MB_CHESSMAN.NULL;
	}

	public MBUserBundle GetUserBundleByUiInfoOrder(MB_CHESSMAN_USERINFO eInfoOrder)
	{
		return MBGameUserInfoManager.Instance().GetUserMoneyBundle(GetChessManByUserInfoOrder(eInfoOrder) != null ? GetChessManByUserInfoOrder(eInfoOrder).e_Order : MB_CHESSMAN.NULL);
	}

	// ---------------------------------------------------------------- room seats

	/// <summary>
	/// Empties the room: one blank seat for each of the MB_TEAM.MAX places, so that the first room
	/// info (which writes its players by slot before it sets the room size) has room for them.
	/// </summary>
	public void InitRoomInfo()
	{
		l_ChessManRoomInfo.Clear();
		SetRoomInfoNumber((int)MB_TEAM.MAX);
	}

	/// <summary>Sizes the room to the given number of seats; the seats already there keep their values.</summary>
	public void SetRoomInfoNumber(int nNumber)
	{
		if (l_ChessManRoomInfo.Count > nNumber) l_ChessManRoomInfo.RemoveRange(nNumber, l_ChessManRoomInfo.Count - nNumber);
		while (l_ChessManRoomInfo.Count < nNumber) l_ChessManRoomInfo.Add(new MBChessManRoomInfo());
	}

	public MBChessManRoomInfo GetMyRoomInfo()
	{
		int idx = MBGamePlayManager.Instance().n_RoomInfoMyIdx;
		if (idx < 0 || idx >= l_ChessManRoomInfo.Count) return null;
		return l_ChessManRoomInfo[idx];
	}

	/// <summary>Whether chat is on for the user with this uid (off for users the local player banned).</summary>
	public bool GetChattingOn(string strUid) { return !FMChatBanData.Instance.IsBanPlayer(strUid); }

	// ---------------------------------------------------------------- pieces

	/// <summary>Creates one piece per seat from the room info (order, team, money, character, dice).</summary>
	public void LoadInGameChessMan()
	{
		ReleaseAll();
		for (int i = 0; i < l_ChessManRoomInfo.Count; i++)
		{
			GameObject obj = new GameObject("ChessMan_" + i);
			MBChessMan chessMan = obj.AddComponent<MBChessMan>();
			l_ChessMan.Add(chessMan);
		}
		SetPlayData();
	}

	/// <summary>Copies each seat's values onto its piece.</summary>
	public void SetPlayData()
	{
		for (int i = 0; i < l_ChessMan.Count && i < l_ChessManRoomInfo.Count; i++)
		{
			MBChessManRoomInfo info = l_ChessManRoomInfo[i];
			MBChessMan chessMan = l_ChessMan[i];
			chessMan.SetChessManOrder(info.eOrder);
			chessMan.SetTeam(info.e_TeamType);
			chessMan.nWaitPos = info.byWaitPosition;
			chessMan.nUserInfoIndex = i;
			chessMan.e_UserInfoOrder = (MB_CHESSMAN_USERINFO)i;
			chessMan.str_uid = info.str_uid;
			chessMan.str_Name = string.IsNullOrEmpty(info.friendNickName) ? info.str_UserName : info.friendNickName;
			chessMan.m_strUserPicURL = info.cUserPicUrl;
			chessMan.isAi = info.bAI;
			chessMan.IsFirstPlay = info.bFisrtPlay;
			chessMan.IsAutoPlay = info.bAutoPlay;
			chessMan.e_UserType = info.eOrder == e_LocalUserOrder ? MB_USER_TYPE.LOCAL : (info.bAI ? MB_USER_TYPE.DEVICE_AI : MB_USER_TYPE.NETWORK);
			chessMan.CharLevel = info.nLevel;
			chessMan.CharGrade = info.byGrade;
			chessMan.m_nMaxLeve = info.byMaxLevel;
			chessMan.m_nNation = info.byNation;
			chessMan.SetCharacterData(MBCharacterData.GetCharById(info.nCharacterIndex) ?? MBCharacterData.GetDefaultChar()); // a character not in the table shows as the default one
			chessMan.LoadDice(info.nDiceIndex, info.byDiceLevel);
			chessMan.SetMoneyData(info.dTotalMoney, info.dCash);
			chessMan.m_listAllyNation = new List<int>(info.listAllyNation);
			if (info.eOrder == e_LocalUserOrder && MBUserInfo.Instance != null) chessMan.m_objUserData.m_nGold = MBUserInfo.Instance.nGold.Val;
		}
	}

	public void SetChessManActive(MBChessMan chessMan, bool bActive) { if (chessMan != null) chessMan.gameObject.SetActive(bActive); }

	public void SetChessManActiveAllOff(bool bActive)
	{
		for (int i = 0; i < l_ChessMan.Count; i++) SetChessManActive(l_ChessMan[i], bActive);
	}

	public void InitTurnFinished()
	{
		m_dicTurnFinished.Clear();
		for (int i = 0; i < l_ChessMan.Count; i++) if (l_ChessMan[i] != null) m_dicTurnFinished[l_ChessMan[i].e_Order] = false;
	}

	public void GoldKeyPossibleInit()
	{
		for (int i = 0; i < l_ChessMan.Count; i++) if (l_ChessMan[i] != null) l_ChessMan[i].bGoldKeyPossible = false;
	}

	public void AllDestroyRandomItem()
	{
		for (int i = 0; i < l_ChessMan.Count; i++) if (l_ChessMan[i] != null) l_ChessMan[i].DestoryLandItemIcon();
	}

	/// <summary>Destroys every piece and empties the list.</summary>
	public void ReleaseAll()
	{
		for (int i = 0; i < l_ChessMan.Count; i++)
			if (l_ChessMan[i] != null && l_ChessMan[i].gameObject != null) UnityEngine.Object.Destroy(l_ChessMan[i].gameObject);
		l_ChessMan.Clear();
	}
}
