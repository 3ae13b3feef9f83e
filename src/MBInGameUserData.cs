using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The local user's in-game event values (a percent or count a running event grants, by event);
/// no packet sets one yet, so each reads 0.
/// </summary>
public class MBInGameUserData
{
	static MBInGameUserData _instance;
	public static MBInGameUserData Instance()
	{
		if (_instance == null) _instance = new MBInGameUserData();
		return _instance;
	}

	readonly Dictionary<MB_EVENT_TYPE, int> m_dicEventValue = new Dictionary<MB_EVENT_TYPE, int>();

	public int GetEventValue(MB_EVENT_TYPE eType)
	{
		int n;
		return m_dicEventValue.TryGetValue(eType, out n) ? n : 0;
	}
}
