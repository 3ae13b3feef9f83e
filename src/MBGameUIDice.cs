using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>The dice shown on the game UI: whether its roll animation or double effect plays.</summary>
public class MBGameUIDice : MonoBehaviour
{
	bool m_bPlaying;
	bool m_bDouble;
	bool m_bDoublePaused;

	/// <summary>Shows the rolled dice (bDouble: with the double effect); the animation ends at once here.</summary>
	public void PlayDiceUIAni(bool bDouble)
	{
		m_bPlaying = false;
		m_bDouble = bDouble;
	}

	public bool IsPlaying() { return m_bPlaying; }
	public void HideDiceDouble() { m_bDouble = false; }
	public void PauseDiceDoubleAni() { m_bDoublePaused = true; }
	public void ResumeDiceDoubleAni() { m_bDoublePaused = false; }
	public bool isActiveDiceControl() { return m_bPlaying; }
	public bool isActiveDiceDouble() { return m_bDouble; }
}
