/*
 * Three box kinds valued 0 to 2; DEFAULT is BOX_NORMAL, value 0.
 */
using UnityEngine;

public enum MB_GIFTBOX_TYPE
{
	BOX_NORMAL = 0,
	BOX_HIGHER,
	DIA_HIGHER,
	DEFAULT = BOX_NORMAL,
}
