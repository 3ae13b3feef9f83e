using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the event lands' state the server sends: the map type of the event land just clicked,
/// the price of each event kind, the bank's level (received, then applied) and its multiplier.
/// </summary>
public class MBEventLand
{
	static MBEventLand _instance;
	public static MBEventLand Instance()
	{
		if (_instance == null) _instance = new MBEventLand();
		return _instance;
	}

	public eMAP_TYPE MapType;
	public MBLand m_CurrentLand;
	readonly Dictionary<eMAP_TYPE, double> m_dicPrice = new Dictionary<eMAP_TYPE, double>();
	double m_dComBankPrice;
	int m_nBankLevel;
	int m_nNewBankLevel;
	int m_nBankMulty;

	public double GetPrice(eMAP_TYPE eType)
	{
		double d;
		return m_dicPrice.TryGetValue(eType, out d) ? d : 0d;
	}

	public void SetPrice(eMAP_TYPE eType, double dPrice) { m_dicPrice[eType] = dPrice; }
	public void SetComBankPrice(double dPrice) { m_dComBankPrice = dPrice; }

	/// <summary>The bank level the server sent; ChangeBankLev (or the bank popup) applies it.</summary>
	public void SetBankLev(byte byLevel) { m_nNewBankLevel = byLevel; }
	public void ChangeBankLev() { m_nBankLevel = m_nNewBankLevel; }
	public int GetBankLevel() { return m_nBankLevel; }
	public void SetBankMulty(byte byMulty) { m_nBankMulty = byMulty; }
	public int GetMultyBank() { return m_nBankMulty; }
}
