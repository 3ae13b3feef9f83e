// Stand-in for UnityEngine.ParticleSystem (Unity engine) with its main module and MinMaxCurve, and
// the legacy ParticleEmitter: play state and settings kept as set; no particles are simulated or
// drawn.
using System;

namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		bool m_Playing;
		bool m_Paused;

		internal MinMaxCurve m_StartSize = new MinMaxCurve(1f);
		internal MinMaxCurve m_StartSpeed = new MinMaxCurve(5f);
		internal MinMaxCurve m_GravityModifier = new MinMaxCurve(0f);

		public bool isPlaying { get { return m_Playing && !m_Paused; } }
		public bool loop { get; set; } = true;
		public float duration { get; set; } = 5f;
		public bool playOnAwake { get; set; } = true;
		public float emissionRate { get; set; } = 10f;

		[Obsolete("startSize property is deprecated. Use main.startSize instead.")]
		public float startSize { get { return m_StartSize.constant; } set { m_StartSize = new MinMaxCurve(value); } }
		[Obsolete("startSpeed property is deprecated. Use main.startSpeed instead.")]
		public float startSpeed { get { return m_StartSpeed.constant; } set { m_StartSpeed = new MinMaxCurve(value); } }
		[Obsolete("gravityModifier property is deprecated. Use main.gravityModifier instead.")]
		public float gravityModifier { get { return m_GravityModifier.constant; } set { m_GravityModifier = new MinMaxCurve(value); } }

		public MainModule main { get { return new MainModule(this); } }

		public void Play() { Play(true); }
		public void Play(bool withChildren)
		{
			m_Playing = true;
			m_Paused = false;
			if (withChildren) ForChildren(ps => ps.Play(false));
		}

		public void Stop() { Stop(true); }
		public void Stop(bool withChildren)
		{
			m_Playing = false;
			m_Paused = false;
			if (withChildren) ForChildren(ps => ps.Stop(false));
		}

		public void Pause() { Pause(true); }
		public void Pause(bool withChildren)
		{
			if (m_Playing) m_Paused = true;
			if (withChildren) ForChildren(ps => ps.Pause(false));
		}

		void ForChildren(Action<ParticleSystem> action)
		{
			if (gameObject == null) return;
			foreach (ParticleSystem ps in gameObject.GetComponentsInChildren<ParticleSystem>(true))
				if (!ReferenceEquals(ps, this)) action(ps);
		}

		public struct MainModule
		{
			readonly ParticleSystem m_ParticleSystem;

			internal MainModule(ParticleSystem particleSystem) { m_ParticleSystem = particleSystem; }

			public MinMaxCurve startSize { get { return m_ParticleSystem.m_StartSize; } set { m_ParticleSystem.m_StartSize = value; } }
			public MinMaxCurve startSpeed { get { return m_ParticleSystem.m_StartSpeed; } set { m_ParticleSystem.m_StartSpeed = value; } }
			public MinMaxCurve gravityModifier { get { return m_ParticleSystem.m_GravityModifier; } set { m_ParticleSystem.m_GravityModifier = value; } }
			public bool loop { get { return m_ParticleSystem.loop; } set { m_ParticleSystem.loop = value; } }
			public float duration { get { return m_ParticleSystem.duration; } set { m_ParticleSystem.duration = value; } }
		}

		/// <summary>
		/// Unity's MinMaxCurve also has a mode and curves, but this one keeps only the two
		/// constants.
		/// </summary>
		public struct MinMaxCurve
		{
			public MinMaxCurve(float constant)
			{
				constantMin = constant;
				constantMax = constant;
			}

			public MinMaxCurve(float min, float max)
			{
				constantMin = min;
				constantMax = max;
			}

			public float constantMin { get; set; }
			public float constantMax { get; set; }
			public float constant { get { return constantMax; } set { constantMin = value; constantMax = value; } }

			public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
		}
	}

	// The legacy emitter (removed from Unity 2018.3): only a field type in the game.
	public class ParticleEmitter : Component
	{
	}
}
