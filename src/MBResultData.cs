/// <summary>
/// One player's line on the result screen, taken from his chess man when the game ended: order,
/// rank and team, uid, name, picture and character, whether an AI played, and his end data.
/// </summary>
public class MBResultData
{
	public MB_CHESSMAN order;

	public MB_CHESSMAN m_rank;

	public MB_TEAM team;

	public string str_uid;

	public string str_Name;

	public string m_strUserPicURL;

	public MBCharacterData CharacterData;

	public int nUserInfoIndex;

	public bool isAi;

	public byte cardType;

	public int cardCnt;

	public int nBonusEarnEXP;

	public int byEndDataWinstreak;

	public bool bEndDataBankrupt;

	public bool bEndDataCarnival;

	public bool bEndDataCombo;

	private SMBChessManEndData m_endData;

	public MBResultData(MBChessMan chessMan)
	{
		order = chessMan.e_Order;
		m_rank = chessMan.GetMyRank();
		team = chessMan.e_Team;
		str_uid = chessMan.str_uid;
		str_Name = chessMan.str_Name;
		m_strUserPicURL = chessMan.m_strUserPicURL;
		CharacterData = chessMan.CharacterData;
		nUserInfoIndex = chessMan.nUserInfoIndex;
		isAi = chessMan.isAi;
		m_endData = chessMan.GetEndData() ?? new SMBChessManEndData();
		cardType = (byte)m_endData.cardType;
		cardCnt = m_endData.cardCnt;
		nBonusEarnEXP = m_endData.nBonusEarnEXP;
		byEndDataWinstreak = m_endData.byEndDataWinstreak;
		bEndDataBankrupt = m_endData.bEndDataBankrupt;
		bEndDataCarnival = m_endData.bEndDataCarnival;
		bEndDataCombo = m_endData.bEndDataCombo;
	}

	/// <summary>
	/// The character's grade as a number from 0 (what the icons take).
	/// </summary>
	public int CharGrade
	{
		get
		{
			return (CharacterData != null) ? (int)CharacterData.m_eGrade : 0;
		}
	}

	public int GetEarnEXP()
	{
		return m_endData.nEarnEXP;
	}

	public int GetEarnGold()
	{
		return m_endData.nEarnWinGold;
	}

	public int GetWinPoint()
	{
		return m_endData.nWinPoint;
	}

	public string GetWinPointStr()
	{
		return m_endData.GetWinPointStr();
	}
}
