using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>The balloon of the local player's building cards: its cards move up and the roulette may start.</summary>
public class MBInGamePopupMyBuilding : MBInGamePopupUi
{
	public bool StartRouletteState;

	/// <summary>Moves the cards up; when they are up the roulette may start.</summary>
	public void CardMoveUp() { StartRouletteState = true; }
}
