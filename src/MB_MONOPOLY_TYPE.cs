/*
 * NULL is -1, so LINE starts at 0 and MAX is 3.
 */
using UnityEngine;

public enum MB_MONOPOLY_TYPE
{
	NULL = -1,
	LINE,
	FESTIVAL,
    COMBO,
	MAX
}
