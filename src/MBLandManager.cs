using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the board's lands and their lookups (by id, next and previous id, corners, gaps) and the
/// board-wide land state the server sets that the game reads back: bank, airport and tax owners,
/// the tax pot, the olympic owner and the combos.
/// </summary>
public class MBLandManager
{
	static MBLandManager _instance;
	public static MBLandManager Instance()
	{
		if (_instance == null) _instance = new MBLandManager();
		return _instance;
	}

	/// <summary>Ids on one side of the board (a corner and the lands after it).</summary>
	public const int SIDE_IDS = 8;

	readonly List<MBLand> m_listLand = new List<MBLand>();
	bool m_bBuildingBoard;

	/// <summary>The board's lands in id order (built from the land table when the game's board holds none).</summary>
	public List<MBLand> l_Land { get { BuildBoardLands(); return m_listLand; } }
	public MB_CHESSMAN AirPortOrder = MB_CHESSMAN.NULL;
	public MB_CHESSMAN BankOrder = MB_CHESSMAN.NULL;
	public MB_CHESSMAN TaxOrder = MB_CHESSMAN.NULL;
	public int nAirPortOwnerType;
	public MBChessMan obj_ChessmanGoldKey;
	public double LuckyMoney;
	public GameObject LandPanel;
	public int m_nOlypicCnt;
	MB_CHESSMAN m_eOlympicOwner = MB_CHESSMAN.NULL;
	readonly Dictionary<int, MB_CHESSMAN> m_dicCombo = new Dictionary<int, MB_CHESSMAN>();
	MBGameObjectPool m_poolBuilding;

	// ---------------------------------------------------------------- lands

	/// <summary>A land registers itself when it is created.</summary>
	public void AddLand(MBLand land)
	{
		if (land != null && !m_listLand.Contains(land)) m_listLand.Add(land);
	}

	/// <summary>
	/// The game scene's board (a blank placeholder here) registers no lands: then the lands are built
	/// on it from the local land table, one a used id (BOARD_SIZE - 1 a side, SIDE_IDS ids a side).
	/// </summary>
	void BuildBoardLands()
	{
		m_listLand.RemoveAll(x => x == null);
		if (m_bBuildingBoard || m_listLand.Count > 0) return;
		Scene013Game scene = MBGamePlayManager.Instance().m_SceneGame;
		if (scene == null || scene.m_objCurrentBoard == null) return;
		if (MBLandData.l_LandData.Count == 0) MBLandData.LoadLandData();
		m_bBuildingBoard = true;
		int nPerSide = MBConst.BOARD_SIZE - 1;
		for (int id = 0; id <= GetLastId(); id++)
		{
			if (id % SIDE_IDS >= nPerSide) continue;
			GameObject obj = new GameObject("Land_" + id);
			obj.transform.parent = scene.m_objCurrentBoard.transform;
			int side = id / SIDE_IDS, step = id % SIDE_IDS;
			obj.transform.localPosition = side == 0 ? new Vector3(-step, 0f, 0f) : side == 1 ? new Vector3(-nPerSide, step, 0f)
				: side == 2 ? new Vector3(step - nPerSide, nPerSide, 0f) : new Vector3(0f, nPerSide - step, 0f);
			MBLand land = obj.AddComponent<MBLand>();
			land.n_Id = id;
			land.emLandLine = (MB_LAND_LINE)(side + 1);
			land.SetLandData(id);
		}
		m_bBuildingBoard = false;
	}

	public List<MBLand> GetLandList() { return l_Land; }

	public MBLand GetLandById(int nId)
	{
		List<MBLand> lands = l_Land;
		for (int i = 0; i < lands.Count; i++)
			if (lands[i] != null && lands[i].n_Id == nId) return lands[i];
		return null;
	}

	public MBLand GetLandById(byte byId) { return GetLandById((int)byId); }

	/// <summary>Lands on the board: four sides of BOARD_SIZE - 1 lands.</summary>
	public int GetLandBlockNumber() { return 4 * (MBConst.BOARD_SIZE - 1); }

	/// <summary>The highest land id (ids run over four sides of SIDE_IDS, smaller boards leave some unused).</summary>
	public int GetLastId() { return 4 * SIDE_IDS - 1; }

	public bool IsUseLand(int nId) { return GetLandById(nId) != null; }
	public bool IsEdgeLand(int nId) { return nId % SIDE_IDS == 0; }

	public int GetNextLandId(int nId) { return MBGamePlayManager.Instance().GetLandIdFrom(nId, 1); }
	public int GetPrevLandId(int nId) { return MBGamePlayManager.Instance().GetLandIdFrom(nId, -1); }

