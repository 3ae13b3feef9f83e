using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>The gold key card UI: the key being shown and whether its effect plays.</summary>
public class MBCardGoldkeyUI
{
	static MBCardGoldkeyUI _instance;
	public static MBCardGoldkeyUI Instance()
	{
		if (_instance == null) _instance = new MBCardGoldkeyUI();
		return _instance;
	}

	public int m_nGoldKeyIdx;
	public bool bUseEffect;
}
