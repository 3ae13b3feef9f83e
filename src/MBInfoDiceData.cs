using System;
using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// One dice of the player (owned or only on offer): which dice (m_dataId), inventory id (0 when not
/// owned), level (from 0), deck state, stats sent in game and its place in the dice list.
/// </summary>
public class MBInfoDiceData
{
	// Gold per level for a level-up; see GetLevelUpPrice.
	private const int LEVELUP_PRICE = 1000;

	public int m_dataId;

	public long m_i64InvenId;

	public int m_nLevel;

	public int m_nDeck;

	public int m_index;

	public List<int> m_listStat;

	public MBInfoDiceData(int nDataId)
	{
		m_dataId = nDataId;
	}

	public MBInfoDiceData(JSONNode node)
	{
		SetData(node);
	}

	/// <summary>
	/// Owned by the player.
	/// </summary>
	public bool IsRetain
	{
		get
		{
			return m_i64InvenId != 0;
		}
	}

	public bool IsLevelMax
	{
		get
		{
			MBDiceData data = GetDiceData();
			return data != null && m_nLevel >= data.m_nMaxLv - 1;
		}
	}

	/// <summary>
	/// Gold for raising the dice one level: LEVELUP_PRICE per level it has (counted from 1).
	/// </summary>
	public int GetLevelUpPrice()
	{
		return LEVELUP_PRICE * (m_nLevel + 1);
	}

	public MBDiceData GetDiceData()
	{
		return MBDiceData.GetDiceById(m_dataId);
	}

	/// <summary>
	/// Reads a dice object of the server: mydice_id, dice_id, level, deck; then hands the reply's
	/// excute_price (0 when absent) to onPrice.
	/// </summary>
	public void SetData(JSONNode node, Action<double> onPrice = null)
	{
		if (node == null)
		{
			return;
		}
		if (node["mydice_id"] != null)
		{
			m_i64InvenId = Convert.ToInt64((string)node["mydice_id"]);
		}
		if (node["dice_id"] != null)
		{
			m_dataId = node["dice_id"].AsInt;
		}
		if (node["level"] != null)
		{
			m_nLevel = node["level"].AsInt;
		}
		if (node["deck"] != null)
		{
			m_nDeck = node["deck"].AsInt;
		}
		if (onPrice != null)
		{
			onPrice(node["excute_price"].AsDouble);
		}
	}
}
