using UnityEngine;

/// <summary>
/// A player's money bundle in game: the money it shows moves up or down as a payment flows in or
/// out, and it holds the action reserved for the end of the flow.
/// </summary>
public class MBUserBundle : MonoBehaviour
{
	public double m_dShownMoney;

	public Coroutine m_reservedAction;

	/// <summary>
	/// Where money flying to this player lands.
	/// </summary>
	public Vector3 GetUserBundlePos()
	{
		return transform.position;
	}

	/// <summary>
	/// Shows the player's cash after a change of dAdd; the flow takes fTime seconds.
	/// </summary>
	public void PlayMoneyUpDown(double dAdd, double dCashMoney, float fTime, bool bTotalAsset = false, bool bLast = false, bool bReceive = false)
	{
		m_dShownMoney = dCashMoney;
	}

	public void SetReservedAction(Coroutine action)
	{
		m_reservedAction = action;
	}
}
