using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A player's piece on the board: its seat (order, team, user-info slot), money, position, rank,
/// prison/travel/gold-key state and the end-of-game data the server sends. The values are the
/// ones the server's packets set; the piece shows them.
/// </summary>
public class MBChessMan : MonoBehaviour
{
	// seat
	public MB_CHESSMAN e_Order = MB_CHESSMAN.NULL;
	public MB_TEAM e_Team = MB_TEAM.NULL;
	public MB_USER_TYPE e_UserType = MB_USER_TYPE.NETWORK;
	public MB_CHESSMAN_USERINFO e_UserInfoOrder;
	public int nUserInfoIndex;
	public int nWaitPos;
	public MBGameUserInfo obj_UserInfo;
	public string str_uid = string.Empty;
	public string str_Name = string.Empty;
	public string m_strUserPicURL = string.Empty;
	public bool isAi;
	public bool IsFirstPlay;
	public int m_nUserLv;
	public int m_nNation;
	public int m_nWin;
	public int m_nLose;
	public double m_dBestRevenue;
	public double m_dWeekBestRevenue;
	public int m_nLandMarkTotalCnt;
	public int m_nLandMarkUseCnt;
	public int m_nLandMarkAverage;
	public int m_nMaxLeve;
	public int m_nKindTicket;
	public int m_nUserSkillType;
	public int EventBallCnt;
	public int nCmptDefeatCount;
	public int nCmptHighWinPoint;
	public int nCmptWinCount;
	public int nCmptWinPoint;
	public int nCmptWinStreak;
	public MBNationPopupData m_popupData = new MBNationPopupData();
	public List<int> m_listAllyNation = new List<int>();
	public UserData m_objUserData = new UserData();

	/// <summary>The account values a piece's popups read (the loan pays with account gold).</summary>
	public class UserData
	{
		public int m_nGold;
	}

	// character
	public MBCharacterData CharacterData;
	public int CharGrade;
	public int CharLevel;
	public int m_nDiceIndex;
	public byte m_byDiceLevel;

	// state
	public MB_CHESSMAN_STATE e_ChessManState;
	public bool IsAutoPlay;
	public bool IsBankrupt;
	public bool IsLockVisibleIcon;
	public bool EnabledAnimator = true;
	public bool bJumpAniDelay;
	public int n_LandId;
	public int n_ClickLandId = -1;
	public int n_LandMoveRemainNum;
	public int m_nMoveCount;
	public List<int> m_listPossibleIdx = new List<int>();

	// money
	double m_dMoneyCash;
	double m_dMoneyTotal;
	public int m_dBonusSalary;
	public int m_dOtherSalay;
	public bool m_bSkillSalaryBonusReserve;
	public double dTotalSumPriceBdDeck;
	public double PassSaleMoney;
	double m_dNeedMoney;
	public readonly List<MBLand> m_listSellLand = new List<MBLand>();	// the own lands picked to sell

	// prison, travel, gold keys
	int m_nPrisonDiceNum;
	int m_nTravelLandId = -1;
	public bool bPrisonSKill;
	public bool bDoubleDiceNum;
	public bool bFreePassTransfer;
	public int FreePassRemainCnt;
	public bool bGoldKeyPossible;
	public MBGoldKey obj_GoldKey;
	public byte m_nGoldKeyStep;
	public Dictionary<MB_SKILL_GOLDKEY, bool> m_dIcGoldKeySkill = new Dictionary<MB_SKILL_GOLDKEY, bool>();

	// rank and result
	MB_CHESSMAN m_eMyRank = MB_CHESSMAN.NULL;
	int m_nRank;
	SMBChessManEndData m_endData;
	ComResultData m_comResultData = new ComResultData();
	public ResultExp resultExpData;

	// presentation links
	public MBMiniBalloon MoneyBalloon;
	public MBMiniBalloon SalaryBalloon;
	public Camera m_camSelfCamera;
	public GameObject obj_Shadow;
	public GameObject m_objRentUserSkill;
	MBDice3D m_dice3D;
	int[] m_nDiceNumber = new int[2];

