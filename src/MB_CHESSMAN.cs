/// <summary>
/// ORDER_0..ORDER_3 are the seats 0-3, sent as one byte (255 on the wire also means nobody);
/// NULL (-1) is no chessman, MAX (4) the "no chessman" default; MILGI_RANK_0 is rank 0, the leader.
/// </summary>
public enum MB_CHESSMAN
{
	NULL = -1,
	ORDER_0 = 0,
	ORDER_1,
	ORDER_2,
	ORDER_3,
	MAX,
	COM1,
	ANGEL,
	NULL_OUTOFGAME,
	MILGI_RANK_0 = ORDER_0,
}
