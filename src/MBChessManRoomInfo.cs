using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One seat of the room as the server's room-info and game-start packets fill it: who sits there,
/// their order, team, character, dice, money and wait-room position.
/// </summary>
public class MBChessManRoomInfo
{
	public int n_ServerId;
	public string str_uid = string.Empty;
	public string str_UserName = string.Empty;
	public string friendNickName = string.Empty;
	public string friendPicURL = string.Empty;
	public string cUserPicUrl = string.Empty;
	public MB_ROOM_UER_TYPE e_RoomUserType;
	public MB_PLAYER_POSITION e_PlayerPos;
	public MB_CHESSMAN eOrder;					// play order (from the game start; ORDER_0 until then)
	public MB_TEAM e_TeamType = MB_TEAM.NULL;
	public int byWaitPosition;
	public bool bAI;
	public bool bAutoPlay;
	public bool bFisrtPlay;
	public int nStartDice;
	public int nLevel;
	public byte byGrade;
	public byte byMaxLevel;
	public byte byNation;
	public byte byNationStat;
	public int nCharacterIndex;
	public int nDiceIndex;
	public byte byDiceLevel;
	public int nBuilingCardCount;
	public double dCash;
	public double dTotalMoney;
	public double dGame_Money;
	public int nWinPoint;
	public int nIfwinPoint;
	public int nIfdefeatpoint;
	public List<int> listAllyNation = new List<int>();
	public List<int> l_goldKeyIdx = new List<int>();
}
