// Stand-in for UnityEngine.AsyncOperation (Unity engine): an operation finished by the frame loop (scene loads
// and unloads complete on the next frame); coroutines can wait on it.
namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction, IEngineYield
	{
		internal bool m_IsDone;

		public bool isDone { get { return m_IsDone; } }
		public float progress { get { return m_IsDone ? 1f : 0f; } }

		bool IEngineYield.keepWaiting { get { return !m_IsDone; } }

		/// <summary>Marks the operation finished (progress 1).</summary>
		internal void SetDone()
		{
			m_IsDone = true;
		}
	}
}
