/// <summary>
/// Right-side icon kinds numbered 0 to 6, with no count member.
/// </summary>
public enum eRightIcon
{
	kFriendMission = 0,
	kSNS = 1,
	kWorldCup = 2,
	kStarPoint = 3,
	kDownImage = 4,
	kNew = 5,
	kEmoticon = 6,
}
