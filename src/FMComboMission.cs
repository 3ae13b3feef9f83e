/*
 * Pairs a chessman order with a count; it has no behaviour.
 */
using UnityEngine;

public class FMComboMission {
	public MB_CHESSMAN eOrder;
	public int nCnt;
}
