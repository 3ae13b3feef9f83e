/*
 * Two object kinds for the examples: BaseClass is 0 and SubClass is 1.
 */
namespace RenleRa.Json.Examples {
	public enum JNObjectType {
		BaseClass,
		SubClass
	};
}
