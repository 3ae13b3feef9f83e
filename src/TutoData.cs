using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One step of the in-game tutorial script: its kind (TutorialStatus), whose turn it is about,
/// the text, the dice, the focus, and the cards and slot results it forces.
/// </summary>
public class TutoData
{
	public int m_nIdx;
	public int m_nTutoType;
	public int m_nCharTarger;
	public string m_ment = string.Empty;
	public Vector2 m_vDiceNum;
	public Vector2 m_vFocusPos;
	public Vector2 m_vFocusScale;
	public int m_nSelectCard;
	public int m_nSlotEnd;
	public int[] m_nCardIdArr = new int[0];
	public int[] m_nCardGradeArr = new int[0];
	public int[] m_nSlotSelectArr = new int[0];
	public int[] m_nSlotResultCardIdArr = new int[0];
	public int[] m_nSlotResultCardGradeArr = new int[0];
}
