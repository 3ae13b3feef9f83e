using UnityEngine;

/// <summary>
/// Position tween of the game's price scroll grids (found by this type among other tweens).
/// </summary>
public class MBTweenPosition : TweenPosition
{
}
