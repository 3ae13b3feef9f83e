// Stand-in for UnityEngine.Animator and its companions (Unity engine, Mecanim): the current state,
// parameter values and settings, as the code reads them back; nothing moves. The controllers are not
// shipped: a blank controller has no clips, and a played state returns to the "Default" state once
// its clip (length 0 when unknown) has ended, at the earliest on the next frame. A played clip's event (from the
// player's table) is sent on the next frame to the animator's object and its parents, whose scripts take it.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum AnimatorControllerParameterType
	{
		Float = 1,
		Int = 3,
		Bool = 4,
		Trigger = 9,
	}

	public enum AnimatorCullingMode
	{
		AlwaysAnimate = 0,
		CullUpdateTransforms = 1,
		CullCompletely = 2,
	}

	public class AnimatorControllerParameter
	{
		public string name { get; set; }
		public AnimatorControllerParameterType type { get; set; }
	}

	public struct AnimatorStateInfo
	{
		readonly string m_Name;

		internal AnimatorStateInfo(string name) { m_Name = name; }

		// The state's name, alone or after its layer ("Base Layer.Idle").
		public bool IsName(string name)
		{
			if (name == null || m_Name == null) return false;
			return name == m_Name || name == "Base Layer." + m_Name;
		}
	}

	public class RuntimeAnimatorController : Object
	{
		internal AnimationClip[] m_Clips = new AnimationClip[0];

		public AnimationClip[] animationClips { get { return (AnimationClip[])m_Clips.Clone(); } }
	}

	public class Animator : Behaviour
	{
		const string DefaultState = "Default";

		readonly Dictionary<string, AnimatorControllerParameter> m_Parameters = new Dictionary<string, AnimatorControllerParameter>();
		readonly Dictionary<string, float> m_Values = new Dictionary<string, float>();
		RuntimeAnimatorController m_Controller;
		string m_State = DefaultState;
		float m_StateStart;
		int m_StateFrame;

		public AnimatorCullingMode cullingMode { get; set; }
		public float playbackTime { get; set; }

		public RuntimeAnimatorController runtimeAnimatorController
		{
			get
			{
				if (m_Controller == null) m_Controller = new RuntimeAnimatorController();
				return m_Controller;
			}
			set { m_Controller = value; }
		}

		// The parameters this animator has been given values for.
		public AnimatorControllerParameter[] parameters
		{
			get
			{
				var list = new List<AnimatorControllerParameter>(m_Parameters.Values);
				return list.ToArray();
			}
		}

		public void Play(string stateName) { Play(stateName, -1, 0f); }
		public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }

		public void Play(string stateName, int layer, float normalizedTime)
		{
			if (string.IsNullOrEmpty(stateName)) return;
			m_State = stateName;
			float length = ClipLength(stateName);
			m_StateStart = Time.time - normalizedTime * length;
			m_StateFrame = Time.frameCount;
			var clipEvent = EngineHost.AnimationEventResolver?.Invoke(stateName);
			if (clipEvent != null)
				EngineHost.Post(() =>
				{
					for (Transform t = transform; !(t is null); t = t.parent)
						t.gameObject.SendMessage(clipEvent.Value.method, clipEvent.Value.argument, SendMessageOptions.DontRequireReceiver);
				});
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			float length = ClipLength(m_State);
			float elapsed = Time.time - m_StateStart;
			if (m_State != DefaultState && Time.frameCount > m_StateFrame && elapsed >= length)
			{
				m_State = DefaultState;
				m_StateStart = Time.time;
				m_StateFrame = Time.frameCount;
			}
			return new AnimatorStateInfo(m_State);
		}

		public void Rebind()
		{
			m_State = DefaultState;
			m_StateStart = Time.time;
			m_StateFrame = Time.frameCount;
			m_Values.Clear();
		}

		public void StopPlayback() { }

		public void SetBool(string name, bool value) { Set(name, AnimatorControllerParameterType.Bool, value ? 1f : 0f); }
		public void SetFloat(string name, float value) { Set(name, AnimatorControllerParameterType.Float, value); }
		public float GetFloat(string name) { return Get(name); }
		public void SetTrigger(string name) { Set(name, AnimatorControllerParameterType.Trigger, 1f); }
		public void ResetTrigger(string name) { Set(name, AnimatorControllerParameterType.Trigger, 0f); }

		void Set(string name, AnimatorControllerParameterType type, float value)
		{
			if (name == null) return;
			AnimatorControllerParameter p;
			if (!m_Parameters.TryGetValue(name, out p))
			{
				p = new AnimatorControllerParameter { name = name, type = type };
				m_Parameters[name] = p;
			}
			m_Values[name] = value;
		}

		float Get(string name)
		{
			float v;
			return name != null && m_Values.TryGetValue(name, out v) ? v : 0f;
		}

		float ClipLength(string stateName)
		{
			if (m_Controller == null) return 0f;
			foreach (AnimationClip clip in m_Controller.m_Clips)
				if (clip != null && clip.name == stateName) return clip.length;
			return 0f;
		}
	}
}
