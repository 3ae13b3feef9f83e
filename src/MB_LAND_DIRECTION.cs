/*
 * Direction along a line: NULL 0, LINE_RIGHT 1, LINE_LEFT 2, MAX 3.
 */
using UnityEngine;

public enum MB_LAND_DIRECTION
{
	NULL = 0,
	LINE_RIGHT,
	LINE_LEFT,
	MAX,
}
