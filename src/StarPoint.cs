using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// Star-point state parsed from the server; missing fields read as 0.
/// </summary>
public class StarPointInfo
{
	public int				m_reward_cnt;		// 남은 보상 횟수
	public int				m_total;			// 획득한 별 포인트
	public int				m_update_total_point;	// 갱신된 별 포인트
	public int				m_update_point;		// 획득한 별포인트
	public int				m_update_multiple;	// 획득한 배수

	public StarPointInfo( JSONNode node )
	{
		m_reward_cnt = node["reward_cnt"].AsInt;
		m_total		= node["total"].AsInt;
		m_update_total_point = node["update_total_point"].AsInt;
		m_update_point	     = node["update_point"].AsInt;
		m_update_multiple	 = node["update_multiple"].AsInt;
	}
}

public class StarPointReward
{
	public int m_targetPoint;
	public string m_desc;			// 보상설명
	/// <summary>
	/// Starts at 1 unless set otherwise.
	/// </summary>
	public int m_step	  = 1;		// 보상 횟수
	/// <summary>
	/// Key is an item id, value the amount.
	/// </summary>
	public Dictionary<int,double> m_rewardItem = new Dictionary<int, double>();		// 보상 아이템
}
