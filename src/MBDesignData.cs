using System;
using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// Game balance data from the server: FuncDesignData (SetData), FuncNationItemDesignData
/// (SetNationSkillData), FuncCompetitionDesign (m_CompetitionDesign, filled by its parser) and a
/// few values that come with the user info. Each section of SetData is read only when the reply
/// has it, so the defaults stay otherwise.
///
/// FuncDesignData retdata keys read here:
///   channel_info [{id, seq, min, max, bdcard_buff, land_buff, safe_money, force_buy_land, name}],
///   room_need_energy [int per channel], building_channel [{id, channel, speed_channel}],
///   building_total_price_level [int], skill_rate {MB_STAT name: rate},
///   character_inven_max, energy_max, energy_refresh_max, energy_refresh_delay_sec,
///   friend_point_max, max_char_stat, standard_buyin_money, ingame_get_money_max,
///   game_money_max_charge_cnt, game_money_cooltime.
/// FuncNationItemDesignData retdata keys: nation_item [{id, ...FMNationSkillDesignData}],
///   sell_price [double per grade, grade 1 first], skill_active_pct [{variety, grade, level, pct}].
/// </summary>
public static class MBDesignData
{
	public class RefillMoneyResetData
	{
		public double	game_money_basic_charge_quantity;
		public double	game_money_charge_total;
		public int		game_money_charge_multiple = 1;
		public int		game_money_max_charge_cnt;
		public int		game_money_cooltime;
	}

	public class CompetitionDesign
	{
		public class OpenTime
		{
			public int		idx;
			public string	str_starttime;
			public string	str_endtime;
			public double	stmp_starttime;
			public double	stmp_endtime;
			public bool		is_active;
		}

		public class WinStreakReward
		{
			public int win_streak;
			public int item_type;
			public int item_amount;
			public int ui_item_amount;
		}

		public int		season_no;
		public int		status;
		public bool		is_open;
		public double	open_remain_timestamp;
		public double	close_remain_timestamp;
		public DateTime	m_receiveTime;
		public Dictionary<int, OpenTime>		open_time			= new Dictionary<int, OpenTime>();
		public Dictionary<int, WinStreakReward>	win_streak_reward	= new Dictionary<int, WinStreakReward>();
		public int		enter_level;
		public int		game_use_ticket;
		public int		basic_win_trophy;
		public int		basic_defeat_trophy;
		public int		max_ticket = 5;
		public int		max_trophy = 1000;
		// Free-entry period (unix seconds).
		public long		free_start_time;
		public long		free_end_time;

		// The user's record
		public int		win;
		public int		defeat;
		public int		win_point;
		public int		win_streak;
		public int		trophy;
		public int		challenge_ticket;
		public int		high_win_point;
	}

	public static CompetitionDesign		m_CompetitionDesign		= new CompetitionDesign();
	public static RefillMoneyResetData	refillMoneyResetData	= new RefillMoneyResetData();
	public static ChannelInfoManager	m_ChannelInfoManager	= new ChannelInfoManager();

	public static double	m_dStandardBuyInMoney;
	public static double	m_ingameGetMoneyMax			= double.MaxValue;
	public static int		m_nRandomItem_InGame;
	public static int		m_maxCharStat				= 100;
	public static int		characterInvenCntMax		= 200;
	public static int		energyMax					= 99;
	public static int		energyRefreshMax			= 5;
	public static int		energyRefreshDelaySec		= 600;
	public static int		friendPointMax				= 100;
	public static List<int>	buildingTotalPriceLevelList	= new List<int>();
	public static Dictionary<MB_STAT, double> skillRate	= new Dictionary<MB_STAT, double>();

	private static List<int> s_listRoomNeedEnergy = new List<int>();
	private static Dictionary<int, int> s_dicBuildingChannel = new Dictionary<int, int>();
	private static Dictionary<int, int> s_dicBuildingSpeedChannel = new Dictionary<int, int>();

