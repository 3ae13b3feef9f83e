/// <summary>
/// 로비 시트 상태
/// </summary>
public enum SEAT_STATE
{
	/// <summary>
	/// eClose is 0, so a default seat reads as closed.
	/// </summary>
	eClose,		// 닫힘 상태
	eOpen,		// 열림 상태
	eInviteSelecting,// 초대 선택
	eInviteWaiting,// 초대 대기
	eSeatDonw, // 시트 다운
};
