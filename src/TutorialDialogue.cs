/// <summary>
/// A dialogue index of the tutorial data table (TutoData.m_nIdx).
/// </summary>
public enum TutorialDialogue
{
	TUTO_RENTOPEN_01 = 1,
}
