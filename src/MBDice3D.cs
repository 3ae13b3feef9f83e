using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>A piece's 3D dice: the two values shown.</summary>
public class MBDice3D : MonoBehaviour
{
	public int[] m_nDice = new int[2];

	public void ShowDice(int nDice1, int nDice2) { m_nDice[0] = nDice1; m_nDice[1] = nDice2; }
}
