using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The toll animation of a land (the shown value scrolls to the new one).
/// </summary>
public class MBLandPriceAni : MonoBehaviour
{
	public double m_dShownPrice;

	public void PlayPassageSame(double dPrice, MBLand land)
	{
		m_dShownPrice = dPrice;
		land.PriceComplete(dPrice);
	}

	public void PlayPassageUpDown(double dFrom, double dTo, MBLand land, bool bUp)
	{
		m_dShownPrice = dTo;
		land.PriceComplete(dTo);
	}
}
