/// <summary>
/// PUPUP_TOP, value 0, is the only member and the default of any unset E_DEPTH.
/// </summary>
public enum E_DEPTH
{
	PUPUP_TOP = 0,
}
