using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves money between pieces on the client's side when a mission or slot pays out (the server's
/// next money update sets the real values): each payer gives the amount, split over the receivers.
/// </summary>
public class FMMoneyProcess
{
	/// <summary>Every payer pays dMoney, shared equally by the receivers.</summary>
	public void PayMoneyMulty(List<MB_CHESSMAN> listFrom, List<MB_CHESSMAN> listTo, double dMoney)
	{
		if (listFrom == null || listTo == null || listTo.Count == 0) return;
		for (int i = 0; i < listFrom.Count; i++)
			for (int j = 0; j < listTo.Count; j++)
				PayMoney(listFrom[i], listTo[j], dMoney / listTo.Count);
	}

	/// <summary>One payer pays one receiver, at most the payer's cash.</summary>
	public void PayMoney(MB_CHESSMAN eFrom, MB_CHESSMAN eTo, double dMoney)
	{
		MBChessMan from = MBChessManManager.Instance().GetChessManByOrder(eFrom);
		MBChessMan to = MBChessManManager.Instance().GetChessManByOrder(eTo);
		double d = dMoney;
		if (from != null)
		{
			d = Math.Min(dMoney, from.GetMoneyCash());
			from.SetMoneyData(from.GetMoneyTotal() - d, from.GetMoneyCash() - d);
		}
		if (to != null) to.SetMoneyData(to.GetMoneyTotal() + d, to.GetMoneyCash() + d);
	}
}
