using System.Collections.Generic;

/// <summary>
/// The room channels of the design data (entry money range, buffs, name), in channel order.
/// </summary>
public class ChannelInfoManager
{
	public List<ChannelInfo> ChannelList = new List<ChannelInfo>();

	public ChannelInfo GetChannel(int nChannel)
	{
		for (int i = 0; i < ChannelList.Count; ++i)
		{
			if ((int)ChannelList[i].ID == nChannel)
				return ChannelList[i];
		}
		return null;
	}
}
