using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>The order cards of a competition game's order selection: which card was chosen, with which value.</summary>
public class MBOrderSelectCard : MonoBehaviour
{
	public Dictionary<int, int> m_dicChoice = new Dictionary<int, int>();
	public bool m_bFailed;

	public void ChoiceCard(int nCardIdx, int nCardValue) { m_dicChoice[nCardIdx] = nCardValue; }
	public void SelectFail() { m_bFailed = true; }
	public void EndEffect() { }
}
