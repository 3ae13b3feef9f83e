// Stand-in for UnityEngine.Input and Touch (Unity engine): no keys, no touches, unless a test
// sets them through Input.SetKeyDown / SetKey / SetTouches (they stay until the test clears them).
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
		public int tapCount { get; set; }
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_KeysHeld = new HashSet<KeyCode>();
		static readonly List<Touch> s_Touches = new List<Touch>();

		public static Vector3 mousePosition { get; set; }

		public static bool GetKeyDown(KeyCode key) { return s_KeysDown.Contains(key); }
		public static bool GetKey(KeyCode key) { return s_KeysHeld.Contains(key) || s_KeysDown.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return false; }
		public static bool GetMouseButton(int button) { return false; }
		public static bool GetMouseButtonUp(int button) { return false; }

		public static int touchCount { get { return s_Touches.Count; } }
		public static Touch GetTouch(int index) { return s_Touches[index]; }

		// Test hooks: a key pressed down this frame, or held.
		public static void SetKeyDown(KeyCode key, bool down)
		{
			if (down) s_KeysDown.Add(key); else s_KeysDown.Remove(key);
		}
		public static void SetKey(KeyCode key, bool held)
		{
			if (held) s_KeysHeld.Add(key); else s_KeysHeld.Remove(key);
		}
		public static void SetTouches(params Touch[] touches)
		{
			s_Touches.Clear();
			if (touches != null) s_Touches.AddRange(touches);
		}
		// Clears every key and touch set by a test.
		public static void ResetInputAxes()
		{
			s_KeysDown.Clear();
			s_KeysHeld.Clear();
			s_Touches.Clear();
		}
	}
}
