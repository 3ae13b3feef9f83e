#region SERVER_SYNC
	/// <summary>
	/// 보상 선택 타입. Server와 동기화되어 있음
	/// </summary>
	public enum REWARD_SELECT_TYPE
	{
		/// <summary>
		/// NULL is 0, so a zeroed field means no selection.
		/// </summary>
		NULL			= 0,	// NULL

		CARD_SELECT		= 1,	// CARD 선택
		ONE_MORE		= 2,	// 주사위 한 번 더
		CARD_SELECT_END = 3,	// CARD 선책 종료
	}

#endregion