	// Nation skills
	public static List<FMNationSkillDesignData> m_listNationSkillDesignData = new List<FMNationSkillDesignData>();
	private static Dictionary<int, FMNationSkillDesignData> s_dicNationSkill = new Dictionary<int, FMNationSkillDesignData>();
	private static List<double> s_listNationSkillSellPrice = new List<double>();
	private static Dictionary<string, double> s_dicSkillActivePct = new Dictionary<string, double>();

	// -------------------------------------------------
	// Loaders
	// -------------------------------------------------
	public static void SetData(JSONNode data)
	{
		if (data == null)
			return;

		JSONArray channels = data["channel_info"].AsArray;
		if (channels != null)
		{
			m_ChannelInfoManager.ChannelList.Clear();
			for (int i = 0; i < channels.Count; ++i)
			{
				JSONNode c = channels[i];
				m_ChannelInfoManager.ChannelList.Add(new ChannelInfo((eROOM_LEVEL)c["id"].AsInt, c["seq"].AsInt, c["min"].AsDouble, c["max"].AsDouble,
					c["bdcard_buff"].AsInt, c["land_buff"].AsInt, c["safe_money"].AsInt, c["force_buy_land"].AsInt == 1, (string)c["name"]));
			}
		}

		JSONArray energy = data["room_need_energy"].AsArray;
		if (energy != null)
		{
			s_listRoomNeedEnergy.Clear();
			for (int i = 0; i < energy.Count; ++i)
				s_listRoomNeedEnergy.Add(energy[i].AsInt);
		}

		JSONArray buildingChannel = data["building_channel"].AsArray;
		if (buildingChannel != null)
		{
			s_dicBuildingChannel.Clear();
			s_dicBuildingSpeedChannel.Clear();
			for (int i = 0; i < buildingChannel.Count; ++i)
			{
				int id = buildingChannel[i]["id"].AsInt;
				s_dicBuildingChannel[id] = buildingChannel[i]["channel"].AsInt;
				s_dicBuildingSpeedChannel[id] = buildingChannel[i]["speed_channel"].AsInt;
			}
		}

		JSONArray priceLevel = data["building_total_price_level"].AsArray;
		if (priceLevel != null)
		{
			buildingTotalPriceLevelList.Clear();
			for (int i = 0; i < priceLevel.Count; ++i)
				buildingTotalPriceLevelList.Add(priceLevel[i].AsInt);
		}

		JSONClass rates = data["skill_rate"].AsObject;
		if (rates != null)
		{
			foreach (MB_STAT stat in Enum.GetValues(typeof(MB_STAT)))
			{
				if (rates[stat.ToString()] != null)
					skillRate[stat] = rates[stat.ToString()].AsDouble;
			}
		}

		if (data["character_inven_max"] != null)		characterInvenCntMax	= data["character_inven_max"].AsInt;
		if (data["energy_max"] != null)					energyMax				= data["energy_max"].AsInt;
		if (data["energy_refresh_max"] != null)			energyRefreshMax		= data["energy_refresh_max"].AsInt;
		if (data["energy_refresh_delay_sec"] != null)	energyRefreshDelaySec	= data["energy_refresh_delay_sec"].AsInt;
		if (data["friend_point_max"] != null)			friendPointMax			= data["friend_point_max"].AsInt;
		if (data["max_char_stat"] != null)				m_maxCharStat			= data["max_char_stat"].AsInt;
		if (data["standard_buyin_money"] != null)		m_dStandardBuyInMoney	= data["standard_buyin_money"].AsDouble;
		if (data["ingame_get_money_max"] != null)		m_ingameGetMoneyMax		= data["ingame_get_money_max"].AsDouble;
		// Free refills: how many a day, and the hour of the day they come back.
		if (data["game_money_max_charge_cnt"] != null)	refillMoneyResetData.game_money_max_charge_cnt	= data["game_money_max_charge_cnt"].AsInt;
		if (data["game_money_cooltime"] != null)		refillMoneyResetData.game_money_cooltime		= data["game_money_cooltime"].AsInt;
	}