	public class ComResultData
	{
		public int nRank;
		public int nBonusTrophy;
		public int nBonusExp;
		public int nAddExp;
		public int nAddTrophy;
		public int nAddWinPoint;
		public eGAME_RESULT_TYPE eResultType;
		public int nWinPoint;
	}

	public class ResultExp
	{
		public int nRewardRemain;
		public int nRewardTotal;
		public int nCharacterAddExp;

		/// <summary>Energy before, energy change and the refill time in minutes.</summary>
		public void SetData(int nOld, int nChange, int nRefillMin)
		{
			nRewardTotal = nOld;
			nRewardRemain = nOld + nChange;
			nCharacterAddExp = nRefillMin;
		}
	}

	// ---------------------------------------------------------------- seat

	public void SetChessManOrder(MB_CHESSMAN eOrder) { e_Order = eOrder; }
	public void SetTeam(MB_TEAM eTeam) { e_Team = eTeam; }
	public void SetCharacterData(MBCharacterData data) { CharacterData = data; }
	/// <summary>The server's auto-play switch; the local player's board shows the auto button.</summary>
	public void SetAutoPlay(bool bAuto)
	{
		IsAutoPlay = bAuto;
		if (obj_UserInfo != null) obj_UserInfo.UpdateAIState();
	}
	public void Enable(bool bEnable) { gameObject.SetActive(bEnable); }

	// ---------------------------------------------------------------- money

	public double GetMoneyCash() { return m_dMoneyCash; }
	public double GetMoneyTotal() { return m_dMoneyTotal; }

	/// <summary>Sets the absolute values the server sent: total assets, then cash.</summary>
	public void SetMoneyData(double dTotal, double dCash)
	{
		m_dMoneyTotal = dTotal;
		m_dMoneyCash = dCash;
	}

	/// <summary>The money this piece must pay now (a toll); the sell popup measures against it.</summary>
	public void SetNeedMoney(double dNeed) { m_dNeedMoney = dNeed; }

	public double GetLackMoney() { return Math.Max(0d, m_dNeedMoney - m_dMoneyCash); }
	public double GetMoneyToDeprived() { return m_dNeedMoney; }
	public int GetLackMoneyAfterCurrentLandSell() { return (int)Math.Max(0d, m_dNeedMoney - m_dMoneyCash - GetTotalSellPrice()); }

	public double GetTotalSellPrice()
	{
		double d = 0;
		for (int i = 0; i < m_listSellLand.Count; i++) d += m_listSellLand[i].GetPrice();
		return d;
	}

	/// <summary>Adds one of the piece's lands to the sell selection, or takes it out when it is there.</summary>
	public void LandSellList(MBLand land)
	{
		if (land == null || land.e_Owner != e_Order) return;
		if (m_listSellLand.Contains(land)) m_listSellLand.Remove(land);
		else m_listSellLand.Add(land);
	}

	public void RemoveSellPanel() { m_listSellLand.Clear(); }

	public bool IsLoanAvailable() { return m_objUserData != null && GetLoanUserDataGold() > 0; }
	public double GetLoanGameMoney() { return GetLackMoney(); }
	public int GetLoanUserDataGold() { return m_objUserData != null ? m_objUserData.m_nGold : 0; }

	/// <summary>Shows the toll going to the owner (the money bundle's flight); the balances are set by the caller or the server's money update.</summary>
	public void PayPassageMoneyTo(MB_CHESSMAN eTo, double dMoney, bool bShow) { }

	public void Bankrupt(double dTotal)
	{
		IsBankrupt = true;
		m_dMoneyCash = 0;
		m_dMoneyTotal = 0;
		m_listSellLand.Clear();
	}

