/*
 * Holds one board land's state as plain fields that other code writes and reads. That state covers
 * identity and table row, owner and open state, event flags, toll, transfer and building money,
 * multipliers, cards, buildings and the pieces standing on it. Each land registers itself with the
 * land manager when its object wakes. Owner changes keep the open type in step, and InitLandInfo
 * resets per-game state. Most presentation methods here change at most a flag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A land's identity and state: id, data row, owner, event type, open state, prices and toll,
/// multipliers, building cards, the pieces standing on it, combo/mission/skill marks. The server's
/// packets set these; the land shows them.
/// </summary>
public partial class MBLand : MonoBehaviour
{
	// identity
	public int n_Id;
	/// <summary>
	/// SetLandData writes this index and obj_LandData together, so the two agree after any call to
	/// it.
	/// </summary>
	public int n_LandDataIdx;
	public MBLandData obj_LandData;
	public MBLandData m_objLandData { get { return obj_LandData; } }
	public MB_LAND_LINE emLandLine;
	public int LinkNum = -1;

	// owner and event
	public MB_CHESSMAN m_eOwner = MB_CHESSMAN.NULL;
	/// <summary>
	/// Writing through e_Owner changes only the owner; it skips the open-type update that
	/// ChangeOwner performs.
	/// </summary>
	public MB_CHESSMAN e_Owner { get { return m_eOwner; } set { m_eOwner = value; } }
	public MB_CHESSMAN m_eMissonOrder = MB_CHESSMAN.NULL;
	public MB_LAND_EVENT_TYPE e_LandEventType;
	public FM_EVENTLAND_TYPE EventLandType;
	public MB_LAND_OPEN_TYPE e_OpenType = MB_LAND_OPEN_TYPE.NULL;
	public MB_LAND_POS_STATE e_PosState = MB_LAND_POS_STATE.GO_NONE;
	public bool bln_Opened;
	public bool bln_OpenLanded;
	public bool m_bGoldKeyLand;
	public bool m_bGoldSlot;
	public bool m_bMission;
	public bool FestivalTileFlag;
	public bool EventTutoStart;
	public bool DirectLogin;
	public bool bBustRent;
	public int VisitCnt;
	public int OlympicCnt;
	public int ComboCnt;
	public int m_nComboIdx;
	public int m_nSkillRemainTurn;

	// prices
	double m_dPassageMoney;
	double m_dTransferPrice;
	double m_dBuildingTotalMoney;
	/// <summary>
	/// Starts at 1. SetTotalMultiplePrice replaces it, and InitLandInfo leaves it unchanged.
	/// </summary>
	double m_dTotalMultiple = 1d;
	public int m_nOriginalMultipleValue;
	public double m_nOlympicMultiplyValue;
	/// <summary>
	/// Exactly five slots, filled in argument order by SetAddMultyValue.
	/// </summary>
	int[] m_nAddMultyValue = new int[5];
	int m_nSPMissionValue;
	int m_nSPMissionMultyValue;
	public double d_PriceCurrent;
	public double d_PriceStart;
	public float f_PriceTimer;
	public bool m_priceAniPlay;

	// cards, buildings, pieces
	public List<MBInfoCard> l_CardList = new List<MBInfoCard>();
	public List<MBBuilding> l_Building = new List<MBBuilding>();
	public List<int> m_listCardBuffId = new List<int>();
	public List<int> m_listOtherCardBuffId = new List<int>();
	/// <summary>
	/// Readonly, so the list object is never replaced and the list GetLandChessman hands out stays
	/// the live one.
	/// </summary>
	readonly List<MBChessMan> m_listChessMan = new List<MBChessMan>();
	/// <summary>
	/// Each entry is an int[5] laid out as skill, level, grade, value, turn, as built by
	/// AddNationSkill.
	/// </summary>
	readonly List<int[]> m_listNationSkill = new List<int[]>();
	int m_nAllyNation;
	int m_nAllyNationOrder;

	// presentation links
	public GameObject m_objName;
	public GameObject m_objPrice;
	public GameObject obj_TileCurrent;
	public GameObject m_objScrollViewPrice;
	public GameObject m_objCheckRed;
	public GameObject m_objCheckBone;
	public GameObject m_objLinkBoard;
	public GameObject ObjBoardOver;
	public MBLandPriceAni m_priceAniScript;
	public MBLandLink m_scriptLink;
	public Color m_currentLandColor = Color.white;
	public float f_objNameTimer;
	public Vector3 v_OrgScale = Vector3.one;

	void Awake()
	{
		// Awake runs when the object is created, so the land is known to the manager before its
		// own Start.
		MBLandManager.Instance().AddLand(this);
	}

	// ---------------------------------------------------------------- data and owner

	/// <summary>Takes the row of the local land table with this index.</summary>
	public void SetLandData(int nIndex)
	{
		n_LandDataIdx = nIndex;
		// While obj_LandData is null, GetPrice counts the buy price as 0.
		obj_LandData = MBLandData.GetLandData(nIndex);
	}

	/// <summary>
	/// The byte widens to int unchanged, so byte 200 reads row 200.
	/// </summary>
	public void SetLandData(byte byIndex) { SetLandData((int)byIndex); }

	public void ChangeOwner(MB_CHESSMAN eOwner, bool bEffect = false, bool bDirect = false)
	{
		m_eOwner = eOwner;
		// Clearing the owner also clears the open type. A new owner on a land with no open type
		// gets BUY, while an open type already set is kept.
		if (eOwner == MB_CHESSMAN.NULL) e_OpenType = MB_LAND_OPEN_TYPE.NULL;
		else if (e_OpenType == MB_LAND_OPEN_TYPE.NULL) e_OpenType = MB_LAND_OPEN_TYPE.BUY;
	}

	/// <summary>
	/// Unlike ChangeOwner, only the owner changes and the open type is left as it was.
	/// </summary>
	public void EventChangeOwner(MB_CHESSMAN eOwner, int nType = 0) { m_eOwner = eOwner; }

	/// <summary>The bank changes hands: its owner and the board's bank order.</summary>
	public void ChangeBank(MB_CHESSMAN eOwner)
	{
		m_eOwner = eOwner;
		// Keeps the manager's BankOrder equal to this land's owner.
		MBLandManager.Instance().BankOrder = eOwner;
	}

	/// <summary>
	/// The cast does not check range, so an int outside the enum is stored as an unnamed value and
	/// IsFestivalLand returns false for it.
	/// </summary>
	public void SetLandEventType(int nType) { e_LandEventType = (MB_LAND_EVENT_TYPE)nType; }
	public bool IsFestivalLand() { return e_LandEventType == MB_LAND_EVENT_TYPE.FESTIVAL; }

	/// <summary>Clears the owner, buildings, prices and marks for a new game.</summary>
	public void InitLandInfo()
	{
		m_eOwner = MB_CHESSMAN.NULL;
		e_OpenType = MB_LAND_OPEN_TYPE.NULL;
		bln_Opened = false;
		// The prices and multiplier the loading set (land table, server land packet) stay.
		m_dBuildingTotalMoney = 0;
		m_nOlympicMultiplyValue = 0;
		OlympicCnt = VisitCnt = ComboCnt = 0;
		// Buildings, buff lists and nation skills are not cleared here; each has its own clear
		// method.
		l_CardList.Clear();
		m_listChessMan.Clear();
	}

	// ---------------------------------------------------------------- prices

	public void SetPassageMoney(double dMoney, bool bAni = false)
	{
		m_dPassageMoney = dMoney;
	}

	/// <summary>
	/// GetLandUIPassagePrice reads this same field, so the stored toll and the shown toll cannot
	/// differ.
	/// </summary>
	public double GetLandPassagePrice() { return m_dPassageMoney; }

	/// <summary>The toll shown on the land and paid by a visitor.</summary>
	public double GetLandUIPassagePrice() { return m_dPassageMoney; }

	public void SetLandTransferPrice(double dPrice) { m_dTransferPrice = dPrice; }
	public double GetLandTransferPrice() { return m_dTransferPrice; }

	public void SetBuildingTotalMoney(double dMoney) { m_dBuildingTotalMoney = dMoney; }

	/// <summary>The land's value: its buy price and its buildings.</summary>
	public double GetPrice()
	{
		// Example: buy price 100 with 50 in buildings gives 150, and with no data row the result
		// is 50.
		double dBuy = obj_LandData != null ? obj_LandData.d_PriceBuy : 0d;
		return dBuy + m_dBuildingTotalMoney;
	}

	public void SetTotalMultiplePrice(double dMultiple, bool bAni) { m_dTotalMultiple = dMultiple; }

	public void SetAddMultyValue(int n0, int n1, int n2, int n3, int n4)
	{
		m_nAddMultyValue[0] = n0; m_nAddMultyValue[1] = n1; m_nAddMultyValue[2] = n2; m_nAddMultyValue[3] = n3; m_nAddMultyValue[4] = n4;
	}

	public void SetAddSPMissionValue(int nValue) { m_nSPMissionValue = nValue; }
	public void SetAddSPMissionMultyValue(int nValue) { m_nSPMissionMultyValue = nValue; }

	public void SetAllyNationInfo(int nNation, int nOrder) { m_nAllyNation = nNation; m_nAllyNationOrder = nOrder; }
	public void AddNationSkill(int nSkill, int nLevel, int nGrade, int nValue, int nTurn) { m_listNationSkill.Add(new int[] { nSkill, nLevel, nGrade, nValue, nTurn }); }
	public void ClearNationSkill() { m_listNationSkill.Clear(); }

	// ---------------------------------------------------------------- cards and buildings

	public void AddCardList(MBInfoCard card) { if (card != null) l_CardList.Add(card); }
	public void RemoveCardList() { l_CardList.Clear(); }
	public void BuildCardBuilding(MBInfoCard card, MB_CHESSMAN eOwner, bool bEffect) { }
	public void SimpleRouletteBuilding(MB_CHESSMAN eOwner) { }
	public void CreateEventBuilding() { }
	public void SortBuilding() { }
	public void DestroyAllBuilding() { l_Building.Clear(); }
	public void BuffInit() { m_listCardBuffId.Clear(); }
	public void InitOtherBuffCard() { m_listOtherCardBuffId.Clear(); }

	// ---------------------------------------------------------------- pieces on the land

	public void AddOnChessMan(MBChessMan chessMan) { if (chessMan != null && !m_listChessMan.Contains(chessMan)) m_listChessMan.Add(chessMan); }
	/// <summary>
	/// Unity's == null is also true for destroyed objects, so stale entries are dropped together
	/// with every piece of eOrder.
	/// </summary>
	public void RemoveOnChessMan(MB_CHESSMAN eOrder) { m_listChessMan.RemoveAll(x => x == null || x.e_Order == eOrder); }
	public void AllRemoveChessman() { m_listChessMan.Clear(); }
	/// <summary>
	/// Returns the live list, not a copy, so a caller's changes alter this land's pieces.
	/// </summary>
	public List<MBChessMan> GetLandChessman() { return m_listChessMan; }

	public Vector3 GetCharacterBoardPos() { return transform.localPosition; }

	/// <summary>The direction pieces sharing this land spread along (along the board side).</summary>
	public Vector2 GetChessManOverLapDirection()
	{
		// Integer division by SIDE_IDS picks the board side. With SIDE_IDS as S, ids 0 to S−1
		// spread along −x, and every id from 3S upward falls to the default (0, −1).
		switch (n_Id / MBLandManager.SIDE_IDS)
		{
			case 0: return new Vector2(-1f, 0f);
			case 1: return new Vector2(0f, 1f);
			case 2: return new Vector2(1f, 0f);
			default: return new Vector2(0f, -1f);
		}
	}

	public void UpdateStartCharacterPos() { }

	// ---------------------------------------------------------------- open and presentation (no visible effect here)

	public void DirectOpenLand() { bln_Opened = true; }
	/// <summary>
	/// A festival tile is opened as well as flagged, so bln_Opened is true afterwards.
	/// </summary>
	public void SetLandOpenFestival() { bln_Opened = true; FestivalTileFlag = true; }
	public void MainEventLandSetting() { }
	public void SubEventLandSetting(bool bOn) { }
	public void ShowSubEventText() { }
	public void ChangeTile(MB_LAND_TILE eTile) { }
	/// <summary>
	/// The red check counts as hidden when its scale is zero, not only when the object is missing.
	/// </summary>
	public bool IsCheckRedActive() { return m_objCheckRed != null && m_objCheckRed.transform.localScale != Vector3.zero; }
	public void RemoveCheckArrow() { }
	public void SetStartSelectVisible(bool bVisible) { }
	public void DirectLoadSetNamePos() { }
	public void DirectDestroyLink() { }
	public void DestoryMyEffect() { }
	public void BusterEffect() { }
	public bool GetScrollDark() { return false; }
	public void ShowTutorialBalloon(bool bShow, FM_EVENT_TUTORIAL eTuto, Action onEnd = null) { }
}
