#region Using Directives


#endregion Using Directives

namespace Newtonsoft.Json
{
	/// <summary>
	/// Specifies a member's serialization.
	/// </summary>
	public enum MemberSerialization
	{
		/// <summary>
		/// Opt-out serialization. Public members are automatically serialized.
		/// </summary>
		OptOut = 0,
		/// <summary>
		/// Opt-in serialization. Only members marked with <see cref="JsonPropertyAttribute"/> or <see cref="DataMemberAttribute"/> are serialized.
		/// </summary>
		OptIn = 1
	}
}