	public void UpdateUserMoney() { if (obj_UserInfo != null) obj_UserInfo.gameObject.SetActive(true); }
	/// <summary>The board shows the piece's cash and total assets.</summary>
	public void CashMoneyAni(bool bUp, bool bShow)
	{
		if (obj_UserInfo == null) return;
		obj_UserInfo.SetMoneyPossess(m_dMoneyCash);
		obj_UserInfo.SetMoneyTotal(m_dMoneyTotal);
	}

	/// <summary>The board shows the piece's total assets (only they changed).</summary>
	public void TotalMoneyAni(bool bUp)
	{
		if (obj_UserInfo != null) obj_UserInfo.SetMoneyTotal(m_dMoneyTotal);
	}
	public void LoadMoneyBundle() { }
	public void RentCostPopup(double dPrice, Action onEnd) { if (onEnd != null) onEnd(); }

	// ---------------------------------------------------------------- board

	public MBLand GetCurrentLand() { return MBLandManager.Instance().GetLandById(n_LandId); }

	/// <summary>Puts the piece on a land at once.</summary>
	public void SetDirectLand(int nLandId)
	{
		MBLand old = GetCurrentLand();
		if (old != null) old.RemoveOnChessMan(e_Order);
		n_LandId = nLandId;
		MBLand land = GetCurrentLand();
		if (land != null)
		{
			land.AddOnChessMan(this);
			transform.localPosition = land.GetCharacterBoardPos();
		}
	}

	/// <summary>
	/// Walks the given number of lands (backwards when negative), one land a step at the server's move
	/// speed, shows the salary on passing the start, then stands on nLandIdTo when the server named the
	/// land reached, and ends the move action.
	/// </summary>
	public void MoveToLandByNumber(int nCount, MB_GAME_ACTION startType, int nLandIdTo = -1)
	{
		n_LandMoveRemainNum = nCount;
		Scene013Game scene = MBGamePlayManager.Instance().m_SceneGame;
		if (scene != null) scene.StartCoroutine(Walk(startType, nLandIdTo));
		else StartCoroutine(Walk(startType, nLandIdTo));
	}

	IEnumerator Walk(MB_GAME_ACTION startType, int nLandIdTo)
	{
		float fStep = 0.2f / (MBGlobal.Instance().fCharMoveSpeed > 0 ? MBGlobal.Instance().fCharMoveSpeed : 1f);
		while (n_LandMoveRemainNum != 0)
		{
			int nStep = n_LandMoveRemainNum > 0 ? 1 : -1;
			n_LandMoveRemainNum -= nStep;
			int nNext = MBGamePlayManager.Instance().GetLandIdFrom(n_LandId, nStep);
			bool bPassStart = nStep > 0 && nNext < n_LandId;
			SetDirectLand(nNext);
			if (bPassStart) MBPopupManager.Instance().AddPopup_Salary(this);
			yield return new WaitForSeconds(fStep);
		}
		if (nLandIdTo >= 0 && nLandIdTo != n_LandId) SetDirectLand(nLandIdTo);
		MBGamePlayManager.Instance().CurActionFinished(startType);
		MBGamePlayManager.Instance().ChangeGameState(MB_GAME_STATE.MOVE_FINISHED);
		// The walk is over: the tutorial runs its arrival step (the toll when the rival stopped on an owned land).
		if (MBTutorialManager.Instance().IsIngameTutorial) MBGamePlayManager.Instance().UpdateTutorialAction();
	}

	public void ChangeState(MB_CHESSMAN_STATE eState, MB_GAME_ACTION startType = MB_GAME_ACTION.NONE) { e_ChessManState = eState; }

	public void SetPrisonDiceNum(int n) { m_nPrisonDiceNum = n; }
	public int GetPrisonDiceNum() { return m_nPrisonDiceNum; }
	public double m_dPrisonExitPrice;
	public double GetPrisonExitPrice() { return m_dPrisonExitPrice; }
	public bool IsHavePrisonExitKey() { return m_dIcGoldKeySkill.ContainsKey(MB_SKILL_GOLDKEY.PRISONEXIT) && m_dIcGoldKeySkill[MB_SKILL_GOLDKEY.PRISONEXIT]; }

