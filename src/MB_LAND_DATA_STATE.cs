public enum MB_LAND_DATA_STATE : int
{
	/// <summary>
	/// The states progress from NULL to SENDED to FINISHED as land data is delivered and then
	/// processed.
	/// </summary>
	NULL = 0,
	SENDED,		//전송완료
	FINISHED,	//처리완료
	MAX
}
