// Stand-in for UnityEngine.AsyncOperation (Unity engine): an operation finished by the frame loop (scene loads
// and unloads complete on the next frame); coroutines can wait on it.
namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction, IEngineYield
	{
		internal bool m_IsDone;
		internal float m_Progress;

		public bool isDone { get { return m_IsDone; } }
		public float progress { get { return m_Progress; } }
		public int priority { get; set; }
		public bool allowSceneActivation { get; set; } = true;

		bool IEngineYield.keepWaiting { get { return !m_IsDone; } }

		/// <summary>Marks the operation finished (progress 1).</summary>
		internal void SetDone()
		{
			m_Progress = 1f;
			m_IsDone = true;
		}
	}
}
