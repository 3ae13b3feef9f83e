using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>The local user's building cards for the room (reset when a room is joined or left).</summary>
public class MBCardManager
{
	static MBCardManager _instance;
	public static MBCardManager Instance()
	{
		if (_instance == null) _instance = new MBCardManager();
		return _instance;
	}

	/// <summary>Clears the in-game card info of the other users.</summary>
	public void InitUserCardInfo()
	{
		if (MBUserInfo.Instance != null) MBUserInfo.Instance.listInGameUserCard.Clear();
	}
}
