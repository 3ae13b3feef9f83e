/// <summary>
/// The main-menu tutorial steps in the order they are saved; the steps below 3 lead to Shop.
/// </summary>
public enum FM_Main_Tuto_Step
{
	None = 0,
	Ready,
	IngameResult,
	Shop,
	FreeCardResult,
	FriendMission,
	MainProccess,
	Max,
}