	public static void SetNationSkillData(JSONNode data)
	{
		if (data == null)
			return;

		JSONArray items = data["nation_item"].AsArray;
		if (items != null)
		{
			m_listNationSkillDesignData.Clear();
			s_dicNationSkill.Clear();
			for (int i = 0; i < items.Count; ++i)
			{
				FMNationSkillDesignData design = new FMNationSkillDesignData(items[i]);
				m_listNationSkillDesignData.Add(design);
				s_dicNationSkill[items[i]["id"].AsInt] = design;
			}
		}

		JSONArray sellPrice = data["sell_price"].AsArray;
		if (sellPrice != null)
		{
			s_listNationSkillSellPrice.Clear();
			for (int i = 0; i < sellPrice.Count; ++i)
				s_listNationSkillSellPrice.Add(sellPrice[i].AsDouble);
		}

		JSONArray pct = data["skill_active_pct"].AsArray;
		if (pct != null)
		{
			s_dicSkillActivePct.Clear();
			for (int i = 0; i < pct.Count; ++i)
			{
				s_dicSkillActivePct[PctKey(pct[i]["variety"].AsInt, pct[i]["grade"].AsInt, pct[i]["level"].AsInt)] = pct[i]["pct"].AsDouble;
			}
		}
	}

	// -------------------------------------------------
	// Nation skills
	// -------------------------------------------------
	public static FMNationSkillDesignData GetNationSkillData(int id)
	{
		FMNationSkillDesignData data;
		s_dicNationSkill.TryGetValue(id, out data);
		return data;
	}

	// Gold paid for selling a nation skill of the given grade (grade 1 is the first entry).
	public static double GetNationSkillSellPrice(int nGrade)
	{
		int idx = nGrade - 1;
		if (idx < 0 || idx >= s_listNationSkillSellPrice.Count)
			return 0;
		return s_listNationSkillSellPrice[idx];
	}

	// Activation chance (percent) of a skill variety at a grade and level.
	public static double GetSkillActivePctData(int nVariety, int nGrade, int nLevel)
	{
		double value;
		s_dicSkillActivePct.TryGetValue(PctKey(nVariety, nGrade, nLevel), out value);
		return value;
	}

	private static string PctKey(int nVariety, int nGrade, int nLevel)
	{
		return nVariety + "/" + nGrade + "/" + nLevel;
	}

	// -------------------------------------------------
	// Channels and rooms
	// -------------------------------------------------

	// The highest channel whose entry money the given money reaches (0 when none).
	public static int GetChannelFromMoney(double dMoney)
	{
		int nChannel = 0;
		for (int i = 0; i < m_ChannelInfoManager.ChannelList.Count; ++i)
		{
			ChannelInfo info = m_ChannelInfoManager.ChannelList[i];
			if (info.Min <= dMoney && (int)info.ID > nChannel)
				nChannel = (int)info.ID;
		}
		return nChannel;
	}

	// Speed games use the same channel table.
	public static int GetChannelFromMoney2(double dMoney, bool bSpeed)
	{
		return GetChannelFromMoney(dMoney);
	}

	public static double GetRoomNeedsInitMoney(int nChannel)
	{
		ChannelInfo info = m_ChannelInfoManager.GetChannel(nChannel);
		return info != null ? info.Min : 0;
	}

	public static double GetRoomNeedsInitMoney_MinChannel()
	{
		double dMin = 0;
		bool bFirst = true;
		for (int i = 0; i < m_ChannelInfoManager.ChannelList.Count; ++i)
		{
			ChannelInfo info = m_ChannelInfoManager.ChannelList[i];
			if (bFirst || info.Min < dMin)
			{
				dMin = info.Min;
				bFirst = false;
			}
		}
		return dMin;
	}

	// Energy a game in the channel costs (1 when the table does not say).
	public static int GetRoomLevelNeedsEnergy(int nChannel)
	{
		if (nChannel >= 0 && nChannel < s_listRoomNeedEnergy.Count)
			return s_listRoomNeedEnergy[nChannel];
		return 1;
	}

	// The channel from which a building card is used in games (0: every channel).
	public static int GetRoomNuminBuildingList(int nCardId, bool bSpeed)
	{
		int nChannel;
		Dictionary<int, int> dic = bSpeed ? s_dicBuildingSpeedChannel : s_dicBuildingChannel;
		return dic.TryGetValue(nCardId, out nChannel) ? nChannel : 0;
	}
}
