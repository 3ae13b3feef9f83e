// Stand-in for UnityEngine.Animation, AnimationState and AnimationClip (Unity engine, legacy
// animation): which clip plays and for how long, by the clip's length in game time; nothing moves.
// The clips of a blank (placeholder) object are not shipped: a state looked up by name gets a blank
// clip of that name (length 0).
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AnimationClip : Object
	{
		public AnimationClip() { }

		internal AnimationClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}

		public float length { get; internal set; }

		// Poses the object at that time: nothing to pose here.
		public void SampleAnimation(GameObject go, float time) { }
	}

	public sealed class AnimationState
	{
		internal AnimationState(string name, AnimationClip clip)
		{
			this.name = name;
			this.clip = clip;
		}

		public string name { get; set; }
		public AnimationClip clip { get; internal set; }
		public float time { get; set; }
		public bool enabled { get; set; }
		public float length { get { return clip == null ? 0f : clip.length; } }
	}

	public sealed class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();
		AnimationClip m_Clip;
		AnimationState m_Playing;
		float m_PlayStart;

		public bool playAutomatically { get; set; } = true;

		// The default clip; setting it also adds its state.
		public AnimationClip clip
		{
			get { return m_Clip; }
			set
			{
				m_Clip = value;
				if (value != null && !m_States.ContainsKey(value.name))
					m_States[value.name] = new AnimationState(value.name, value);
			}
		}

		public AnimationState this[string name]
		{
			get
			{
				if (name == null) return null;
				AnimationState state;
				if (!m_States.TryGetValue(name, out state))
				{
					state = new AnimationState(name, new AnimationClip(name, 0f));
					m_States[name] = state;
				}
				return state;
			}
		}

		// Playing until the clip's length has passed since Play.
		public bool isPlaying
		{
			get
			{
				if (m_Playing == null) return false;
				return Time.time - m_PlayStart < m_Playing.length;
			}
		}

		public bool IsPlaying(string name)
		{
			return isPlaying && m_Playing.name == name;
		}

		// False when there is no default clip.
		public bool Play()
		{
			if (m_Clip == null) return false;
			return Play(m_Clip.name);
		}

		public bool Play(string animation)
		{
			AnimationState state = this[animation];
			if (state == null) return false;
			if (m_Playing != null) m_Playing.enabled = false;
			m_Playing = state;
			state.enabled = true;
			state.time = 0f;
			m_PlayStart = Time.time;
			return true;
		}

		public void Stop()
		{
			if (m_Playing != null) m_Playing.enabled = false;
			m_Playing = null;
		}

		public void Stop(string name)
		{
			if (m_Playing != null && m_Playing.name == name) Stop();
		}
	}
}
