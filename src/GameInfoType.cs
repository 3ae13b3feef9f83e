/// <summary>
/// A tutorial info index (m_tutoInfo.nTutorialIndex).
/// </summary>
public enum GameInfoType
{
	TUTO_CONSTRUCTION_EFT = 1,
}
