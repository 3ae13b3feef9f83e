using UnityEngine;
/// <summary>
/// A class, so lists of reels share references rather than copies.
/// </summary>
public class MBSlotReelData
{
	//슬롯 리엘 정보들..	
	public MB_SLOT_REEL_TYPE eType;
	public int nValue;
};
