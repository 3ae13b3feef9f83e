/*
 * Eleven languages, KOR at 0 through THA at 10; MAX is 11.
 */
using UnityEngine;

public enum MB_LANGUAGE
{
	KOR = 0,
	ENG,
	DEU,
	FRA,
	JPN,
	ZHO_S,
	ZHO_T,
	SPA,//스페인
	ITA,
	VIE,
	THA,	//태국어

	MAX,
}
