/*
 * NULL is 0, the default value, distinct from SUCCESS 1 and FAIL 2.
 */
using UnityEngine;

public enum MB_MISSON_STATE
{
    NULL = 0,
	SUCCESS,
    FAIL,
}
