using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>The order selection shown before a competition game: its cards and the pieces whose choice is done.</summary>
public class MBGameOrderSelect : MonoBehaviour
{
	public MBOrderSelectCard orderSelectCard;
	public List<MBChessMan> m_listSelected = new List<MBChessMan>();
	public bool m_bMoveEnd;

	public void SelectStop(MBChessMan chessMan) { if (chessMan != null && !m_listSelected.Contains(chessMan)) m_listSelected.Add(chessMan); }
	public void MoveEnd() { m_bMoveEnd = true; }
}
