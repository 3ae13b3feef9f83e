/// <summary>
/// Two ranking kinds: Friend is 0 and World is 1.
/// </summary>
public enum MB_RANK_TYPE
{
    Friend,
    World,
}
