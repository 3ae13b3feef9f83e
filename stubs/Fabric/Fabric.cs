// Stand-in for Fabric (Crashlytics crash reporting), called as Fabric.Runtime.Fabric.Initialize():
// accepts the call and reports nothing.
namespace Fabric.Runtime
{
	public class Fabric
	{
		public static void Initialize()
		{
		}
	}
}
