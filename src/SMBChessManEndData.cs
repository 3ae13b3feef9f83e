/// <summary>
/// What one player earned when a game ended: exp and gold (with the bonuses and the events and VIP
/// multipliers behind them), win point, tax, the card reward kind and count, the win streak and
/// how the game ended for him (bankrupt, carnival, combo).
/// </summary>
public class SMBChessManEndData
{
	public int nEarnEXP;

	public int nBonusEarnEXP;

	public int nEarnWinGold;

	public int nBonusEarnWinGold;

	public int nWinPoint;

	public int expEvent;

	public int goldEvent;

	public int isVIP;

	public int dVIPGoldMtp;

	public int nVIPBDPack;

	public int basicTax;

	public int saleTax;

	public int cardType;

	public int cardCnt;

	public int byEndDataWinstreak;

	public bool bEndDataBankrupt;

	public bool bEndDataCarnival;

	public bool bEndDataCombo;

	/// <summary>
	/// The gold earned, as the result screens write money.
	/// </summary>
	public string GetEarnGoldStr()
	{
		return MBUtil.GetMoneyStringTwoLayer(nEarnWinGold);
	}

	public string GetWinPointStr()
	{
		return MBUtil.GetCommaNumber(nWinPoint);
	}
}
