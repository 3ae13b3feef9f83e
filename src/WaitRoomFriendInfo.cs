using System.Collections.Generic;

/// <summary>
/// A helper whose building cards the wait room offers: a game friend (by uid) or a "master" (by
/// number, name and picture), with his cards.
/// </summary>
public class WaitRoomFriendInfo
{
	public string strUID;

	public byte iMasterNumber;

	public string strMasterName;

	public string strMasterImgUrl;

	public List<MBInfoCard> friendCards = new List<MBInfoCard>();

	public bool IsMaster
	{
		get
		{
			return !string.IsNullOrEmpty(strMasterName);
		}
	}

	/// <summary>
	/// The game friend of that uid (null for a master or a player not in the friend list).
	/// </summary>
	public MBFriendInfo detailInfo
	{
		get
		{
			if (string.IsNullOrEmpty(strUID))
			{
				return null;
			}
			string uid = strUID.Trim();
			return MBUserInfo.Instance.listGameFriends.Find((MBFriendInfo friend) => friend.strUID == uid);
		}
	}
}
