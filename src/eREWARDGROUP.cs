/// <summary>
/// Reward groups none, friend and landmark, with values jumping from 0 to 6.
/// </summary>
public enum eREWARDGROUP
{
	kNONE = 0,
	kFRIEND = 6,
	kLANDMARK = 7,
}
