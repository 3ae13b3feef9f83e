// Stand-in for UnityEngine.Resources and ResourceRequest (Unity engine): assets read from the data
// folder (EngineHost.DataPath), as AssetFiles describes.
using System;

namespace UnityEngine
{
	public class ResourceRequest : AsyncOperation
	{
		internal Object m_Asset;

		public Object asset { get { return m_Asset; } }
	}

	public static class Resources
	{
		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static Object Load(string path, Type systemTypeInstance)
		{
			return AssetFiles.Load(EngineHost.DataPath, path, systemTypeInstance);
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		// Loaded at once; the request reports done.
		public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }

		public static ResourceRequest LoadAsync(string path, Type type)
		{
			var request = new ResourceRequest();
			request.m_Asset = Load(path, type);
			request.SetDone();
			return request;
		}

		public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }

		// Nothing to free: assets hold no native memory here.
		public static void UnloadAsset(Object assetToUnload) { }

		public static AsyncOperation UnloadUnusedAssets()
		{
			var op = new AsyncOperation();
			op.SetDone();
			return op;
		}
	}
}
