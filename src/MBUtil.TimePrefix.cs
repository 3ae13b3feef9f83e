/*
 * Declares time-unit labels from month down to moment, numbered zero to six.
 */
using UnityEngine;

public static partial class MBUtil
{
    enum TimePrefix
    {
        month,
        week,
        day,
        hour,
        minute,
        sec,
        moment = 6
    }
}
