// Stand-in for UnityEngine.AudioSource and AudioClip (Unity engine): no sound is made; the source
// keeps its settings and counts as playing after Play until Stop, or until the clip's length has
// passed (in unscaled game time) when it does not loop. A blank clip (no sound file) has length 0.
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		internal AudioClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}

		public float length { get; private set; }
	}

	public sealed class AudioSource : Behaviour
	{
		bool m_Playing;
		bool m_Paused;
		float m_PlayStart;
		float m_PausedAt;
		float m_OneShotsEnd = float.NegativeInfinity;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;

		static float Now { get { return Time.unscaledTime; } }

		public float time
		{
			get
			{
				if (!m_Playing || clip == null) return 0f;
				float t = (m_Paused ? m_PausedAt : Now) - m_PlayStart;
				if (loop && clip.length > 0f) t %= clip.length;
				return t;
			}
		}

		public bool isPlaying
		{
			get
			{
				if (Now < m_OneShotsEnd && !m_Paused) return true;
				if (!m_Playing || m_Paused || clip == null) return false;
				if (loop) return true;
				return Now - m_PlayStart < clip.length;
			}
		}

		public void Play()
		{
			if (clip == null) return;
			m_Playing = true;
			m_Paused = false;
			m_PlayStart = Now;
		}

		public void Play(ulong delay) { Play(); }

		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (clip == null) return;
			float end = Now + clip.length;
			if (end > m_OneShotsEnd) m_OneShotsEnd = end;
		}

		public void Stop()
		{
			m_Playing = false;
			m_Paused = false;
			m_OneShotsEnd = float.NegativeInfinity;
		}

		public void Pause()
		{
			if (m_Paused) return;
			m_Paused = true;
			m_PausedAt = Now;
		}

		public void UnPause()
		{
			if (!m_Paused) return;
			m_Paused = false;
			float pausedFor = Now - m_PausedAt;
			m_PlayStart += pausedFor;
			m_OneShotsEnd += pausedFor;
		}
	}
}
