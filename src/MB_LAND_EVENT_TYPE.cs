using UnityEngine;

public enum MB_LAND_EVENT_TYPE
{
	/// <summary>
	/// NULL is 0, so a land with no event reads as NULL.
	/// </summary>
	NULL		 = 0,
	BANK,
	GOLDKEY,
	TAXPAMENT,
	TAXREFUND,
	FESTIVAL,
	MAX,
	ANGELPAYMENT,
	LAND = NULL,	// a land with no event
}
