/*
 * Declares types nested in MBGamePlayManager: join-state and AI-delay enums and a struct of
 * reconnect values.
 */
using UnityEngine;
using LitJson;
public partial class MBGamePlayManager
{
	#region define
		
	public enum FM_Join_State
	{
		Null = 0,
		Scene011 = 1,
		Scene012 = 2,
	}

	public enum FM_AiDelayType
	{
		Default = 0,
		Speed = 1,
	}

	public struct ReconnectStruct
	{
		public MB_CHESSMAN m_eOrder;
		public byte m_byRemainTurn;
		public double dLuckyMoney;
	}
	#endregion

}
