using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A player's nations and the building cards of each, as the server sends them for the nation
/// popup: InitNation sizes it, AddNationData adds a card, SetNationArr gives the nation codes.
/// </summary>
public class MBNationPopupData
{
	public class NationCard
	{
		public int nCardId;
		public int nGrade;
		public int nLevel;
		public double dPrice;
	}

	public int[] m_arrNation = new int[0];
	public List<NationCard>[] m_arrCard = new List<NationCard>[0];

	public void InitNation(int nCount)
	{
		m_arrNation = new int[nCount];
		m_arrCard = new List<NationCard>[nCount];
		for (int i = 0; i < nCount; i++) m_arrCard[i] = new List<NationCard>();
	}

	public void AddNationData(int nIndex, int nCardId, int nGrade, int nLevel, double dPrice)
	{
		if (nIndex < 0 || nIndex >= m_arrCard.Length) return;
		m_arrCard[nIndex].Add(new NationCard { nCardId = nCardId, nGrade = nGrade, nLevel = nLevel, dPrice = dPrice });
	}

	public void SetNationArr(int[] arrNation) { m_arrNation = arrNation != null ? (int[])arrNation.Clone() : new int[0]; }
}
