using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>Another player's building cards in this game (by the player's order).</summary>
public class MBInGameOtherUserCardInfo
{
	public class BdInfo
	{
		public int nCardID;
	}

	public int nOrder;
	public List<BdInfo> listBdInfo = new List<BdInfo>();
}
