/// <summary>
/// A character's m_isLockMaterial flag: 1 is locked.
/// </summary>
public enum eFRIENDS_LOCK
{
	LOCK = 1,
}
