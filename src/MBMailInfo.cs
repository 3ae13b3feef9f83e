using System;

/// <summary>
/// One mail of the mailbox: id, kind (from the game or from a friend), sender, title and message,
/// its reward, expiry (unix seconds; expire_check 0 = no expiry) and whether the server gave its
/// reward.
/// </summary>
public class MBMailInfo
{
	public string mailID;

	public MAIL_TYPE mail_type;

	public string title = string.Empty;

	public string message = string.Empty;

	public string senderUID;

	public string sender_profile_url;

	public MBRewardInfo reward;

	public int expire_check;

	public long expire_time;

	public long remain_time;

	private bool m_rewardResult;

	/// <summary>
	/// Whether the server gave this mail's reward; set from its reply, which gives the reward's
	/// money, diamonds, friend points or energy to the player (cards come in the reply's lists).
	/// </summary>
	public bool RewardResult
	{
		get { return m_rewardResult; }
		set
		{
			m_rewardResult = value;
			if (reward == null)
				return;
			reward.rewardResult = value;
			if (value)
				MBRewardInfo.Reward(reward.itemType, reward.detail, (int)reward.amount);
		}
	}

	public bool tagEventQueue;

	/// <summary>
	/// Past its expiry time (a mail with expire_check 0 never expires).
	/// </summary>
	public bool IsExpired
	{
		get
		{
			return expire_check != 0 && expire_time <= MBUtil.UnixTimeNow();
		}
	}

	/// <summary>
	/// A mail sent by a player: the sender's name is its title, and a friend's mail without a
	/// message of its own says who sent it.
	/// </summary>
	public void GenMessageByUser(string senderName, MAIL_TYPE type)
	{
		title = senderName ?? string.Empty;
		if (type == MAIL_TYPE.KAKAO_MAIL && string.IsNullOrEmpty(message))
		{
			message = title;
		}
	}

	/// <summary>
	/// The mail id as a number (0 when it is not one).
	/// </summary>
	public int MailIdToInt()
	{
		int id;
		int.TryParse(mailID, out id);
		return id;
	}

	/// <summary>
	/// A building card that comes from collected parts.
	/// </summary>
	public bool IsBuildingByParts()
	{
		return reward != null && reward.itemType == MB_SHOP_TYPE_ITEM.BUILDING_CARD_BY_PARTS;
	}

	public bool IsBuildingPartsItem()
	{
		return reward != null && MBUtil.IsBuildingPartsItem(reward.itemType);
	}
}
