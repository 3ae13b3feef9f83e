using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The building card roulette: spins the hand deck and stops on the card the server drew (its
/// index in the hand); the stop is immediate on this host.
/// </summary>
public class MBCardRoulette : MonoBehaviour
{
	public static bool IS_TEST;
	public MBInfoCard m_rouletteResultCard;
	public bool enableBrake;
	public MBCardRouletteList m_cardRouletteList;
	List<MBInfoCard> m_listCard = new List<MBInfoCard>();
	bool m_bStart;

	public void SetCardRouletteList(MBCardRouletteList list) { m_cardRouletteList = list; }

	/// <summary>Spins the hand and stops on card byIndex.</summary>
	public void SetRoulette(List<MBInfoCard> listCard, byte byIndex, bool bSkip, ROULETTE_SPEED eSpeed)
	{
		m_listCard = listCard != null ? new List<MBInfoCard>(listCard) : new List<MBInfoCard>();
		m_rouletteResultCard = byIndex < m_listCard.Count ? m_listCard[byIndex] : null;
		m_bStart = true;
		gameObject.SetActive(true);
	}

	public void SetRoulette(List<MBInfoCard> listCard, byte byIndex, int nTest) { SetRoulette(listCard, byIndex, false, ROULETTE_SPEED.NORMAL); }

	public bool IsStart() { return m_bStart; }
	public bool IsBrake() { return enableBrake; }

	public void HideCardRoulette()
	{
		m_bStart = false;
		enableBrake = false;
		gameObject.SetActive(false);
	}
}
