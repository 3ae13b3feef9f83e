/// <summary>
/// 0 (the unset value) is the normal roulette.
/// </summary>
public enum ROULETE_TYPE
{
	SmallFest = 1,
}
