/*
 * Stat bar subclass that adds nothing to MBDiceStatusBar.
 */
using UnityEngine;

public class MBChaDiceStatusBar : MBDiceStatusBar
{
}
