/// <summary>
/// Holds one member, CharacterScene, whose value 0 is also the enum's default.
/// </summary>
public enum CharacterPart
{
	CharacterScene = 0,
}
