using System;
using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// The fortune cookie state (FuncFortuneCookie): whether today's top reward was reached, the next
/// day's cookie and its top reward, the rewards it may give, and the cool time left (limit_time
/// seconds counted from the time the reply came).
/// </summary>
public class FMfortuneCookie
{
	/// <summary>
	/// One reward the next cookie may give: item type and amount range.
	/// </summary>
	public class NextReward
	{
		public int type;

		public double min_amount;

		public double max_amount;
	}

	public int m_isCurrentMax;

	public int m_nextDayId;

	public double m_nextMaxReward;

	public double m_timeStamp;

	public DateTime m_receiveTime;

	public List<NextReward> m_listNextReward = new List<NextReward>();

	public FMfortuneCookie(int isCurrentMax, int nextDayId, double nextMaxReward, double limitTime)
	{
		m_isCurrentMax = isCurrentMax;
		m_nextDayId = nextDayId;
		m_nextMaxReward = nextMaxReward;
		m_timeStamp = limitTime;
		m_receiveTime = MBUtil.ToDateTimeFromNow();
	}

	/// <summary>
	/// Replaces the possible rewards with [{item_type, min_amount, max_amount}].
	/// </summary>
	public void SetNextReward(JSONArray array)
	{
		m_listNextReward.Clear();
		for (int i = 0; array != null && i < array.Count; i++)
		{
			NextReward reward = new NextReward();
			reward.type = array[i]["item_type"].AsInt;
			reward.min_amount = array[i]["min_amount"].AsDouble;
			reward.max_amount = array[i]["max_amount"].AsDouble;
			m_listNextReward.Add(reward);
		}
	}

	/// <summary>
	/// Seconds until the next cookie; 0 when it can be opened.
	/// </summary>
	public int GetCooltime()
	{
		double passed = (MBUtil.ToDateTimeFromNow() - m_receiveTime).TotalSeconds;
		double left = m_timeStamp - passed;
		return (left > 0) ? (int)Math.Ceiling(left) : 0;
	}

	public string GetCooltimeString()
	{
		return GetRemainTimeString(GetCooltime());
	}

	/// <summary>
	/// Seconds as "hh:mm:ss".
	/// </summary>
	public static string GetRemainTimeString(int nSeconds)
	{
		if (nSeconds < 0)
		{
			nSeconds = 0;
		}
		return string.Format("{0:00}:{1:00}:{2:00}", nSeconds / 3600, nSeconds % 3600 / 60, nSeconds % 60);
	}
}