	/// <summary>Steps forward from one land to another, counting used lands only.</summary>
	public int GetLandGap(int nFromId, int nToId)
	{
		int gap = 0, id = nFromId;
		int max = GetLastId() + 1;
		while (id != nToId && gap <= max)
		{
			id = GetNextLandId(id);
			gap++;
		}
		return gap;
	}

	/// <summary>The tile art of a land: its place on its side of the board.</summary>
	public MB_LAND_TILE GetLandTile(MBLand land)
	{
		if (land == null) return MB_LAND_TILE.ID_0;
		return (MB_LAND_TILE)(land.n_Id % SIDE_IDS);
	}

	public int GetLandPosZ(int nId) { return 0; }
	public float GetMissionDepth(int nLandId) { return 0f; }

	/// <summary>The current piece's land (bLand) or the land the current action is about.</summary>
	public MBLand GetCurrentLand(bool bChessManLand)
	{
		MBChessMan chessMan = MBGamePlayManager.Instance().GetCurrentChessMan();
		return chessMan != null ? chessMan.GetCurrentLand() : null;
	}

	public MBLand GetBank()
	{
		List<MBLand> lands = l_Land;
		for (int i = 0; i < lands.Count; i++)
			if (lands[i] != null && lands[i].e_LandEventType == MB_LAND_EVENT_TYPE.BANK) return lands[i];
		return null;
	}

	public bool IsBankOwner()
	{
		MBChessMan local = MBChessManManager.Instance().GetLocalUser();
		return local != null && BankOrder == local.e_Order;
	}

	public bool IsFestivalLand(MBLand land) { return land != null && land.e_LandEventType == MB_LAND_EVENT_TYPE.FESTIVAL; }
	public bool IsSkillLand(MBLand land) { return land != null && land.m_nSkillRemainTurn > 0; }
	public bool IsSpecialMission(MBLand land) { return land != null && land.m_nComboIdx > 0; }
	public bool IsSpeedLand(MBLand land) { return false; }

	public void SetOlympicOwner(MB_CHESSMAN eOwner) { m_eOlympicOwner = eOwner; }
	public MB_CHESSMAN GetLandOwner() { return m_eOlympicOwner; }
	public void SetPrisonCnt(int nCnt) { }

	// ---------------------------------------------------------------- combos

	public void AddCombo(int nLandId, MB_CHESSMAN eOwner) { m_dicCombo[nLandId] = eOwner; }
	public void RemoveCombo(int nLandId) { m_dicCombo.Remove(nLandId); }

	/// <summary>How many combo lands the piece owns, counting the given land.</summary>
	public int CheckCombo(MBChessMan chessMan, MBLand land)
	{
		if (chessMan == null) return 0;
		int n = 0;
		foreach (KeyValuePair<int, MB_CHESSMAN> kv in m_dicCombo) if (kv.Value == chessMan.e_Order) n++;
		return n;
	}

	// ---------------------------------------------------------------- highlight

	public void AddBirghtLand(int nLandId) { }
	public void ClearBrightLand() { }
	public void ChangeLandColorExceptBirghtLand(bool bDark) { }
	public void ChangeHighlightLand(List<MBLand> lands, bool bOn, bool bOthersDark) { }
	public void ChangeBlockToNormal() { }
	public void RemoveTravelBuff() { }

	// ---------------------------------------------------------------- tax panel

	public void TaxPanelMake(MBLand land, double dLuckyMoney) { LuckyMoney = dLuckyMoney; }
	public void TaxPanelView(bool bView) { }
	public void TaxSetText(double dMoney, float fTime) { LuckyMoney = dMoney; }

	// ---------------------------------------------------------------- land table

	public void InitLandDataList() { }

	public MBLandData GetLandDataByID(int nId) { return MBLandData.GetLandData(nId); }

	public MBGameObjectPool GetBuildingPool() { return m_poolBuilding; }

	// ---------------------------------------------------------------- resets

	/// <summary>Drops destroyed lands and the per-game state.</summary>
	public void InitLandList()
	{
		m_listLand.RemoveAll(x => x == null);
		AirPortOrder = BankOrder = TaxOrder = MB_CHESSMAN.NULL;
		m_eOlympicOwner = MB_CHESSMAN.NULL;
		obj_ChessmanGoldKey = null;
		LuckyMoney = 0;
		m_nOlypicCnt = 0;
		m_dicCombo.Clear();
	}

	/// <summary>Clears every land's owner, buildings and prices for a new game.</summary>
	public void InitLandListInfo()
	{
		for (int i = 0; i < l_Land.Count; i++) if (l_Land[i] != null) l_Land[i].InitLandInfo();
	}

	public void Update() { }
}