	public void SetTravelLandId(int nLandId) { m_nTravelLandId = nLandId; }
	public int GetTravelLandId() { return m_nTravelLandId; }

	public void SetGoldKey(MBGoldKey key) { obj_GoldKey = key; m_nGoldKeyStep = 0; }
	public MB_GOLDKEY_TYPE GetCurrentGoldKeyType() { return obj_GoldKey != null ? obj_GoldKey.e_Type : MB_GOLDKEY_TYPE.NULL; }

	public void SetDiceNumber(int n1, int n2) { m_nDiceNumber[0] = n1; m_nDiceNumber[1] = n2; }
	public void LoadDice(int nDiceIndex, byte byDiceLevel) { m_nDiceIndex = nDiceIndex; m_byDiceLevel = byDiceLevel; }
	public MBDice3D Get3DDice()
	{
		if (m_dice3D == null) m_dice3D = gameObject.AddComponent<MBDice3D>();
		return m_dice3D;
	}

	public bool IsCharSkillAction_My_Ally_BuildingUp() { return false; }

	// ---------------------------------------------------------------- rank and result

	public void SetMyRank(MB_CHESSMAN eRank) { m_eMyRank = eRank; m_comResultData.nRank = (int)eRank; }
	public MB_CHESSMAN GetMyRank() { return m_eMyRank; }
	public void SetRank(int nRank) { m_nRank = nRank; }
	public ComResultData GetComResultData() { return m_comResultData; }
	public SMBChessManEndData GetEndData() { return m_endData; }

	/// <summary>
	/// The end-of-game values in the order the server's result body holds them: exp, gold, then
	/// the bonus values and flags. Only exp and gold have a known place yet; the rest are kept as
	/// sent in m_arrEndData.
	/// </summary>
	public void SetEndData(int nExp, int nGold, int n2, int n3, int n4, int n5, int n6,
	                       bool b7, bool b8, bool b9, bool b10, bool b11,
	                       int n12, int n13, int nFriendReward, int nAllianceReturnRentReward, int nAllianceReturnRentMoney, int nTimeOverStreakBonus, int n18, int n19, int n20)
	{
		m_arrEndData = new int[] { nExp, nGold, n2, n3, n4, n5, n6, b7 ? 1 : 0, b8 ? 1 : 0, b9 ? 1 : 0, b10 ? 1 : 0, b11 ? 1 : 0,
			n12, n13, nFriendReward, nAllianceReturnRentReward, nAllianceReturnRentMoney, nTimeOverStreakBonus, n18, n19, n20 };
		m_endData = new SMBChessManEndData();
		m_endData.nEarnEXP = nExp;
		m_endData.nEarnWinGold = nGold;
	}
	public int[] m_arrEndData;

	// ---------------------------------------------------------------- presentation (no visible effect here)

	public void SetAniState(MB_CHESSMAN_ANI_STATE eState, bool bLoop = false, bool bForce = false) { }
	public void BalloonApear(MBGamePlayManager.MB_BALLON_TYPE eType) { }
	public void BalloonDisApear() { }
	public void SetNameVisible(bool bVisible) { }
	public void SetTurnArrowVisible(bool bVisible) { }
	public void InitUserInfoUI() { }
	public void LoadChessmanEffect(bool bLoop, GameObject parent, Vector3 pos, Vector3 rot, Vector3 scale, Vector3 offset) { }
	public void SetUpSelfCamera(MB_CHESSMAN_CAM eCam) { if (m_camSelfCamera == null) m_camSelfCamera = gameObject.AddComponent<Camera>(); }
	public void ApplyScale(bool bScale) { }
	public void PlayScaleAni(float fFrom, float fTo) { }
	public void DestoryLandItemIcon() { }
	public void SetLandItemIconVisible(bool bVisible, bool bForce) { }
	public void SetAppearance() { }
	public void SkillUpPopup(SERVER_EVENT_LIST_TYPE eType) { }
	public void TutoComBackCamera() { }
	public void RestartGameDestroyObj() { }
}
