/*
 * Nine balloon kinds, SALALY 0 to OUTPRISON 8, with no MAX member.
 */
using UnityEngine;
public enum MB_MINIBALLOONTYPE
{
	SALALY=0,
	TRANSFER,
	DOUBLE,
	CASH,
	TAXADD,
	REFUNDTAX,
	SLOTCASH,
	TAKEOVER,
	OUTPRISON
}
