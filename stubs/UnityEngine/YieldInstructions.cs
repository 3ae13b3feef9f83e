// Stand-in for Unity's yield instructions (Unity engine): what a coroutine may yield to wait (see Coroutine.cs).
namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public class WaitForSecondsRealtime : YieldInstruction
	{
		public float waitTime { get; set; }
		public WaitForSecondsRealtime(float time) { waitTime = time; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class WaitForFixedUpdate : YieldInstruction { }
}
