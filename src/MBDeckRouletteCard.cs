using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A card of the deck roulette: a hand card (its card, place and the hand's size), a back card,
/// or a result reward card.
/// </summary>
public class MBDeckRouletteCard : MonoBehaviour
{
	public GameResultReward m_ResultReward;
	public GameObject m_ObjBackCard;
	public GameObject m_objFrontCard;
	public bool IsSelectEnable = true;
	public MBInfoCard InfoCard { get; private set; }
	public int m_nIndex;
	public int m_nCount;

	public void SetHandCard(MBInfoCard card, int nIndex, int nCount)
	{
		InfoCard = card;
		m_nIndex = nIndex;
		m_nCount = nCount;
		gameObject.SetActive(true);
	}

	public void SetBackCard(GameObject objBack) { m_ObjBackCard = objBack; }

	public void SetRewardCard(GameObject objFront, GameResultReward reward, bool bOpen, MBInfoCard card, int nIndex)
	{
		m_objFrontCard = objFront;
		m_ResultReward = reward;
		InfoCard = card;
		m_nIndex = nIndex;
	}

	public void HideCard() { gameObject.SetActive(false); }
}
