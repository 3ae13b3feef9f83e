using UnityEngine;

/// <summary>
/// The user's saved settings (sound, push, language, profile options, deck sorting). The values
/// are kept in EncryptedPlayerPrefs under keys scoped by the user's uid; the two local sound
/// options are device-wide.
/// </summary>
public class MBSettingData
{
	// Device-wide sound switches, read before a user has logged in.
	public static bool m_bLocalSoundOption		= true;
	public static bool m_bLocalBGSoundOption	= true;

	public MB_LANGUAGE	m_eLanguage				= MB_LANGUAGE.KOR;
	public bool			m_bSoundBg				= true;
	public bool			m_bSoundEffect			= true;
	public bool			m_bNotification			= true;
	public bool			m_bIsOpenProfile		= true;
	public bool			m_bIsAllowSearching		= true;

	public int			m_nCardDeckSortingIdx;
	public int			m_nCharacterDeckSortingIdx;
	// Sort direction per MB_DECK_SORT_TYPE (grade, level, passage price, get time): 1 or -1.
	public int[]		m_nCharacterDeckSortingReverse = new int[] { 1, 1, 1, 1 };

	public MBSettingData()
	{
		m_bLocalSoundOption		= EncryptedPlayerPrefs.GetInt("LOCALSOUNDOPTION", 1) == 1;
		m_bLocalBGSoundOption	= PlayerPrefs.GetInt("LocalBGSoundOption", 1) == 1;
	}

	public static string GetStringWithUID(string strKey)
	{
		return strKey + "_" + MBUserInfo.Instance.strUID;
	}

	public void SaveUserSetting()
	{
		EncryptedPlayerPrefs.SetInt(GetStringWithUID("SOUND_BG"),			m_bSoundBg ? 1 : 0);
		EncryptedPlayerPrefs.SetInt(GetStringWithUID("SOUND_EFFECT"),		m_bSoundEffect ? 1 : 0);
		EncryptedPlayerPrefs.SetInt(GetStringWithUID("NOTIFICATION"),		m_bNotification ? 1 : 0);
		EncryptedPlayerPrefs.SetInt(GetStringWithUID("LANGUAGE"),			(int)m_eLanguage);
		EncryptedPlayerPrefs.SetInt(GetStringWithUID("OPEN_PROFILE"),		m_bIsOpenProfile ? 1 : 0);
		EncryptedPlayerPrefs.SetInt(GetStringWithUID("ALLOW_SEARCHING"),	m_bIsAllowSearching ? 1 : 0);
		EncryptedPlayerPrefs.SetInt(GetStringWithUID("CARD_DECK_SORT"),		m_nCardDeckSortingIdx);
		EncryptedPlayerPrefs.SetInt(GetStringWithUID("CHAR_DECK_SORT"),		m_nCharacterDeckSortingIdx);

		for (int i = 0; i < m_nCharacterDeckSortingReverse.Length; ++i)
		{
			EncryptedPlayerPrefs.SetInt(GetStringWithUID("CHAR_DECK_SORT_REVERSE_" + i), m_nCharacterDeckSortingReverse[i]);
		}

		EncryptedPlayerPrefs.SetInt("LOCALSOUNDOPTION", m_bLocalSoundOption ? 1 : 0);
	}

	/// <summary>
	/// Loads the options of the logged-in user that the server does not send (sorting); the
	/// sound and language values come with the user info.
	/// </summary>
	public void LoadOpeion()
	{
		m_nCardDeckSortingIdx		= EncryptedPlayerPrefs.GetInt(GetStringWithUID("CARD_DECK_SORT"), 0);
		m_nCharacterDeckSortingIdx	= EncryptedPlayerPrefs.GetInt(GetStringWithUID("CHAR_DECK_SORT"), 0);

		for (int i = 0; i < m_nCharacterDeckSortingReverse.Length; ++i)
		{
			int reverse = EncryptedPlayerPrefs.GetInt(GetStringWithUID("CHAR_DECK_SORT_REVERSE_" + i), 1);
			m_nCharacterDeckSortingReverse[i] = (reverse < 0) ? -1 : 1;
		}
	}
}
