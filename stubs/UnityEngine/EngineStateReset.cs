// Part of the Unity engine stand-in: puts the statics of the data and device stand-ins back
// to their start values. EngineHost.Reset is meant to call it.
namespace UnityEngine
{
	internal static class EngineStateReset
	{
		internal static void ResetLeafStatics()
		{
			AssetFiles.Reset();
			Caching.ClearCache();
			Screen.ResetState();
		}
	}
}
