using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The order selection's step runner: paused while the game reconnects, resumed after it,
/// reset when a game is set up.
/// </summary>
public class MBActionControler
{
	public bool IsPaused { get; private set; }

	public void Resume() { IsPaused = false; }
	public void InitActionControler() { IsPaused = false; }
}
