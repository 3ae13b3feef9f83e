/// <summary>
/// The gold key in effect (MBGamePlayManager.m_curGoldKey); 0 (the unset value) is none.
/// </summary>
public enum KEY
{
	VILLAIN = 1,
}
