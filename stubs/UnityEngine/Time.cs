// Stand-in for UnityEngine.Time (Unity engine): frame time, advanced by EngineHost.Frame by a fixed step
// (deterministic; realtimeSinceStartup advances with the frames too, unscaled).
namespace UnityEngine
{
	public static class Time
	{
		static float s_TimeScale = 1f;

		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;

		public static float timeScale
		{
			get { return s_TimeScale; }
			set { s_TimeScale = value < 0f ? 0f : value; }
		}

		internal static void Advance(float dt)
		{
			frameCount++;
			unscaledDeltaTime = dt;
			deltaTime = dt * s_TimeScale;
			time += deltaTime;
			unscaledTime += dt;
			realtimeSinceStartup += dt;
		}

		internal static void Reset()
		{
			time = deltaTime = unscaledTime = unscaledDeltaTime = realtimeSinceStartup = 0f;
			frameCount = 0;
			s_TimeScale = 1f;
			fixedDeltaTime = 0.02f;
		}
	}
}
